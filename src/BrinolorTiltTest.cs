/*
 * Reads the device accelerometer every frame, turns it into a rotation vector offset by a stored
 * calibration reading, and logs that vector.
 */
using UnityEngine;

public class BrinolorTiltTest : MonoBehaviour 
{
	private Vector3 CurRotation;

	private Vector3 CalibrationPoint = Vector3.zero;
	
	public float LerpSpeed = 20;

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Space))
		{
			// Releasing Space makes the current tilt the new zero, so later readings are measured
			// against how the device was held then.
			CalibrationPoint = Input.acceleration.normalized;
		}

		CurRotation.x = -Input.acceleration.normalized.y + CalibrationPoint.y;
		CurRotation.z = Input.acceleration.normalized.x - CalibrationPoint.x;
		CurRotation.y = Input.acceleration.normalized.z;

		Debug.Log(CurRotation);
	}
}
