// The cockpit (issue 7): switches, buttons, levers, flight input, the overlay's seatbelt button,
// wipers and cameras, played through the host's commands on level 1.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads its own level through Play.Level or Play.Start and drives it with Play.Run's
/// text commands, such as click, press, release, drag name dx dy, wait seconds, axis and tilt x y
/// z; the asserts then read the singletons and named objects.
/// </summary>
public class CockpitTests
{


	/// <summary>
	/// A light is looked up by its name plus the suffix Light, so Dark("door") reads the object
	/// named doorLight.
	/// </summary>
	static bool Dark(string light) { return Play.Named(light + "Light").renderer.enabled; }	// its renderer shows while the light is off
	/// <summary>
	/// Gives the angle in degrees between q and the Euler rotation; the tests treat under 0.1 as
	/// equal, so Off(q, 0, 20, 0) &lt; 0.1f checks for a 20-degree yaw.
	/// </summary>
	static float Off(Quaternion q, float x, float y, float z) { return Quaternion.Angle(q, Quaternion.Euler(x, y, z)); }
	/// <summary>
	/// Motorcycle_Controller.Instance is read on every use rather than cached, so each read gets
	/// whatever instance the latest level has set.
	/// </summary>
	static Motorcycle_Controller Plane { get { return Motorcycle_Controller.Instance; } }

	[Fact]
	public void SwitchesFlipLightAndTell()
	{
		// The string returned by loading is searched for messages, so the seatbelt state set at
		// entry must print nothing.
		string load = Play.Level();
		Assert.DoesNotContain("Seatbelt Indicator", load);	// set off at entry without a message
		Assert.False(Plane.isSeatbeltOn);
		Plane.forwardSpeed = 50;	// rolling, the door can't be locked either
		// With forwardSpeed at 50, this click must leave the door unlocked at a 20-degree yaw; the
		// next click locks it and turns it to -10.
		Play.Run("click door");
		Assert.False(Plane.isDoorLocked);
		Assert.True(Off(Play.Named("door").transform.localRotation, 0, 20, 0) < 0.1f);

		Assert.Contains("Aircraft Door Locked", Play.Run("click door"));
		Assert.True(Plane.isDoorLocked);
		Assert.False(Dark("door"));
		Assert.True(Off(Play.Named("door").transform.localRotation, 0, -10, 0) < 0.1f);
		// Run takes several commands and returns one string that holds the output of all three, so
		// each message can be checked in it.
		string o = Play.Run("click seatbelts", "click coms", "click chatterToggle");
		Assert.Contains("Passenger Seatbelt Indicator Light Enabled", o);
		Assert.Contains("Voice Comms Radio Muted", o);
		Assert.True(Plane.isSeatbeltOn && Persistent.self.chatterMuted);
		Assert.False(Dark("seatbelts") || Dark("coms"));
		// The same three clicks toggle each setting back, and after them Dark reads true for both
		// lights.
		o = Play.Run("click seatbelts", "click coms", "click chatterToggle");
		Assert.Contains("Passenger Seatbelt Indicator Light Disabled", o);
		Assert.Contains("Voice Comms Radio Unmuted", o);
		Assert.True(Dark("seatbelts") && Dark("coms") && !Persistent.self.chatterMuted);
		Assert.True(Off(Play.Named("coms").transform.localRotation, 0, 20, 0) < 0.1f);

		// moving, the door stays locked
		o = Play.Run("click EngineToggle", "drag Throttle 0 100", "wait 1", "click door");
		// The engine is started and the throttle dragged up before the one-second wait, so the
		// plane is moving when the door is clicked.
		Assert.Contains("The door is not safe to unlock right now!", o);
		Assert.True(Plane.isDoorLocked);
		Assert.True(Off(Play.Named("door").transform.localRotation, 0, -10, 0) < 0.1f);

		// the low-altitude light flashes with the gear up, and stops once it is down
		Play.Run("drag Throttle 0 -200", "dragend Throttle", "click LandingGearLever", "wait 3.2");
		// Eight samples 0.1 s apart span 0.8 s, and seeing both states means the light changed at
		// least once in that time.
		bool[] seen = Enumerable.Range(0, 8).Select(i => { Play.Run("wait 0.1"); return Dark("lowalt"); }).ToArray();
		Assert.Contains(true, seen);
		Assert.Contains(false, seen);
		Play.Run("click LandingGearLever");
		seen = Enumerable.Range(0, 5).Select(i => { Play.Run("wait 0.1"); return Dark("lowalt"); }).ToArray();
		// With the gear down, every sample over 0.5 s must show the light dark, so it no longer
		// blinks.
		Assert.DoesNotContain(false, seen);
	}

