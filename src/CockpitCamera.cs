/*
 * Tilts the cockpit camera's rigidbody to follow the motorcycle body's lean. Each physics step it
 * turns the clamped roll and pitch angles into a smoothed angular velocity.
 */
using UnityEngine;

public class CockpitCamera : MonoBehaviour {
	Motorcycle_Controller MC;
	Vector3 NewVelocity = Vector3.zero;

	void FixedUpdate () {
		if (MC == null && Motorcycle_Controller.Instance != null) {
			MC = Motorcycle_Controller.Instance;
		}
		if (MC == null) {
			return;
		}

		//Temporarily re-assign the angle values.
		float rollAngle = Mathf.Clamp(MC.fixDegrees(MC.body.transform.localEulerAngles.z), -25, 25);
		float pitchAngle = Mathf.Clamp(MC.fixDegrees(MC.body.transform.localEulerAngles.x), -15, 15);

		// Roll is divided by 12.5 and pitch by 7.5, then clamped to ±1. For example, a roll of 10
		// gives 0.8 and a roll of 25 gives 2, clamped to 1. The Lerp eases toward this target.
		NewVelocity = Vector3.Lerp(NewVelocity, Vector3.forward * Mathf.Clamp(rollAngle / 12.5f, -1f, 1f) + Vector3.right * Mathf.Clamp(pitchAngle / 7.5f, -1f, 1f), 5f * Time.deltaTime);

		rigidbody.angularVelocity = NewVelocity;
	}
}
