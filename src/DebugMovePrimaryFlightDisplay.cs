/*
 * Each frame offsets the object from its Awake-time local position by PlaneXRotation, clamped to 3
 * either way and divided by 60, so by at most 0.05 units. It also sets the local roll from
 * PlaneZRotation, clamped to 16 degrees.
 */
using UnityEngine;

public class DebugMovePrimaryFlightDisplay : MonoBehaviour
{

	public float PlaneXRotation;
	public float PlaneZRotation;
	Vector3 InitialPosition;
	
	void Awake()
	{
		InitialPosition = transform.localPosition;
	}
	
	void Update ()
	{
		transform.localPosition = InitialPosition + (new Vector3(0, Mathf.Clamp(PlaneXRotation, - 3, 3) / 60, 0));
		transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Clamp(PlaneZRotation, -16, 16)));
	}
}
