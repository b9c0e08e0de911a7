/*
 * Logs a fixed message each time the object receives an OnClick message.
 */
using UnityEngine;

public class debugGotClick : MonoBehaviour {
	
	void OnClick ()
	{
		Debug.Log("I got your click!");
	}
}
