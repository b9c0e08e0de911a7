/*
 * Each frame copies the world rotation of target onto this object, doing nothing while target is
 * unassigned.
 */
using UnityEngine;

public class CopyCat : MonoBehaviour {

	public Transform target;
	void Update () {
		if(target)transform.rotation = target.transform.rotation;
	}
}