	[Fact]
	public void ButtonsPressInAndActOnRelease()
	{
		Play.Level();
		Vector3 at = Play.Named("EngineToggle").transform.localPosition;
		Play.Run("press EngineToggle");
		// Pressing moves the button in by 0.01 along local z, compared to four decimals, and the
		// engine must not start until the release.
		Assert.Equal(at.z - 0.01f, Play.Named("EngineToggle").transform.localPosition.z, 4);
		Assert.False(Persistent.self.engineStarted);
		string o = Play.Run("release EngineToggle");
		Assert.Contains("Engines Enabled", o);
		Assert.Contains("♪ engine", o);
		Assert.True(Persistent.self.engineStarted);
		// After the release the button is back exactly at its starting local position.
		Assert.Equal(at, Play.Named("EngineToggle").transform.localPosition);
		Assert.Contains("Engines Disabled", Play.Run("click EngineToggle"));
		// With FuelLevel at zero the toggle prints the out-of-fuel message, and the engine stays
		// off.
		CockpitManager.Instance.FuelLevel = 0;
		Assert.Contains("The plane is completely out of fuel!", Play.Run("click EngineToggle"));
		Assert.False(Persistent.self.engineStarted);

		// Pause and Help are checked through the text their clicks print, and each is closed again
		// before the camera steps.
		Assert.Contains("PauseTitle", Play.Run("click Pause"));
		Play.Run("click ResumeButton");
		Assert.Contains("HelpText", Play.Run("click Help"));
		Play.Run("click HelpCloseButton");

		Play.Run("click SwitchCam3");
		// Camera 3 sets CurActiveCam to 3, and the main camera must be within 0.01 of Dock3.
		Assert.Equal(3, DockToCameraPoint.Instance.CurActiveCam);
		Assert.True((Camera.main.transform.position - Play.Named("Dock3").transform.position).magnitude < 0.01f);
		Play.Run("click SwitchCam1");
		// After camera 1, the first-person camera object stands exactly at Dock1.
		Assert.Equal(Play.Named("Dock1").transform.position, Play.Named("CamFirstPerson").transform.position);

		// Holding Coms for a second plays the pilot clip and counts that second, between 0.9 and
		// 1.1, as TimeComUsed.
		o = Play.Run("press Coms", "wait 1");
		Assert.Contains("♪ clip_pilot", o);
		Assert.True(Plane.isComsOn && !Dark("coms"));
		Assert.InRange(ScoreJudgement.Instance.TimeComUsed, 0.9f, 1.1f);
		Play.Run("release Coms");
		Assert.True(!Plane.isComsOn && Dark("coms"));
	}

	[Fact]
	public void ThrottleWaitsForEngineAndDoorThenMovesWithinItsTravel()
	{
		Play.Level();
		// Each refusal names what is still missing: first both, then only the door once the engine
		// is toggled on, then only the engine once it is toggled off and the door locked.
		Assert.Contains("Engine needs to be started and the cabin door needs to be locked", Play.Run("press Throttle", "release Throttle"));
		Assert.Contains("The cabin door must be locked before", Play.Run("click EngineToggle", "press Throttle", "release Throttle"));
		Assert.Contains("The engine must be started before", Play.Run("click EngineToggle", "click door", "press Throttle", "drag Throttle 0 50"));
		// The refused drag leaves the lever at 0.
		Assert.Equal(0f, Lever_3DNGUI.Instance.PercentMovement.y);
		// Toggling the engine back on meets both conditions, so a 30-unit drag lands inside the
		// travel.
		Play.Run("click EngineToggle", "press Throttle", "drag Throttle 0 30");
		Assert.InRange(Lever_3DNGUI.Instance.PercentMovement.y, 0.1f, 0.9f);
		Play.Run("drag Throttle 0 300", "dragend Throttle");
		// A 300-unit drag is held at the top of the travel, 1.
		Assert.Equal(1f, Lever_3DNGUI.Instance.PercentMovement.y);
		Play.Run("drag Throttle 0 -30");
		Assert.InRange(Lever_3DNGUI.Instance.PercentMovement.y, 0.1f, 0.9f);	// back from the top, not from past it
		float at = Lever_3DNGUI.Instance.PercentMovement.y;
		Lever_3DNGUI.Instance.SetControlLock(true);	// as the controller locks it
		Play.Run("drag Throttle 0 30");
		// While the lock is set, the drag leaves the value unchanged.
		Assert.Equal(at, Lever_3DNGUI.Instance.PercentMovement.y);
	}

