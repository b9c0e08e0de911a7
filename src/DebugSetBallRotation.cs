/*
 * Each frame sets the world rotation to 180 degrees of yaw, with roll from BallPosition clamped to
 * 16 degrees either way.
 */
using UnityEngine;

public class debugSetBallRotation : MonoBehaviour {
		
	public float BallPosition;
	
	void Update ()
	{
		transform.rotation = Quaternion.Euler(new Vector3(0, 180, Mathf.Clamp(BallPosition, - 16, 16)));
	}
}
