/*
 * Turns off its own GameObject in Awake, so it starts hidden.
 */
using UnityEngine;

public class debugHide : MonoBehaviour {

	void Awake()
	{
		gameObject.SetActive(false);
	}
}
