/*
 * Turns what the player's body collider touches into game state: crashes, landing-area and
 * no-fly-zone flags, the started flag, and the need to reverse after a missed runway. Static
 * fields carry this state to other code, and Start resets finish and started for each level.
 * doCrash is the one route to a crash, and it ignores further calls once the controller reports a
 * crash or the level is finished.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour
{
	public static BodyTrigger self;
	public static bool finish;
	public static bool started = true;
	public bool isEnabled = true;
	public GUIText winText;
	public GUIText crashText;
	public Color winTextColor;
	public Color crashTextColor;
	public bool isFrontTrigger;
	public static BodyTrigger currentTrigger;
	public static bool inLandingArea;
	private int enterCount;
	/// <summary>
	/// Counts overlapping no-fly triggers, so leaving one of two overlapping zones does not clear
	/// the flag.
	/// </summary>
	private int inTriggerCount;
	private bool _NeedToReverse;
	
	public bool NeedToReverse
	{
		get
		{
			return _NeedToReverse;
		}
		set
		{
			_NeedToReverse = value;
		}
	}
	
	private void Awake()
	{
		self = this;
	}
	
	private void Start()
	{
		finish = false;
		started = false;
		currentTrigger = this;
		if (transform.parent.collider != null)
		{
			Physics.IgnoreCollision(collider, transform.parent.collider);
		}
	}
	
	private void OnTriggerStay(Collider other)
	{
		enterCount++;
	}
	
	private void OnTriggerExit(Collider other)
	{
		if (finish || Motorcycle_Controller.Instance.crashed)
		{
			return;
		}
		switch (other.gameObject.tag)
		{
		case "LandingTrigger":
			inLandingArea = false;
			break;
		case "MissedRunway":
			NeedToReverse = false;
			break;
		case "OOBTrigger":
			inTriggerCount--;
			if (inTriggerCount <= 0)
			{
				Motorcycle_Controller.Instance.isPlayerInNoFlyZone = false;
			}
			break;
		}
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if (!Motorcycle_Controller.Instance || finish || Motorcycle_Controller.Instance.crashed)
		{
			return;
		}
		switch (other.gameObject.tag)
		{
		case "LandingTrigger":
			inLandingArea = true;
			break;
		case "OOBTrigger":
			if (inTriggerCount <= 0)
			{
				Motorcycle_Controller.Instance.isPlayerInNoFlyZone = true;
			}
			inTriggerCount++;
			break;
		case "Ground":
			// Ground contact crashes only at a forward speed of 20 or more; slower contact is
			// ignored here.
			if (Motorcycle_Controller.Instance.forwardSpeed >= 20f)
			{
				doCrash(other.gameObject);
			}
			break;
		case "Water":
			GoogleAnalytics.Instance.LogEvent("Hit Water", "Level " + Menu_LevelSelect_NGUI.Instance.currentLevelID + " (" + ((!Persistent.self.accelerometer) ? "Joystick" : "Tilt") + ")", "Distance from dest (rounded): " + Mathf.RoundToInt(DistanceFromDest.Instance.PlaneDistanceNoY / 100f) * 100f, 0L);
			doCrash(other.gameObject);
			break;
		case "StartTrigger":
			started = ((!started) ? true : started);
			break;
		case "MissedRunway":
			if (Motorcycle_Controller.Instance.onGround)
			{
				NeedToReverse = true;
			}
			break;
		// Any tag not listed causes a crash. A new trigger tag must be added to the ignored cases
		// below, or touching it will crash the player.
		default:
			doCrash(other.gameObject);
			break;
		case "IgnorePlane":
		case "Finish":
		case "HoopTrigger":
			break;
		}
	}
	
	private void OnDisable()
	{
		SoundHandler.playClip(SoundHandler.self.clip_alarm, false, false, 1f);
	}
	
	public void doCrash(GameObject ObjectHit = null)
	{
		if (!(Motorcycle_Controller.Instance == null) && !Motorcycle_Controller.Instance.crashed && !finish)
		{
			Motorcycle_Controller.Instance.OnCrash();
			// Only a real collision records the crash reason. doCrash() called with no object
			// keeps whatever reason was set before.
			if (ObjectHit != null) Persistent.self.crash_reason = Persistent.self.CRASH_REASON_CRASH;
			if (ObjectHit != null && ObjectHit.layer == LayerMask.NameToLayer("Water"))
			{
				SoundHandler.playClip(SoundHandler.self.clip_crash_water, true, false);
			}
			else
			{
				SoundHandler.playClip(SoundHandler.self.clip_crash_2, true, false);
			}
			Menu_LevelSelect_NGUI.Instance.LevelCrash();
		}
	}
}