	[Fact]
	public void LandingGearLeverRaisesAndLowersTheGear()
	{
		Play.Level();
		string o = Play.Run("click LandingGearLever", "click LandingGearLever");	// the second within 0.2 s
		Assert.Contains("Landing Gear Raised", o);
		Assert.Contains("♪ clip_gear_up", o);
		// The second click is ignored, so only the raise is printed.
		Assert.DoesNotContain("Lowered", o);
		Assert.False(Plane.isLandingGearDown);
		Play.Run("wait 1");
		// One second after the raise, every wheel has zero suspension distance and zero sideways
		// stiffness.
		Assert.All(Plane.wheels, w => { Assert.Equal(0f, w.suspensionDistance); Assert.Equal(0f, w.sidewaysFriction.stiffness); });
		Play.Run("drag LandingGearLever 0 5", "dragend LandingGearLever", "wait 0.3");
		Assert.False(Plane.isLandingGearDown);	// a small drag goes on from where the click left the lever
		// A click after the wait lowers the gear again and puts forward stiffness back at 1 on
		// every wheel.
		o = Play.Run("click LandingGearLever");
		Assert.Contains("Landing Gear Lowered", o);
		Assert.True(Plane.isLandingGearDown);
		Assert.All(Plane.wheels, w => Assert.Equal(1f, w.forwardFriction.stiffness));
		// A 60-unit upward drag after 0.3 s raises the gear and leaves the lever at the top of its
		// travel, 1.
		o = Play.Run("wait 0.3", "drag LandingGearLever 0 60", "dragend LandingGearLever");
		Assert.Contains("Landing Gear Raised", o);
		Assert.Equal(1f, GearStick_LandingGear3D.Instance.PercentMovement.y);
	}

	[Fact]
	public void DrivingGearChangesOnlyOnTheGround()
	{
		Play.Level();
		// On the ground a click selects reverse and moves the lever to 1 on x.
		Play.Run("click DrivingGearLever");
		Assert.False(ControlHandler.isForward);
		Assert.Equal(1f, GearStick_DrivingGear3D.Instance.PercentMovement.x);
		Play.Run("drag DrivingGearLever 3 0", "dragend DrivingGearLever");
		Assert.False(ControlHandler.isForward);	// a small drag goes on from where the click left the lever
		Play.Run("click DrivingGearLever");
		Assert.True(ControlHandler.isForward);
		// The overlay's GearButton toggles the same gear and swaps its sprite each time, first to
		// reverse and then back to forwards.
		Assert.Contains("GearButton: sprite gear_reverse", Play.Run("click GearButton"));
		Assert.False(ControlHandler.isForward);
		Assert.Contains("GearButton: sprite gear_forwards", Play.Run("click GearButton"));
		Assert.True(ControlHandler.isForward);

		// Once airborne the lever refuses the change: the message prints, the gear stays forward,
		// and the lever stays at 0.
		Play.TakeOff();
		Assert.False(Plane.onGround);
		Assert.Contains("You can't change driving gear while not on the ground!", Play.Run("click DrivingGearLever"));
		Assert.True(ControlHandler.isForward);
		Assert.Equal(0f, GearStick_DrivingGear3D.Instance.PercentMovement.x);
	}

