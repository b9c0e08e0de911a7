/*
 * Moves and aims a camera at a target each LateUpdate, in one of two modes that the Y key switches
 * between. The old mode eases the position toward camPosTarget and looks straight at
 * camLookTarget. The other mode places the camera on a circle around camPosTarget, using that
 * object's yaw plus a mouse-dragged orbitOffset, then eases its yaw and pitch toward
 * camLookTarget. Much of the state is in static fields, and the static helpers such as
 * instantUpdate and setCamPos act on the instance last registered in Start through self.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]

public class CameraFollow2D : MonoBehaviour
{
	public Transform camLookTarget;
	public GameObject camPosTarget;

	/// <summary>
	/// Last instance whose Start ran; the static helpers act on it and cleanup clears it.
	/// </summary>
	public static CameraFollow2D self;

	public static Vector3 startPos = Vector3.zero;
	public static Vector3 startAngle = Vector3.zero;

	/// <summary>
	/// Old-mode easing state: targ values hold the target position read each frame and follow
	/// values the eased camera position, kept static so setCamPos can reset them.
	/// </summary>
	static float targX;
	static float targY;
	static float targZ;
	static float followX;
	static float followY;
	static float followZ;

	/// <summary>
	/// Degrees added to the chase angle, built up by mouse drags in checkOrbit and cleared by a tap
	/// or by the auto-reset countdown.
	/// </summary>
	static public float orbitOffset;
	/// <summary>
	/// Frames left before an automatic orbit reset, with -1 meaning idle; each qualifying drag sets
	/// it to 50 and doChase counts it down.
	/// </summary>
	static public int orbitAutoResetCountdown = -1;
	static public bool autoResetCam;

	static public float camChaseHeight;
	static public float chaseDistance = 3f;

	[HideInInspector]
	public bool oldMode = true;

	float lerpYaw;
	float lerpPitch;
	bool mouseDown;
	bool lastMouseDown;
	float lastX;
	/// <summary>
	/// While above -1 after a drag, releasing the mouse keeps orbitOffset; at -1 a release clears
	/// it.
	/// </summary>
	int drag_lifted_countdown = -1;
	float lastTimeSinceStartup;
	float ignoreDeltaTime;

	static public void cleanup()
	{
		if(self != null) self = null;
	}

	
	public bool isTracking()
	{
		return (camLookTarget != null) && Menu_LevelSelect_NGUI.Instance.playing;
	}

	/// <summary>
	/// False once the finish trigger has fired or the bike has crashed, which stops the chase
	/// movement in the new mode.
	/// </summary>
	public bool isFollowing()
	{
		return !BodyTrigger.finish && !Motorcycle_Controller.Instance.crashed;
	}
	
	void Start()
	{
		startPos = transform.position;
		startAngle = transform.eulerAngles;

		if (self != null) {
			Debug.LogError("Don't dupe CameraFollow2D - " + name);
		}
		self = this;
	}

	/// <summary>
	/// Runs in LateUpdate so the targets have finished moving for the frame before the camera
	/// follows them.
	/// </summary>
	void LateUpdate()
	{
		if(oldMode)
		{
			oldUpdate();
		}
		else
		{
			// Position is chased first and rotation then eased from that new position; orbit input
			// is read only when Persistent.self.testing is set, otherwise the offset is held at
			// zero.
			if(isFollowing()) doChase();
			
			if(isTracking())
			{
				if(!BodyTrigger.finish && !Motorcycle_Controller.Instance.crashed)
				{
					if(Persistent.self.testing) checkOrbit ();
					else orbitOffset = 0f;
					doTracking();
				}
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Y))
		{
			Debug.Log ("CameraFollow2D - switching cam modes");
			oldMode = !oldMode;
		}
	}	
	public void oldUpdate ()
	{
		if(camLookTarget != null && camPosTarget != null && Menu_LevelSelect_NGUI.Instance.playing)
		{
			// Fraction of the remaining gap closed this frame, about 0.06 at 60 fps, so the camera
			// trails the target and settles exponentially.
			float spd = Time.deltaTime * 3.6f;

			targX = camPosTarget.transform.position.x;
			targY = camPosTarget.transform.position.y;
			targZ = camPosTarget.transform.position.z;
			
			followX += (targX - followX) * spd;
			followY += (targY - followY) * spd;
			followZ += (targZ - followZ) * spd;
			
			// Keeps the eased camera height at or above -7.
			if(followY < -7f) followY = -7f;
			if(targY < -7f) targY = -7f;
			
			transform.position = new Vector3(followX, followY, followZ);
			transform.transform.LookAt(camLookTarget);
		}
	}
	public void checkOrbit()
	{
		mouseDown = Input.GetMouseButton(0);
		// Mouse input counts only in the band from 50% to 65% of the screen height measured from
		// the bottom; outside it the button is treated as up.
		if(Input.mousePosition.y  < Screen.height * 0.5f
		||	Input.mousePosition.y  > Screen.height * 0.65f)
			mouseDown = false;
		
		// A release right after a drag keeps the offset: the drag set the countdown to 4, the
		// release frame drops it to 3, so the reset check fails. A press and release with no
		// qualifying drag finds -1 and clears the offset.
		if(!mouseDown && drag_lifted_countdown > -1) drag_lifted_countdown --;
		if(!mouseDown && lastMouseDown && drag_lifted_countdown == -1)
			orbitOffset = 0f;
		
		if(mouseDown && lastMouseDown)
		{
			float offset = Input.mousePosition.x - lastX;
			// Moves of 4 pixels or less per frame are ignored; larger ones turn the orbit by -0.5
			// degrees per pixel, so a 10-pixel move to the right subtracts 5 degrees.
			if(Mathf.Abs(offset) > 4f)
			{
				orbitOffset += offset * -0.5f;
				orbitAutoResetCountdown = 50;
				drag_lifted_countdown = 4;
			}
		}
		
		if(mouseDown) lastX = Input.mousePosition.x;
		
		lastMouseDown = mouseDown;
	}
	public void doTracking()
	{
		Vector3 pos = transform.position;
		Vector3 lookTargetPos = camLookTarget.position;
		
		Vector3 delta = pos - lookTargetPos;
		// Yaw and pitch come from the vector pointing from the look target to the camera.
		float newYaw =  Mathf.Atan2(delta.z, delta.x) * Mathf.Rad2Deg * -1f - 90f;
		
		float newPitch = Mathf.Atan2(delta.y, delta.magnitude) * 180f / Mathf.PI;
		
		// Shifts newYaw by 360 so easing takes the short way round: lerpYaw 170 and newYaw -170
		// differ by -340, so newYaw becomes 190 and the camera turns 20 degrees instead of 340.
		if(newYaw - lerpYaw > 180f)
		{
			newYaw -= 360f;
		}
		if(newYaw - lerpYaw < -180f)
		{
			newYaw += 360f;
		}
		
		// Each angle closes 2 times deltaTime of its remaining difference per frame.
		lerpYaw += (newYaw - lerpYaw) * Time.deltaTime * 2f;
		lerpPitch += (newPitch - lerpPitch) * Time.deltaTime * 2f;
		
		transform.localEulerAngles = new Vector3(lerpPitch, lerpYaw, 0f);
	}
	
	public void doChase ()
	{
		if(camLookTarget != null)
		{
			// Fifty doChase frames after the last drag, orbitOffset is cleared, but only when
			// autoResetCam is set.
			if(orbitAutoResetCountdown > -1)
			{
				orbitAutoResetCountdown--;
				if(orbitAutoResetCountdown == -1)
				{
					if(autoResetCam) orbitOffset = 0f;
					orbitAutoResetCountdown = -1;
				}
			}
			
			Vector3 targPos = camPosTarget.transform.position;
			// Puts the camera on a circle of radius chaseDistance set by the target's yaw: yaw 0
			// gives angle -90, cos 0 and sin -1, so the offset is (0, camChaseHeight, -3) at the
			// default distance.
			float angle = -camPosTarget.transform.eulerAngles.y - 90f + orbitOffset;
			
			float deg2rad = (Mathf.PI * 2) / 360;
			
			float aspectMod = 1f;

			Vector3 relPos = new Vector3(Mathf.Cos(angle * deg2rad) * chaseDistance * aspectMod,
			                             camChaseHeight,
			                             Mathf.Sin(angle * deg2rad) * chaseDistance * aspectMod);
			
			Vector3 destPos = targPos + relPos;
			// Closes 3.5 times deltaTime of the gap per frame, about 6% at 60 fps.
			transform.position += (destPos - transform.position) * (3.5f * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Snaps the camera 10 units behind camPosTarget along its forward axis and aims it at
	/// camLookTarget with no easing.
	/// </summary>
	static public void instantUpdate()
	{
		if(self == null) return;
		if(self.camPosTarget != null)
		{
			self.transform.position = self.camPosTarget.transform.position + ( self.camPosTarget.transform.forward) * -10f;
		}
		if(self.camLookTarget != null)
		{
			self.transform.LookAt ( self.camLookTarget);
		}
	}
	/// <summary>
	/// Only in the old mode, restores the transform captured in Start and sets both targ and follow
	/// values to it, so easing starts from rest instead of sweeping from a stale position.
	/// </summary>
	static public void setCamPos ()
	{
		if(self != null)
		{
			if(self.oldMode)
			{
				self.gameObject.transform.position = startPos;
				self.gameObject.transform.localEulerAngles = CameraFollow2D.startAngle;
				
				targX = CameraFollow2D.startPos.x;
				targY = CameraFollow2D.startPos.y;
				targZ = CameraFollow2D.startPos.z;
				
				followX = targX;
				followY = targY;
				followZ = targZ;
			}
		}
	}
}
