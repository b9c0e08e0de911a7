/*
 * Turns the accelerometer into a tilt value with dead zones and logs it each frame. The file also
 * declares the TimeOfDay enum.
 */
using UnityEngine;


public class TiltQuat : MonoBehaviour
{
	public static TiltQuat Instance;

	public bool tiltEnabled = true;
	public float CalibrationPointY = 0.4f;
	public float DeadZoneX = 0.14f;
	public float DeadZoneY = 0.1f;
	public float MaxX = 0.48f;
	public float MaxY = 0.8f;

	private void Awake()
	{
		Instance = this;
	}

	private void Update()
	{
		if (!tiltEnabled)
			return;

		Vector3 accel = Input.acceleration.normalized;
		// Frames where y is zero or above leave the transform unchanged.
		if (accel.y >= 0f)
			return;

		transform.forward = accel;
		transform.Rotate(Vector3.right * (90f * CalibrationPointY));

		Vector3 tilt = transform.forward;

		if (Mathf.Abs(tilt.y) > DeadZoneY)
		{
			// For example, |y| 0.45 → (0.45−0.1)/(0.8−0.1) = 0.5.
			float y = (Mathf.Abs(tilt.y) - DeadZoneY) / (MaxY - DeadZoneY);
			y = Mathf.Clamp(y, -1f, 1f);
			y *= Mathf.Sign(tilt.y);
			tilt.y = y;
		}
		else
		{
			tilt.y = 0f;
		}

		if (Mathf.Abs(accel.x) > DeadZoneX)
		{
			// X reads raw acceleration, not the rotated forward.
			float x = (Mathf.Abs(accel.x) - DeadZoneX) / (MaxX - DeadZoneX);
			x = Mathf.Clamp(x, -1f, 1f);
			x *= Mathf.Sign(accel.x);
			tilt.x = x;
		}
		else
		{
			tilt.x = 0f;
		}

		Debug.Log(tilt);
	}
}

public enum TimeOfDay
{
	Day,
	Night
}