	[Fact]
	public void FlightInputFromAxesJoystickAndTilt()
	{
		Play.Level();
		// Full Vertical and a Horizontal of -1 set up and left, and both amounts read as
		// magnitudes of 1.
		Play.Run("axis Vertical 1", "axis Horizontal -1");
		Assert.True(ControlHandler.upDown && ControlHandler.leftDown && !ControlHandler.downDown && !ControlHandler.rightDown);
		Assert.Equal(1f, ControlHandler.vertAmount);
		Assert.Equal(1f, ControlHandler.horzAmount);
		Play.Run("axis Vertical 0", "axis Horizontal 0");
		Assert.False(ControlHandler.upDown || ControlHandler.leftDown);

		UIWidget thumb = Play.Named("JoystickThumb").GetComponent<UIWidget>();
		Play.Run("drag Joystick 0 5");	// 0.1 of its travel: inside the dead zone
		// Inside the dead zone the thumb keeps full alpha and no direction is set.
		Assert.Equal(1f, thumb.alpha);
		Assert.False(ControlHandler.upDown);
		Play.Run("drag Joystick -40 25");	// -0.8, 0.6
		Assert.True(ControlHandler.upDown && ControlHandler.leftDown);
		// The amounts are the drag's magnitudes, 0.6 and 0.8, checked to three decimals.
		Assert.Equal(0.6f, ControlHandler.vertAmount, 3);
		Assert.Equal(0.8f, ControlHandler.horzAmount, 3);
		Play.Run("dragend Joystick");
		// Ending the drag recentres the stick and the thumb and fades the thumb below full alpha.
		Assert.Equal(Vector3.zero, Joystick_NGUI.Instance.PercentMovement);
		Assert.Equal(Vector3.zero, thumb.transform.localPosition);
		Assert.True(thumb.alpha < 1f);
		Assert.False(ControlHandler.upDown || ControlHandler.leftDown);

		// Reloading with Tilt controls turns on the accelerometer setting.
		Play.Level(controls: "Tilt");
		Assert.True(Persistent.self.accelerometer);
		Play.Run("tilt 0 -0.35 -0.94");	// tilted back: full up
		Assert.True(ControlHandler.upDown);
		Assert.InRange(ControlHandler.vertAmount, 0.95f, 1f);
		Play.Run("tilt 0.3 -0.7 -0.7");	// level, rolled right: vert in its dead band, horz 0.29 / 0.6
		Assert.False(ControlHandler.upDown || ControlHandler.downDown);
		Assert.True(ControlHandler.rightDown);
		// x is divided by the reading's length, sqrt(0.09 + 0.49 + 0.49), about 0.29, and then by
		// 0.6, giving about 0.48.
		Assert.Equal(0.3f / Mathf.Sqrt(1.07f) / 0.6f, ControlHandler.horzAmount, 3);
		Play.Run("tilt 0.1 -0.7 -0.7");	// under 0.2: nothing
		Assert.False(ControlHandler.rightDown);
	}

	[Fact]
	public void SeatbeltButtonSwapsAndIsOffWhenShownAgain()
	{
		Play.Level();
		// The first click turns the belts on: the active sprite, the ON label in green, and the
		// seatbelt clip.
		string o = Play.Run("click SeatbeltButton");
		Assert.Contains("SeatbeltButton: sprite seatbelt_icon_active", o);
		Assert.Contains("SeatbeltLabel: \"Seatbelts ON\"", o);
		Assert.Contains("♪ clip_seatbelt", o);
		UILabel label = Play.Named("SeatbeltLabel").GetComponent<UILabel>();
		Assert.Equal(new Color(0, 1, 0), label.color);
		// The second click turns them off and colours the label red.
		o = Play.Run("click SeatbeltButton");
		Assert.Contains("SeatbeltLabel: \"Seatbelts OFF\"", o);
		Assert.Equal(new Color(1, 0, 0), label.color);

		// The belts are switched on, and the level is then restarted from the pause menu.
		Play.Run("click SeatbeltButton", "click Pause", "click PauseRestartButton");
		// After the brief, the button shows the plain sprite and the OFF label even though the
		// belts were on before the restart.
		o = Play.Run("click BriefFlyButton", "wait 5");
		Assert.Contains("SeatbeltButton: sprite seatbelt_icon", o);
		Assert.Contains("SeatbeltLabel: \"Seatbelts OFF\"", o);
	}

