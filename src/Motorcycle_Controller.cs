/*
 * Drives a wheeled player aircraft as a single Unity Rigidbody: it takes throttle and stick input,
 * turns it into engine power, forward force, lift and angular velocity, and raises cockpit
 * warnings and crash events. Start freezes the body, and the next unpaused Update calls
 * GivePlayerControl to release it. From then on, FixedUpdate samples the wheels for ground contact
 * and landing force, applies rotations, thrust and lift, and measures speed and altitude. Update
 * eases enginePercent toward the engineTarg that FixedUpdate last set, and runs the level and
 * no-fly countdowns. OnCrash, the rough-landing check and the no-fly countdown all end control,
 * after which FixedUpdate only damps the body's motion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Motorcycle_Controller : MonoBehaviour
{
	/// <summary>
	/// Kept false until GivePlayerControl runs, and set false again by OnCrash; Update and
	/// FixedUpdate skip all flight logic while it is false.
	/// </summary>
	public bool isControllable = true;
	/// <summary>
	/// Singleton reference set in Awake and cleared in Start when no level has been selected;
	/// NoFlyZoneCountdown crashes the aircraft through it.
	/// </summary>
	public static Motorcycle_Controller Instance;
	/// <summary>
	/// Per-level time limits, indexed by level ID minus one, so level 1 reads element 0; level 0
	/// (endless) never reads it.
	/// </summary>
	public List<float> timeArray = new List<float>();
	private float _timeAllowed;
	public float timeAllowed
	{
		get { return _timeAllowed; }
		private set { _timeAllowed = value; }
	}
	
	private float _timeLeft;
	public float timeLeft
	{
		get { return _timeLeft; }
		private set { _timeLeft = value; }
	}
	
	private float _vehiclePos;
	public float vehiclePos
	{
		get { return _vehiclePos; }
		private set { _vehiclePos = value; }
	}
	
	private bool _crashed;
	public bool crashed
	{
		get { return _crashed; }
		private set { _crashed = value; }
	}

	/// <summary>
	/// Seconds left before leaving the game area causes a crash; it counts down only while
	/// isPlayerInNoFlyZone is true and goes back to 10 once the player is out of the zone.
	/// </summary>
	private float noFlyTimer = 10.0f;
	
	/// <summary>
	/// Must hold at least three wheels whenever it is non-empty, because doRotations writes
	/// wheels[2] directly; an empty list makes CheckPlaneGrounded log an error on every physics
	/// step.
	/// </summary>
	public List<WheelCollider> wheels = new List<WheelCollider>();
	private float _forwardSpeed;
	public float forwardSpeed
	{
		get { return _forwardSpeed; }
		set { _forwardSpeed = value; }
	}

	public Rigidbody body;
	/// <summary>
	/// Base rate that CalcEnginePercent multiplies by a per-band factor and the frame time to get
	/// its interpolation step.
	/// </summary>
	public float accelerationSpeed = 0.05f;
	
	public Transform camTargPosForward;
	public Transform camTargPosReverse;
	public Transform camTargPosFirstPerson;
	
	private bool _isPlayerInNoFlyZone;
	public bool isPlayerInNoFlyZone
	{
		get { return _isPlayerInNoFlyZone; }
		set { _isPlayerInNoFlyZone = value; }
	}
	
	/// <summary>
	/// Used as a cap on forwardSpeed and as the divisor in every speed ratio (forwardSpeed /
	/// maxSpeed) that scales lift, steering and sound.
	/// </summary>
	public float _maxSpeed = 30000.0f;
	public float maxSpeed
	{
		get { return _maxSpeed; }
		set { _maxSpeed = value; }
	}
	
	public float _forwardForce = 700.0f;
	public float forwardForce
	{
		get { return _forwardForce; }
		set { _forwardForce = value; }
	}
	
	/// <summary>
	/// Peak wheel contact force allowed on touchdown; MonitorWheelForce halves it when the landing
	/// gear is up.
	/// </summary>
	private float _maxFallingSpeed = 350.0f;
	public float maxFallingSpeed
	{
		get { return _maxFallingSpeed; }
		private set { _maxFallingSpeed = value; }
	}
	
	private bool _overWater;
	public bool overWater
	{
		get { return _overWater; }
		private set { _overWater = value; }
	}
	
	private float _enginePercent;
	public float enginePercent
	{
		get { return _enginePercent; }
		set { _enginePercent = value; }
	}
	
	/// <summary>
	/// Despite the name, this holds the largest wheel contact force from the current physics step,
	/// not a vertical speed.
	/// </summary>
	private float _fallingSpeed;	
	public float fallingSpeed
	{
		get { return _fallingSpeed; }
		private set { _fallingSpeed = value; }
	}
	
	/// <summary>
	/// Height above ground from a downward wheel raycast, or the world Y position when the ray
	/// finds no non-water ground.
	/// </summary>
	private float _altitude;
	public float altitude
	{
		get { return _altitude; }
		private set { _altitude = value; }
	}
	
	/// <summary>
	/// The world Y from the previous physics step; AltitudeAlertCheck compares it with
	/// fixedAltitude to detect a fast descent.
	/// </summary>
	private float _prevFixedAltitude;
	public float prevFixedAltitude
	{
		get { return _prevFixedAltitude; }
		private set { _prevFixedAltitude = value; }
	}

	private float _fixedAltitude;
	public float fixedAltitude
	{
		get { return _fixedAltitude; }
		private set { _fixedAltitude = value; }
	}
	
	private bool _onGround;
	public bool onGround
	{
		get { return _onGround; }
		private set { _onGround = value; }
	}
	private float timeOffGround;
	
	private bool _hasLeftGround;
	public bool hasLeftGround
	{
		get { return _hasLeftGround; }
		set { _hasLeftGround = value; }
	}
	
	RaycastHit hit;
	
	private float TimeSinceLastTopUpdate = 0;
	private float TotalTimeInLevel = 0;
	
	public LayerMask GroundLayerMask;
	
	private bool TriggeredLv1Skim = false, TriggeredLv1SkimP2 = false, hasTurnedAtAll = false;
	
	/// <summary>
	/// Besides the warnings and sounds, this flag decides the wheel friction, the hard-landing
	/// limit, ground drag and whether the aircraft can steer on the ground.
	/// </summary>
	private bool _isLandingGearDown = true;
	public bool isLandingGearDown
	{
		get { return _isLandingGearDown; }
		set { _isLandingGearDown = value; }
	}
	private bool _lowAltitudeActive;		//For the low altitude alert
	public bool lowAltitudeActive
	{
		get { return _lowAltitudeActive; }
		private set { _lowAltitudeActive = value; }
	}
	private bool _terrainHitActive;
	public bool terrainHitActive
	{
		get { return _terrainHitActive; }
		private set { _terrainHitActive = value; }
	}
	private float PrevAltitude = 0;
	/// <summary>
	/// Cooldown in seconds shared by the low-altitude, high-altitude and terrain announcements, so
	/// only one of them can start every 5 seconds.
	/// </summary>
	private float NextAnnounceCD = 0;
	
	private bool _isDoorLocked = false;
	public bool isDoorLocked
	{
		get { return _isDoorLocked; }
		set { _isDoorLocked = value; }
	}
	
	private bool _isComsOn = false;
	public bool isComsOn
	{
		get { return _isComsOn; }
		private set { _isComsOn = value; }
	}
	
	private bool _isSeatbeltOn = false;
	public bool isSeatbeltOn
	{
		get { return _isSeatbeltOn; }
		set { _isSeatbeltOn = value; }
	}
	
	public Camera PlaneCamera;
	
	/// <summary>
	/// The duplicate branch queues its own object for destruction, but the method still goes on to
	/// set the camera clip plane.
	/// </summary>
	void Awake()
	{
		if(!Instance)
			Instance = this;
		else
		{
			Debug.LogError("The Motorcycle_Controller script was created mulitple times!");
			Object.Destroy(gameObject);
		}

		vehiclePos = 0.0f;
		// The far clip distance follows the quality setting: LOW gives 10000, MID gives 17500, and
		// any other value gives 20000.
		PlaneCamera.farClipPlane = Persistent.self.GetQualityState() == "LOW" ? 10000 : Persistent.self.GetQualityState() == "MID" ? 17500 : 20000;
	}

	void Start()
	{
		if(StartPoint.self != null)
		{
			setPlanePosition(StartPoint.self.transform.position, StartPoint.self.transform.rotation);
		}

		CockpitManager.Instance.ShowCockpit(true);
		CameraFollow.Instance.CameraPlaneForwardPosition = camTargPosForward;
		CameraFollow.Instance.CameraPlaneReversePosition = camTargPosReverse;
		CameraFollow.Instance.CameraPlaneFirstPersonPosition = camTargPosFirstPerson;
		// With no level selected, the whole parent object is destroyed and the singleton cleared;
		// otherwise the body stays frozen and uncontrollable until the next unpaused Update
		// releases it.
		if(!Menu_LevelSelect_NGUI.Instance.has_selected_one_level) {
			Instance = null;
			GameObject.Destroy(gameObject.transform.parent.gameObject);
		} else {
			body.constraints = RigidbodyConstraints.FreezeAll;
			crashed = false;
			isControllable = false;
			
			CameraFollow.Instance.SetMenuMode(false);
			CameraFollow.Instance.SetFirstPersonView();

			// Timer Setup
			if (Menu_LevelSelect_NGUI.Instance.currentLevelID > 0)
			{
				// A level ID of 0 skips this line, which leaves timeAllowed at 0;
				// LevelTimeCountdown treats that as endless mode.
				this.timeLeft = this.timeAllowed = timeArray[Menu_LevelSelect_NGUI.Instance.currentLevelID - 1];
			}
		}

		/* IF SOUND OPTION IS SET TO OFF */
		if (!Persistent.self.GetSoundState())
		{
			engineSource.mute = true;
			windSource.mute = true;
		}

		Menu_LevelSelect_NGUI.Instance.RegisterBikeDidLoad();
		Menu_LevelSelect_NGUI.Instance.RegisterLevelDidLoad();
	}
	
	/* Crash operations should only happen once per attempt */
	public void OnCrash()
	{
		// The guard makes the crash bookkeeping (level exit, crash count) happen at most once,
		// because it clears isControllable and sets crashed together; since crashed stays true,
		// Update never hands control back.
		if(!crashed && isControllable)
		{
			LevelEvents.Instance.LevelExit();
			
			CameraFollow.Instance.CameraLookAt = null;
			
			Persistent.self.IncTotalCrashes();
			isControllable = false;
			crashed = true;
		}
	}

	public void ChangeDoorState(bool state, bool manual)
	{
		isDoorLocked = state;
		// The lever's control lock is set to the opposite of the door state, so locking the door
		// unlocks the lever.
		Lever_3DNGUI.Instance.SetControlLock(!state);

		if (manual)
		{
			BatteryIndicator.Instance.DisplayMsg(isDoorLocked ? "[FFFFFF]Aircraft Door Locked[-]" : "[FFFFFF]Aircraft Door Unlocked[-]", false, false, 1.0f);
		}
	}

	public void ChangeComsState(bool state)
	{
		isComsOn = state;
	}

	public void ChangeSeatbeltState(bool state, bool manual)
	{
		isSeatbeltOn = state;

		if (manual)
		{
			BatteryIndicator.Instance.DisplayMsg(isSeatbeltOn ? "[FFFFFF]Passenger Seatbelt Indicator Light Enabled[-]" : "[FFFFFF]Passenger Seatbelt Indicator Light Disabled[-]", false, false, 1.0f);
		}
	}

	public void ChangeDrivingGearState(bool state)
	{
		ControlHandler.SetGear(state);
	}

	public void ChangeLandingGearState(bool state)
	{
		isLandingGearDown = state;
	
		if (state)
		{
			BatteryIndicator.Instance.DisplayMsg("[FFFFFF]Landing Gear Lowered[-]", false, false, 1.0f);
			SoundHandler.playClip(SoundHandler.self.clip_gear_down, true);
		}
		else
		{
			BatteryIndicator.Instance.DisplayMsg("[FFFFFF]Landing Gear Raised[-]", false, false, 1.0f);
			SoundHandler.playClip(SoundHandler.self.clip_gear_up, true);
		}
		
		// The sideways friction curve is copied into forward friction as well, so both get
		// stiffness 1 with the gear down and 0 with it up.
		if(wheels.Count > 0)
		{
			StartCoroutine(LandingGearFolding(state));
			foreach(WheelCollider Wheel in wheels)
			{
				WheelFrictionCurve Friction = Wheel.sidewaysFriction;
				Friction.stiffness = state ? 1 : 0;
				Wheel.sidewaysFriction = Friction;
				Wheel.forwardFriction = Friction;
			}
		}
	}

	#region Landing Gear Functions
	/// <summary>
	/// Moves every wheel's suspension distance over about one second, from 0 to 0.025 when lowering
	/// and the reverse when raising. Timer is clamped to 1, so the last frame lands exactly on the
	/// target; for example, frames of 0.02 s finish in 50 steps.
	/// </summary>
	private IEnumerator LandingGearFolding(bool state)
	{
		float TargDistMax = 0.025f;
		float TargDistMin = 0;
		float Timer = 0;
		while(Timer < 1)
		{
			Timer = Timer + Time.deltaTime < 1 ? Timer + Time.deltaTime : 1;
			foreach(WheelCollider Wheel in wheels)
			{
				Wheel.suspensionDistance = Mathf.Lerp(state ? TargDistMin : TargDistMax, state ? TargDistMax : TargDistMin, Timer);
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Takes the largest contact force among the wheels that are touching a collider, then crashes
	/// the aircraft if it reaches the limit: 350 with the gear down, 175 with it up.
	/// </summary>
	private void MonitorWheelForce()
	{
		fallingSpeed = 0;
		foreach(WheelCollider Wheel in wheels)
		{
			WheelHit Hitpoint;
			Wheel.GetGroundHit(out Hitpoint);
			
			if(Hitpoint.force > fallingSpeed && Hitpoint.collider)
			{
				fallingSpeed = Hitpoint.force;
			}
		}
		if(fallingSpeed >= maxFallingSpeed * (isLandingGearDown ? 1.0f : 0.5f) )
		{
			// The reported force is rounded to the nearest 50; for example, 437 / 50 = 8.74, which
			// rounds to 9, giving 450.
			GoogleAnalytics.Instance.LogEvent("Landed too hard", "Level "+Menu_LevelSelect_NGUI.Instance.currentLevelID+" ("+(Persistent.self.accelerometer ? "Tilt" : "Joystick")+")", "Ground hit force (Rounded): "+ Mathf.RoundToInt(fallingSpeed / 50) * 50f, 0);

			// With no current body trigger, the event is logged but no crash happens.
			if (BodyTrigger.currentTrigger != null)
			{
				Persistent.self.crash_reason = Persistent.self.CRASH_REASON_ROUGH_LANDING;
				BodyTrigger.currentTrigger.doCrash(null);
			}
		}
	}
	
	private void OnGroundTouchdown()
	{

		if (isLandingGearDown)
		{
			SoundHandler.playClip(SoundHandler.self.clip_touch, true);
		}
		else
		{
			SoundHandler.playClip(SoundHandler.self.clip_touchmetal, true);
			// The scraping clip gets the speed ratio, so a touchdown at half of maxSpeed passes
			// 0.5.
			SoundHandler.playClip(SoundHandler.self.clip_scrapeground, true, true, forwardSpeed/maxSpeed);
		}
	}

	private void OnGroundLiftoff()
	{
		SoundHandler.playClip(SoundHandler.self.clip_scrapeground, false);
	}

	#endregion
	
	/// <summary>
	/// Called every unpaused frame while the aircraft is controllable. timeLeft stops at 0 on the
	/// call after it crosses zero; for example, 0.01 minus a 0.02 frame gives -0.01, and the next
	/// call sets it to 0. The work below the early return runs at most every 0.1 s unless
	/// forceUpdate is set.
	/// </summary>
	public void LevelTimeCountdown(bool forceUpdate = false)
	{
		float changeRate = Time.deltaTime;
		TotalTimeInLevel += changeRate;
		TimeSinceLastTopUpdate += changeRate;
		
		this.timeLeft = this.timeLeft <= 0 ? 0 : this.timeLeft - changeRate;

		if (TimeSinceLastTopUpdate < 0.1f && !forceUpdate) return;
		TimeSinceLastTopUpdate = 0;

		string statusText = string.Empty;
		if(Menu_LevelSelect_NGUI.Instance.currentLevelID > 0)
		{
			if(timeAllowed > 0 && timeLeft > 0)
			{
				if(timeLeft < 0)
				{
					timeLeft = 0; //Just in case
				}
				statusText += " Time: "+Mathf.RoundToInt(timeLeft).ToString()+"s";
			}
			else
			{
				statusText += " Overtime!";
			}
		}
		else if(Menu_LevelSelect_NGUI.Instance.currentLevelID == 0) // Endless mode
		{
			statusText += " Endless mode!";
		}
	}

	/// <summary>
	/// While the player is in the zone, each frame shows the rounded seconds left and subtracts the
	/// frame time. At 0 or below, it records the out-of-bounds reason and crashes through both the
	/// controller and the level menu.
	/// </summary>
	void NoFlyZoneCountdown()
	{
		if (isPlayerInNoFlyZone)
		{
			BatteryIndicator.Instance.DisplayMsg("Leaving game area! Turn back (" + Mathf.RoundToInt(noFlyTimer) + ")", false, false);
			noFlyTimer -= Time.deltaTime;

			if (noFlyTimer <= 0)
			{
				Persistent.self.crash_reason = Persistent.self.CRASH_REASON_OOB;
				Instance.OnCrash();
				Menu_LevelSelect_NGUI.Instance.LevelCrash();
			}
		}
		else if (noFlyTimer < 10)
		{
			noFlyTimer = 10;
		}
	}
	
	/// <summary>
	/// Returns true as soon as any one wheel is grounded, so a single touching wheel counts as
	/// being on the ground.
	/// </summary>
	private bool CheckPlaneGrounded()
	{
		if(wheels.Count > 0)
		{
			foreach(WheelCollider wheel in wheels)
			{
				if(wheel.isGrounded) return true;
			}
		}
		else
		{
			Debug.LogError("No wheels have been defined for Motorcycle_Controller!", gameObject);
		}
		
		//Couldn't detect a wheel on firstpass
		return false;
	}
	
	/// <summary>
	/// Unfreezes all Rigidbody constraints. The engine sound starts only if the engine is already
	/// running, while the wind sound always starts once a level is selected.
	/// </summary>
	private void GivePlayerControl()
	{
		isControllable = true;
		
		body.constraints = RigidbodyConstraints.None;
		
		if(Menu_LevelSelect_NGUI.Instance.has_selected_one_level)
		{
			// Engine Sounds
			if (Persistent.self.engineStarted)
				engineSource.Play ();
			// Wind Sounds
			windSource.Play ();
		}
	}

	public void ToggleEngine(bool ForceStop = false)
	{
		// The engine can be switched when fuel remains, or when it is already running, so a
		// running engine can always be turned off even with an empty tank.
		if (CockpitManager.Instance.FuelLevel > 0 || Persistent.self.engineStarted)
		{
			// ForceStop always leaves the engine off and stops its sound without a message;
			// otherwise the flag flips and the sound's playing state decides which message is
			// shown.
			Persistent.self.engineStarted = ForceStop ? false : !Persistent.self.engineStarted;
			if (!ForceStop)
			{
				if (!engineSource.isPlaying)
				{
					BatteryIndicator.Instance.DisplayMsg("[FFFFFF]Engines Enabled[-]", false, false, 1.0f);
					engineSource.Play ();
				}
				else
				{
					BatteryIndicator.Instance.DisplayMsg("[FFFFFF]Engines Disabled[-]", false, false, 1.0f);
					engineSource.Stop ();
				}
			}
			else engineSource.Stop ();
		}
		else
		{
			BatteryIndicator.Instance.DisplayMsg("[FF0000]The plane is completely out of fuel![-]", false, false, 2.0f, 10);
			BatteryIndicator.Instance.MultiStepAnim(11, true, false);
		}
	}

	private float windPitch, enginePitch;
	public AudioSource windSource, engineSource;
	// Store Audio File Pitch
	private void UpdateAudioPitch()
	{
		// IF GAME IS OVER NO FUKNG SOUNDS 
		if(crashed || !Menu_LevelSelect_NGUI.Instance.playing)
		{
			windSource.volume = 0.0f;
		}
		else
		{
			// Volume rises linearly with forward speed; for example, a speed of 42 gives 462 / 925
			// ≈ 0.5. It stays at 0.2 below about 16.8 and reaches 1 at about 84.1.
			windSource.volume = Mathf.Clamp((forwardSpeed * 11) / 925, 0.2f, 1f);
		}
	}

	void Update()
	{
		// Runs before the pause check, so the wind volume keeps following the game state while
		// paused.
		UpdateAudioPitch ();

		if(Persistent.self.paused)
			return;
		
		// This is the step that releases the body frozen in Start, one frame after loading, as
		// long as no crash has happened.
		if(!isControllable && !crashed)
			GivePlayerControl();
		
		if(isControllable && !BodyTrigger.finish && !crashed)
		{
			LevelTimeCountdown();
			NoFlyZoneCountdown();
			// enginePercent moves here, once per rendered frame, toward the engineTarg that
			// FixedUpdate last computed.
			SetEnginePercent();
			
			timeOffGround = onGround ? timeOffGround+Time.deltaTime : 0;
			
		}
	}
	
	void FixedUpdate()
	{
		if(Persistent.self.paused)
			return;
		
		if(isControllable && !BodyTrigger.finish && !crashed)
		{
			// Keeping the previous grounded state turns the wheel check into edge events:
			// touchdown plays its sound once, and liftoff stops the scrape.
			bool wasOnGround = onGround;
			onGround = CheckPlaneGrounded();
			
			if(onGround && !wasOnGround)
				OnGroundTouchdown();
			else if(wasOnGround && !onGround)
				OnGroundLiftoff();
			
			MonitorWheelForce();

			SoundHandler.updateClip(SoundHandler.self.clip_scrapeground, Mathf.Clamp(enginePercent * 2, 0, 1), 1);
			// doRotations damps the body itself before adding input torque, so every controllable
			// physics step still loses some speed.
			doRotations();

			// SetEngineTarg runs before CalculateAltitude, so its altitude-based pitch term uses
			// the altitude from the previous physics step.
			SetEngineTarg();
			CalculateSpeeds();
			CalculateAltitude();
			SetAntiGravity();
			AltitudeAlertCheck();
		}
		else
		{
			// Once control is gone (finished, crashed or not yet released), this damping is the
			// only thing applied.
			dampenPlane();
		}
	}

	// Speeding Variables
	private float AccelSpeedUpMaxGrounded = 1f, AccelSpeedUpMax = 1f;
	/// <summary>
	/// Each band's pair gives the CalcEnginePercent multiplier for rising and for falling power;
	/// the Grounded values apply while any wheel touches the ground.
	/// </summary>
	private float AccelSlowDownMaxGrounded = 3f, AccelSlowDownMax = 0.5f;
	
	private float AccelSpeedUpMidHighGrounded = 0.8f, AccelSpeedUpMidHigh = 1f;
	private float AccelSlowDownMidHighGrounded = 4f, AccelSlowDownMidHigh = 1f;
	
	private float AccelSpeedUpMidLowGrounded = 0.8f, AccelSpeedUpMidLow = 1f;
	private float AccelSlowDownMidLowGrounded = 5f, AccelSlowDownMidLow = 2f;
	
	private float AccelSpeedUpMinGrounded = 0.8f, AccelSpeedUpMin = 1f;
	private float AccelSlowDownMinGrounded = 6.5f, AccelSlowDownMin = 2.5f;

	private float AccelSpeedUpReverseGrounded = 4f;
	private float AccelSlowDownReverseGrounded = 50f;
	
	// Returns Percentage with throttle speed AND slowdown speed
	private float CalcEnginePercent(float ThrottleAccel, bool IsSlower = false)
	{
		if (IsSlower)
		{
			// confusing code right here
			return Mathf.Lerp(enginePercent, engineTarg, accelerationSpeed * (ThrottleAccel * (enginePercent-enginePercent*engineTarg)) * Time.deltaTime);
		}
		else
		{
			return Mathf.Lerp(enginePercent, engineTarg, accelerationSpeed * ThrottleAccel * Time.deltaTime);
		}
	}
	
	private void SetEnginePercent()
	{
		// Backwards
		if (!ControlHandler.isForward)
		{
			// In reverse, engineTarg is zero or negative, so a target at or below the current
			// power means more reverse thrust, which uses rate 4; easing back toward zero uses
			// rate 50.
			if (engineTarg <= enginePercent)
			{
				enginePercent = CalcEnginePercent(AccelSpeedUpReverseGrounded);
			}
			else
			{
				enginePercent = CalcEnginePercent(AccelSlowDownReverseGrounded, onGround ? false : true);
			}
		}
		// Forwards
		else
		{
			// Forward targets fall into four bands: 0.8 and up, 0.5 to 0.8, 0.1 to 0.5, and below
			// 0.1. Each band has its own rates for rising and falling power.
			if (engineTarg >= 0.8f)
			{
				if (engineTarg >= enginePercent)
				{
					enginePercent = CalcEnginePercent(onGround ? AccelSpeedUpMaxGrounded : AccelSpeedUpMax);
				}
				else
				{
					enginePercent = CalcEnginePercent(onGround ? AccelSlowDownMaxGrounded : AccelSlowDownMax, onGround ? false : true);
				}
			}
			else if (engineTarg >= 0.5f)
			{
				if (engineTarg >= enginePercent)
				{
					enginePercent = CalcEnginePercent(onGround ? AccelSpeedUpMidHighGrounded : AccelSpeedUpMidHigh);
				}
				else
				{
					enginePercent = CalcEnginePercent(onGround ? AccelSlowDownMidHighGrounded : AccelSlowDownMidHigh, onGround ? false : true);
				}
			}
			else if (engineTarg >= 0.1f)
			{
				if (engineTarg >= enginePercent)
				{
					enginePercent = CalcEnginePercent(onGround ? AccelSpeedUpMidLowGrounded : AccelSpeedUpMidLow);
				}
				else
				{
					enginePercent = CalcEnginePercent(onGround ? AccelSlowDownMidLowGrounded : AccelSlowDownMidLow, onGround ? false : true);
				}
			}
			else if (engineTarg < 0.1f)
			{
				if (engineTarg >= enginePercent)
				{
					enginePercent = CalcEnginePercent(onGround ? AccelSpeedUpMinGrounded : AccelSpeedUpMin);
				}
				else
				{
					enginePercent = CalcEnginePercent(onGround ? AccelSlowDownMinGrounded : AccelSlowDownMin, onGround ? false : true);
				}
			}
			else
			{
				enginePercent = CalcEnginePercent(1);
			}

		}
	}
	
	float engineTarg, pitchTarg, pitchPercent;
	
	private void SetEngineTarg()
	{
		// Forward gear maps the lever's Y to a target from 0 to 1; reverse maps it to a tenth of
		// its negated value, so a full lever gives -0.1. With the engine off, the target is 0.
		if (!onGround || !BodyTrigger.finish )
		{
			if(Persistent.self.engineStarted)
				engineTarg = ControlHandler.isForward ? Mathf.Clamp(Lever_3DNGUI.Instance.PercentMovement.y, 0.0f, 1.0f) : -(Lever_3DNGUI.Instance.PercentMovement.y * 0.1f);
			else if(onGround)
				engineTarg = 0;
			else
				engineTarg = 0;
			
			// Above 50 units in the air, the target shifts by pitch / 35 / 20; at 35° of positive
			// X rotation (nose down in Unity's convention) it adds 0.05, and at -35° it subtracts
			// 0.05. The result is then held to -0.1..1.5.
			if (altitude >= 50.0f && !onGround) // Gravity code
			{
				engineTarg += (((getPitchDegrees() / 35f) / 20f));
				engineTarg = Mathf.Clamp(engineTarg, -0.1f, 1.5f);
			}
			
			// Thrust follows the current enginePercent, not the target; with forwardForce 700 and
			// half power, that is 350 along the nose each step.
			body.AddForce(body.transform.forward * forwardForce * enginePercent); // Forward pressure
			
			
			// Drag of 2 applies only when the aircraft is on the ground with the gear up, giving
			// belly slides their extra slowdown; every other case uses 0.
			if (onGround)
			{
				if (isLandingGearDown)
				{
					body.drag = 0;
				}
				else
				{
					body.drag = 2;
				}
			}
			else
			{
				body.drag = 0;
			}
			
		}
	}
	
	private void CalculateSpeeds()
	{
		// Forward speed is the velocity along the body's local Z axis, so it goes negative when
		// rolling backwards; only the upper end is capped.
		Vector3 velocity = body.transform.InverseTransformDirection(body.velocity);
		forwardSpeed = velocity.z;
		
		if (forwardSpeed > maxSpeed)
			forwardSpeed = maxSpeed;
	}
	
	private void CalculateAltitude()
	{
		prevFixedAltitude = fixedAltitude;
		fixedAltitude = body.transform.position.y;
		
		PrevAltitude = Mathf.Lerp(PrevAltitude, altitude, 5 * Time.deltaTime);
		altitude = 0;
		overWater = false;
		int Hits = 0;
		
		if(wheels.Count > 0)
		{
			foreach(WheelCollider Wheel in wheels)
			{
				// The ray starts at the wheel and reaches 5000 units plus half the wheel
				// collider's height. A hit tagged Water only sets overWater and does not count as
				// ground.
				if (Physics.Raycast (Wheel.transform.position, -Vector3.up, out hit, Wheel.collider.bounds.extents.y + 5000, GroundLayerMask))
				{
					if(hit.collider.tag == "Water")
					{
						//Ray Hit Over Water
						overWater = true;
					}
					else
					{
						altitude += hit.distance;
						Hits++;
					}
				}
				// The break ends the loop after the first wheel in the list, so Hits is 0 or 1 and
				// only that wheel's ray decides the altitude.
				break;
			}

			if(Hits > 0)
			{
				// Airborne altitude is the ray distance minus 0.05, never below 0; for example,
				// 120.3 gives 120.25. On the ground it is 0.
				altitude = Mathf.Clamp(onGround ? 0 : (altitude/Hits)-0.05f, 0, int.MaxValue);
			}
			else
			{
				altitude = fixedAltitude;
			}
		}
		
		// Latches once the aircraft first reaches 30 units while airborne; nothing here resets it.
		if(!hasLeftGround && altitude >= 30 && !onGround)
			hasLeftGround = true;
	}
	
	/// <summary>
	/// Adds upward acceleration of speed ratio × |gravity| × enginePercent × 3.5, capped at
	/// |gravity|. For example, ratio 0.2 and power 0.8 with gravity 9.81 give about 5.49. It is
	/// applied as an acceleration, so mass has no effect, and only in forward gear.
	/// </summary>
	private void SetAntiGravity()
	{
		if (!onGround || !BodyTrigger.finish )
		{
			float antigravity = (forwardSpeed / maxSpeed) * Mathf.Abs(Physics.gravity.y) * (enginePercent) * (isLandingGearDown ? 3.5f : 3.5f); // Anti-Gravity Factor
			
			if (antigravity > Mathf.Abs (Physics.gravity.y))
				antigravity = Mathf.Abs (Physics.gravity.y);

			if (ControlHandler.isForward)
				body.AddForce (Vector3.up * antigravity, ForceMode.Acceleration); // Applied Anti-Gravity Calc
		}
	}
	
	private float hasBeenLowAltTime, hasBeenTerrainWarn, hasBeenLossAltitudeWarn;
	private bool highAltitudeActive, LossAltWarnPlaying;
	
	private void AltitudeAlertCheck()
	{
		NextAnnounceCD = NextAnnounceCD > 0 ? NextAnnounceCD - Time.deltaTime : 0;
		bool lowAltitudeWarning = false;
		
		// The low-altitude warning needs 125 units or less with the gear up or over water, held
		// for 3 s. It also clears the terrain timer, and it blocks the high-altitude and terrain
		// checks below on the same step.
		if (altitude <= 125)
		{
			if(!isLandingGearDown || overWater)
			{
				lowAltitudeWarning = true;
				hasBeenTerrainWarn = 0;
				hasBeenLowAltTime+=Time.deltaTime;
				
				if(hasBeenLowAltTime >= 3 && !lowAltitudeActive && NextAnnounceCD <= 0)
				{
					NextAnnounceCD = 5;
					CockpitLightManager.Instance.SetLightFlash("lowalt", 0.2f);
					BatteryIndicator.Instance.DisplayMsg("[FF0000]Low Altitude! (Pull up or lower landing gear now)[-]", false, false, 0, (int)BatteryIndicator.TutorialStep.LowAltitude);
					terrainHitActive = false;

					SoundHandler.playClip(SoundHandler.self.clip_terrain, false);
					SoundHandler.playClip(SoundHandler.self.clip_pullup, true, true);

					lowAltitudeActive = true;
				}
			}
			else
			{
				hasBeenLowAltTime = 0;
				if(lowAltitudeActive)
				{
					CockpitLightManager.Instance.SetLight("lowalt", false);
					BatteryIndicator.Instance.StopBot((int)BatteryIndicator.TutorialStep.LowAltitude);
					
					SoundHandler.playClip(SoundHandler.self.clip_pullup, false);

					lowAltitudeActive = false;
				}
			}
		}
		else
		{
			hasBeenLowAltTime = 0;
			if(lowAltitudeActive)
			{
				CockpitLightManager.Instance.SetLight("lowalt", false);
				BatteryIndicator.Instance.StopBot((int)BatteryIndicator.TutorialStep.LowAltitude);
				
				SoundHandler.playClip(SoundHandler.self.clip_pullup, false);

				lowAltitudeActive = false;
			}
		}

		if (!lowAltitudeWarning)
		{
			// Above 1250 units, the high-altitude alert starts once the shared cooldown has
			// expired; it is cleared as soon as the aircraft drops back under that height.
			if (altitude >= 1250.0f)
			{
				if (!highAltitudeActive && NextAnnounceCD <= 0)
				{
					NextAnnounceCD = 5;
					CockpitLightManager.Instance.SetLightFlash("highalt", 0.2f);
					BatteryIndicator.Instance.DisplayMsg("[FF0000]Cabin pressure too high! Lower altitude now![-]", false, false);
					terrainHitActive = false;

					SoundHandler.playClip(SoundHandler.self.clip_terrain, false);

					highAltitudeActive = true;
				}
			}
			else
			{
				if (highAltitudeActive)
				{
					highAltitudeActive = false;
					CockpitLightManager.Instance.SetLight("highalt", false);
					BatteryIndicator.Instance.StopBot((int)BatteryIndicator.TutorialStep.HighAltitude);
				}

				if (!BodyTrigger.inLandingArea && !onGround && !lowAltitudeActive) // New Terrain Logic
				{
					RaycastHit raycastInfo;
					// The probe starts 27 units ahead of and 3 units above the body and points
					// along the nose's horizontal heading, with Y forced to 0, for up to 1500
					// units. A hit must last 1 s before the warning sounds.
					if (Physics.Raycast (body.transform.position + body.transform.forward * 27 + body.transform.up * 3, new Vector3(body.transform.forward.x, Vector3.forward.y, body.transform.forward.z), out raycastInfo, 1500, GroundLayerMask))
					{
						hasBeenTerrainWarn += Time.deltaTime;

						if (!terrainHitActive && hasBeenTerrainWarn >= 1 && NextAnnounceCD <= 0)
						{
							NextAnnounceCD = 5;
							terrainHitActive = true;
							BatteryIndicator.Instance.DisplayMsg("[FF0000]Terrain collision warning! (Pull up to avoid collision)[-]", false, false, 0, (int)BatteryIndicator.TutorialStep.ObsticleApproaching);

							SoundHandler.playClip(SoundHandler.self.clip_terrain, true, true);
						}
					}
					else
					{
						hasBeenTerrainWarn = 0;

						if (terrainHitActive)
						{
							terrainHitActive = false;
							SoundHandler.playClip(SoundHandler.self.clip_terrain, false);

							BatteryIndicator.Instance.StopBot((int)BatteryIndicator.TutorialStep.ObsticleApproaching);
						}
					}
				}
				else
				{
					hasBeenTerrainWarn = 0;

					if (terrainHitActive)
					{
						terrainHitActive = false;
						SoundHandler.playClip(SoundHandler.self.clip_terrain, false);

						BatteryIndicator.Instance.StopBot((int)BatteryIndicator.TutorialStep.ObsticleApproaching);
					}
				}
			}
		}
		
		
		// A drop of at least 1 unit in world Y within one physics step (50 units/s at the default
		// 0.02 s step) counts as losing altitude fast. It alarms once a total of 1 s has built up
		// at 375 units or below.
		if(prevFixedAltitude - fixedAltitude >= 1)
		{
			if(altitude <= 375)
			{
				hasBeenLossAltitudeWarn += Time.deltaTime;
				
				if(hasBeenLossAltitudeWarn >= 1 && !LossAltWarnPlaying)
				{
					LossAltWarnPlaying = true;
					SoundHandler.playClip(SoundHandler.self.clip_alarm, true);

					BatteryIndicator.Instance.DisplayMsg("[FF0000]Warning! You are dropping altitude quickly![-]", false, false, 0, (int)BatteryIndicator.TutorialStep.LossAltitude);
				}
			}
		}
		else
		{
			if(LossAltWarnPlaying)
			{
				LossAltWarnPlaying = false;
				SoundHandler.playClip(SoundHandler.self.clip_alarm, false);

				BatteryIndicator.Instance.StopBot((int)BatteryIndicator.TutorialStep.LossAltitude);
			}
		}
	}
	
	/// <summary>
	/// Multiplies velocity and angular velocity on every call, so the effect builds up per physics
	/// step; for example, 0.95 each step keeps about 36% of the velocity after 20 steps.
	/// </summary>
	private void dampenPlane()
	{
		if (BodyTrigger.finish || crashed)
		{
			if (!onGround)
			{
				body.angularVelocity = (body.angularVelocity * 0.84f);
				body.velocity *= 0.96f;
			}
			else
			{
				body.angularVelocity = (body.angularVelocity * 0.9f);
				body.velocity *= 0.96f;
			}
		}
		else if (onGround)
		{
			body.angularVelocity = (body.angularVelocity * 0.80f);
			body.velocity *= 0.94f;
		}
		else
		{
			body.angularVelocity = (body.angularVelocity * 0.80f);
			body.velocity *= 0.95f;
		}
	}
	
	private void doRotations(bool goodToGo = true)
	{
		dampenPlane();
		// Control strength is enginePercent to the fourth power, held to 0.2..0.45; for example,
		// power 0.8 gives 0.4096, while power 0.5 gives 0.0625, which is raised to 0.2.
		float dampen = Mathf.Clamp(enginePercent * enginePercent * enginePercent * enginePercent, 0.2f, 0.45f) / 1;

		float yawForce = (Persistent.self.accelerometer ? 0.1f : 0.1f) * dampen;
		float rollForce = (Persistent.self.accelerometer ? 0.15f : 0.15f) * dampen;
		float pitchForce = (Persistent.self.accelerometer ? 0.15f : 0.1f) * dampen;
		
		bool PitchUpSkip = false, PitchDownSkip = false, YawLeftSkip = false, YawRighSkip = false;
		
		if(wheels.Count > 0)
		{
			wheels[2].steerAngle = 0.0f;
		}

		if (!onGround || !BodyTrigger.finish )
		{
			Vector3 reqRotation;

			if (ControlHandler.leftDown || ControlHandler.rightDown || ControlHandler.upDown || ControlHandler.downDown)
			{
				hasTurnedAtAll = true;
			}
			
			/* .handler turns for left and right */
			if(ControlHandler.leftDown)
			{
				YawLeftSkip = true;
				
				if(!onGround)
				{
					// In the air, roll input is applied only while validRoll allows it (below 25°
					// for this direction); a small pitch term and a yaw about world up are then
					// always added, with the yaw gated by validYaw.
					reqRotation = body.angularVelocity + Quaternion.identity * (body.transform.forward * rollForce * ControlHandler.horzAmount);
					body.angularVelocity = validRoll(body.transform.localRotation.eulerAngles, 1) ? reqRotation : body.angularVelocity;
					
					body.angularVelocity += Quaternion.identity * ((body.transform.right * -pitchForce * 0.1f) * ControlHandler.horzAmount);
					if(validYaw())
						body.angularVelocity += Quaternion.identity * ((Vector3.up * -yawForce) * ControlHandler.horzAmount);
				}
				else
				{
					if (isLandingGearDown)
					{
						// Ground steering needs the gear down; its strength is |enginePercent| × 2
						// capped at 0.1, and its direction flips when enginePercent is negative.
						body.angularVelocity += Quaternion.identity * ((((enginePercent < 0) ? -1 : 1) * Vector3.up * -ControlHandler.horzAmount) * Mathf.Clamp(Mathf.Abs(enginePercent) * 2, 0, 0.1f));
					}
				}
			}		
			if(ControlHandler.rightDown)
			{
				YawRighSkip = true;
				
				if(!onGround)
				{
					reqRotation = body.angularVelocity + Quaternion.identity * (body.transform.forward * -rollForce * ControlHandler.horzAmount);
					body.angularVelocity = validRoll(body.transform.localRotation.eulerAngles, 2) ? reqRotation : body.angularVelocity;
					
					body.angularVelocity += Quaternion.identity * ((body.transform.right * -pitchForce * 0.1f) * ControlHandler.horzAmount);
					if(validYaw())
						body.angularVelocity += Quaternion.identity * ((Vector3.up * yawForce) * ControlHandler.horzAmount);
				}
				else
				{
					if (isLandingGearDown)
					{
						body.angularVelocity += Quaternion.identity * ((((enginePercent < 0) ? -1 : 1) * Vector3.up * ControlHandler.horzAmount) * Mathf.Clamp(Mathf.Abs(enginePercent) * 2, 0, 0.1f));
					}
				}
			}		
			if(ControlHandler.upDown && ControlHandler.isForward)
			{
				if(!onGround)
				{
					// Pitch-up input only takes effect in the air, and only while the X rotation
					// from getPitchDegrees stays below 35°.
					if (getPitchDegrees() < 35)
					{
						PitchUpSkip = true;
						
						body.angularVelocity += Quaternion.identity * ((body.transform.right * pitchForce) * ControlHandler.vertAmount);
					}
				}
			}		
			if(ControlHandler.downDown && ControlHandler.isForward)
			{
				if(!onGround)
				{

					float scale = 1;
					// From 500 units up, pitch-down authority shrinks as 2000 / (altitude × 4),
					// held to 0.2..1; for example, at 1000 units the scale is 0.5.
					if ((altitude*4) >= 2000)
					{
						scale = Mathf.Clamp((2000 / (altitude*4)), 0.2f, 1);
					}

					// The allowed pitch-down limit runs linearly from 35° when stationary to -35°
					// at maxSpeed; for example, at half speed it is 0° before scaling.
					if (getPitchDegrees() > (-35 * ((forwardSpeed/maxSpeed)) + (1f - (forwardSpeed/maxSpeed)) * 35) * scale)
					{
					PitchDownSkip = true;
					
					body.angularVelocity += Quaternion.identity * (((body.transform.right * -pitchForce) * ControlHandler.vertAmount) * (forwardSpeed/maxSpeed) / 2 * scale);
					}
				}
				else
				{
				
					if (getPitchDegrees() > -35 * (forwardSpeed/maxSpeed))
					{
						PitchDownSkip = true;
						
						body.angularVelocity += Quaternion.identity * (((body.transform.right * (-pitchForce / 2)) * ControlHandler.vertAmount));
					}
				}
			}
			
			// Without yaw input, any roll beyond 2° is pushed back toward level by 0.05 × speed
			// ratio in the air, or by 0.05 on the ground.
			if(!YawLeftSkip && !YawRighSkip)
			{
				float _roll = getRollDegrees();
				float _speed = forwardSpeed/maxSpeed;
				
				if(_roll < -2 || _roll > 2)
				{
					float rollDegree = _roll/25;
					float rollSign = rollDegree > 0 ? -0.1f : 0.1f;
					reqRotation = body.angularVelocity + (body.transform.forward * (0.5f * (!onGround ? _speed : 1)) * rollSign);
					body.angularVelocity = reqRotation;
				}
			}
			
			if(!PitchUpSkip && !PitchDownSkip)
			{
				float _pitch = getPitchDegrees();
				float _speed = forwardSpeed/maxSpeed;
				
				// Without pitch input, the aircraft levels pitch beyond 2° by ±0.01. When it is
				// airborne at half speed or less, it instead adds 0.1 × (0.5 − ratio) on the right
				// axis; for example, ratio 0.2 gives 0.03.
				if(_pitch < -2 || _pitch > 2 || (_speed <= 0.5f && !onGround)) // Pitch Auto Correction
				{
					float pitchDegree = _pitch/35;
					float pitchSign = (_speed <= 0.5f && !onGround) ? 0.5f-_speed : (pitchDegree > 0 ? -0.1f : 0.1f);
					body.angularVelocity += Quaternion.identity * (body.transform.right * 0.1f * pitchSign);
				}
			}
		}
	}
	
	#region Utility Functions
	public void setPlanePosition(Vector3 position, Quaternion rotation, bool parent = false)
	{
		// With parent set, the parent transform is moved instead, which carries this object and
		// its siblings along.
		if(parent)
		{
			transform.parent.position = position;
			transform.parent.rotation = rotation;
		}
		else
		{
			transform.position = position;
			transform.rotation = rotation;
		}
	}
	
	private string formatTime(float inVal)
	{
		string time = inVal.ToString("#.#");
		// Pads the "#.#" output into a fixed form: 0.05 becomes "0.0", 0.5 (formatted ".5")
		// becomes "0.5", 3 becomes "3.0", and 12.34 becomes "12.3".
		time = inVal < 0.1f ? "0.0" : (inVal < 1.0f ? "0"+time : (time.IndexOf(".") == -1 ? time + ".0" : time));
		
		return time;
	}
	
	/// <summary>
	/// Maps any angle into the range (-180, 180]; for example, 350 gives -10, 370 gives 10, and 180
	/// stays 180.
	/// </summary>
	public float fixDegrees(float iVal)
	{
		float rVal = iVal;
		while(rVal < 0)
			rVal += 360;
		while(rVal > 360)
			rVal -= 360;
		
		if(rVal > 180)
			rVal -= 360;
		
		return rVal;
	}
	
	public bool validPitch()
	{
		return true;
	}
	
	public bool validYaw()
	{
		float yaw = fixDegrees(body.transform.localEulerAngles.y);
		// Since fixDegrees never returns below -180, this is false only when the yaw is exactly
		// 180.
		return(Mathf.Abs(yaw) < 180);
	}
	
	public bool validRoll(Vector3 reqRotation, int direction)
	{
		float roll = fixDegrees(reqRotation.z);
		// Direction 1 (left input) allows rolling while the roll is under 25°; any other direction
		// allows it while the roll is above -25°.
		return direction == 1 ? roll < 25 : roll > -25;
	}
	
	public float getRollDegrees()
	{
		return fixDegrees(body.transform.localEulerAngles.z);
	}
	
	public float getPitchDegrees()
	{
		return fixDegrees(body.transform.localEulerAngles.x);
	}
	#endregion
}
