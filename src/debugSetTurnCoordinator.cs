/*
 * Each frame, rolls the plane and ball in opposite directions by PlaneRotation clamped to ±16
 * degrees, both turned 180 degrees about y.
 */
using UnityEngine;

public class debugSetTurnCoordinator : MonoBehaviour {
	
	public float PlaneRotation;
	public GameObject Ball;
	public GameObject Plane;
	
	// Update is called once per frame
	void Update () {
		Plane.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, Mathf.Clamp(PlaneRotation, -16f, 16f)));
		Ball.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, -Mathf.Clamp(PlaneRotation, -16f, 16f)));
	}
}