	[Fact]
	public void WipersSweepEveryThreeSecondsUntilTurnedOff()
	{
		Play.Level();
		Transform knob = Play.Named("WiperKnob").transform, wiper = Play.Named("WiperLeft").transform;
		// Clicking the knob plays the switch clip and turns the knob to 90 degrees about z.
		Assert.Contains("♪ clip_switch", Play.Run("click WiperKnob"));
		Assert.True(Off(knob.localRotation, 0, 0, 90) < 0.1f);
		// The first sweep starts within 0.6 s with the windscreen clip, and the blade stands 45 to
		// 90 degrees out.
		Assert.Contains("♪ clip_windscreen", Play.Run("wait 0.6"));
		Assert.InRange(Off(wiper.localRotation, 0, 0, 0), 45f, 90f);
		// By 1.6 s the blade is back at rest, and it stays there through 3.6 s.
		Play.Run("wait 1");
		Assert.True(Off(wiper.localRotation, 0, 0, 0) < 0.1f);	// back, and resting
		Play.Run("wait 2");
		Assert.True(Off(wiper.localRotation, 0, 0, 0) < 0.1f);
		Play.Run("wait 1");
		Assert.True(Off(wiper.localRotation, 0, 0, 0) > 10f);	// the next sweep, 3 s on
		Play.Run("click WiperKnob", "wait 1.5");	// the sweep under way ends
		Assert.True(Off(knob.localRotation, 0, 0, 0) < 0.1f);
		// No new sweep starts in the next four seconds.
		Assert.DoesNotContain("clip_windscreen", Play.Run("wait 4"));
		Assert.True(Off(wiper.localRotation, 0, 0, 0) < 0.1f);

		// The wipers are turned on and the game is left through the pause menu; the knob must
		// return to zero and RotationInterval to 0.
		Play.Run("click WiperKnob", "click Pause", "click ExitButton");
		Assert.True(Off(knob.localRotation, 0, 0, 0) < 0.1f);
		Assert.Equal(0f, WindscreenWiperManager.Instance.RotationInterval);	// and the wipers with it
	}

	[Fact]
	public void CamerasFollowThePlaneAndTheArrowPointsToTheGoal()
	{
		Play.Start();
		Play.Run("click PlayButton", "wait 1");
		Transform cam = Camera.main.transform;
		// Without a level, the main camera sits at (0, 30, -60) after the play button, pitched 15
		// degrees about x.
		Assert.Equal(new Vector3(0, 30, -60), cam.position);
		Assert.True(Off(cam.rotation, 15, 0, 0) < 0.1f);

		Play.Level();
		Play.TakeOff();
		// Holding right for a second must roll the body more than 5 degrees; the z angle goes
		// through fixDegrees before its absolute value is taken.
		Play.Run("axis Horizontal 1", "wait 1");
		cam = Camera.main.transform;
		Transform body = Plane.body.transform;
		Assert.True(Mathf.Abs(Plane.fixDegrees(body.eulerAngles.z)) > 5f, "rolled " + body.eulerAngles);
		// The main camera must stay on CamFirstPerson with the body's rotation, while the cockpit
		// camera's local rotation stays between 1 and 15 degrees.
		Assert.True((cam.position - Play.Named("CamFirstPerson").transform.position).magnitude < 0.01f, "behind by " + (cam.position - Play.Named("CamFirstPerson").transform.position));
		Assert.True(Quaternion.Angle(cam.rotation, body.rotation) < 0.1f);
		Assert.InRange(Quaternion.Angle(Play.Named("CockpitCamera").transform.localRotation, Quaternion.identity), 1f, 15f);	// sways, not spins
		Play.Run("axis Horizontal 0", "wait 2");
		// toGoal is the look rotation from the body to the goal with the inverse of the body's
		// rotation on the right, and the arrow's world rotation must be within 5 degrees of it.
		Quaternion toGoal = Quaternion.LookRotation(Persistent.self.goalPosition - body.position) * Quaternion.Inverse(body.rotation);
		Assert.True(Quaternion.Angle(Play.Named("GPSArrow").transform.rotation, toGoal) < 5f, "arrow " + Play.Named("GPSArrow").transform.rotation.eulerAngles + " to the goal " + toGoal.eulerAngles);
	}
}
