/*
 * Each frame sets the local roll from PlaneZRotation, limited to 16 degrees either way.
 */
using UnityEngine;

public class DebugFrontLift : MonoBehaviour
{

	public float PlaneZRotation;
	
	void Update ()
	{
		transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Clamp(PlaneZRotation, -16, 16)));
	}
}
