// Flight (issue 8): engine and fuel, flying, warnings, gauges, hints, weather, the no-fly zone and
// the message board, played through the host's commands.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads a level, drives it with the host's commands, and checks the printed output,
/// gauge angles and singleton state.
/// </summary>
public class FlightTests
{
	static Motorcycle_Controller Plane { get { return Motorcycle_Controller.Instance; } }
	/// <summary>
	/// The heading comes from eulerAngles, so it lies in 0 to 360. Comparisons go through
	/// DeltaAngle to survive the wrap.
	/// </summary>
	static float Yaw { get { return Plane.body.transform.eulerAngles.y; } }
	static string Run(params string[] commands) { return Play.Run(commands); }
	// The plane moved to a height above and a distance short of the goal, as a long flight would bring it.
	static void Put(float up, float back) { Plane.setPlanePosition(Persistent.self.goalPosition + new Vector3(0, up, -back), Quaternion.identity); }



	/// <summary>
	/// This is the value of the label's last printed line, taken between its first pair of quotes.
	/// For example, DisplayAlt: "86 FT" gives 86 FT. LINQ's Last throws if no line has the label.
	/// </summary>
	static string Last(string printed, string label) { return printed.Split('\n').Last(l => l.Contains(label + ": ")).Split('"')[1]; }
	static float Z(GameObject go) { return go.transform.localEulerAngles.z; }
	/// <summary>
	/// This is the unsigned shortest angle between two headings, so 359 and 1 give 2.
	/// </summary>
	static float Near(float angle, float to) { return Mathf.Abs(Mathf.DeltaAngle(angle, to)); }
	static Renderer Light(string name) { return Host.AllObjects().First(g => g.name == name + "Light").renderer; }
	/// <summary>
	/// Counts the steps of animation anim whose sprite is enabled.
	/// </summary>
	static int Arrows(int anim) { return Host.AllObjects().Count(g => g.name.StartsWith("Anim" + anim + "Step") && g.GetComponent<UISprite>().enabled); }

	static int Flashes(string name)	// how often a cockpit light went on or off in a second
	{
		Renderer r = Light(name);
		bool was = r.enabled;
		int n = 0;
		// Fifty waits of 0.02 s cover one second. A light that goes on and off once counts 2.
		for (int i = 0; i < 50; i++, was = r.enabled) { Run("wait 0.02"); if (r.enabled != was) n++; }
		return n;
	}

	[Fact]
	public void FuelIsTheFlightPlusTheFreeDistanceBurnsWithThrottleAndRunsOut()
	{
		Play.Level();
		CockpitManager c = CockpitManager.Instance;
		// The level begins with fuel for the trip plus the free distance, so a full tank of 1.0
		// covers 35750 m.
		Assert.Equal((11100f + 6000f) / 35750f, c.FuelLevel, 3);	// level 1: 11100 m to go, 6000 free
		// Releasing the throttle after the drag leaves it at full.
		Run("click EngineToggle", "click door", "drag Throttle 0 100", "dragend Throttle");
		float was = c.FuelLevel;
		Run("wait 2");
		Assert.Equal(was - 0.01f, c.FuelLevel, 3);	// 0.005 a second at full throttle
		Material light = c.LowFuelIndicator.renderer.material;
		c.FuelLevel = 0.201f;
		Run("wait 0.5");
		// With under a fifth of a tank, the low-fuel light shows orange.
		Assert.Equal(new Color(1, 0.27f, 0), light.GetColor("_Color"));
		// At 0.001, half a second at full throttle (0.0025) empties the tank.
		c.FuelLevel = 0.001f;
		Assert.Contains("You're out of fuel! The engines have been shut down", Run("wait 0.5"));
		Assert.Equal(new Color(1, 0, 0), light.GetColor("_Color"));
		Assert.False(Persistent.self.engineStarted);
		// Five seconds later, the ignition will not restart the engines on an empty tank.
		Assert.Contains("The plane is completely out of fuel!", Run("wait 5", "click EngineToggle", "wait 0.5"));
		Assert.False(Persistent.self.engineStarted);
	}

	[Fact]
	public void ThePlaneRollsClimbsTurnsAndTouchesDownOnItsBelly()
	{
		string load = Play.Level();
		Assert.Equal("GROUNDED", Last(load, "DisplayAlt"));
		Assert.Equal("11100 M", Last(load, "DistanceFromDest"));
		string roll = Run("click EngineToggle", "click door", "drag Throttle 0 100", "dragend Throttle", "wait 6");
		// The distance reads as "N M", and under 10600 means the plane has rolled over 500 m.
		Assert.True(int.Parse(Last(roll, "DistanceFromDest").Split(' ')[0]) < 10600);	// it rolled
		string climb = Run("axis Vertical -1", "wait 1.5", "axis Vertical 0");
		Assert.False(Plane.onGround);
		Assert.True(Plane.altitude > 5);
		// The altimeter shows altitude times 4, rounded, in FT. For example, an altitude of 21.5
		// reads 86 FT.
		Assert.Equal(Mathf.RoundToInt(Plane.altitude * 4) + " FT", Last(climb, "DisplayAlt"));
		float yaw = Yaw;
		Run("axis Horizontal -1", "wait 1", "axis Horizontal 0");
		float left = Yaw;
		// A negative DeltaAngle means the heading turned left, here by over 5 degrees.
		Assert.True(Mathf.DeltaAngle(yaw, left) < -5);
		Run("axis Horizontal 1", "wait 1", "axis Horizontal 0");
		Assert.True(Mathf.DeltaAngle(left, Yaw) > 5);
		// The gear was never raised, so this click raises it. The slow descent then lands on the
		// belly: metal sounds, but no crash.
		string land = Run("click LandingGearLever", "drag Throttle 0 -30", "axis Vertical 1", "wait 0.9", "axis Vertical 0", "wait 13");
		Assert.Contains("♪ clip_touchmetal", land);
		Assert.Contains("♪ clip_scrapeground", land);
		Assert.Equal("GROUNDED", Last(land, "DisplayAlt"));
		Assert.False(Plane.crashed);
	}

	[Fact]
	public void LowWithTheGearUpWarnsUntilItIsLoweredAndTheHillAheadWarns()
	{
		Play.Level();
		Play.TakeOff(1.5f);
		// Low with the gear up brings the pull-up warning and its sound, and the low-altitude
		// light blinks.
		string low = Run("drag Throttle 0 -30", "click LandingGearLever", "wait 3.5");
		Assert.Contains("Low Altitude! (Pull up", low);
		Assert.Contains("♪ clip_pullup", low);
		Assert.True(Flashes("lowalt") >= 3);
		string down = Run("click LandingGearLever", "wait 1");
		Assert.Contains("- BottomMessage: \"[FF0000]Low Altitude!", down);
		// Lowering the gear clears the message and stops the blinking.
		Assert.Equal(0, Flashes("lowalt"));
		Assert.True(Light("lowalt").enabled);	// its renderer shows while the light is off
		string hill = Run("wait 3");
		Assert.True(Plane.altitude < 200);	// the hill is 200 high, 3 km ahead
		Assert.Contains("Terrain collision warning!", hill);
		Assert.Contains("♪ clip_terrain", hill);
	}

	[Fact]
	public void TooHighWarnsOfCabinPressureAndADiveWarnsOfDropping()
	{
		Play.Level();
		Run("click EngineToggle", "click door", "drag Throttle 0 100", "dragend Throttle", "wait 6", "axis Vertical -1", "wait 2",
			"click LandingGearLever", "axis Horizontal -1", "wait 4", "axis Horizontal 0");	// turned away, so the approach comes later
		// Fifteen more seconds of climbing takes the plane past 1250, high enough to warn of cabin
		// pressure.
		string high = Run("wait 15");
		Assert.True(Plane.altitude > 1250);
		Assert.Contains("Cabin pressure too high! Lower altitude now!", high);
		Assert.True(Flashes("highalt") >= 3);
		// A 12.5 s dive brings the dropping-altitude warning and the alarm.
		string dive = Run("axis Vertical 1", "wait 12.5", "axis Vertical 0");
		Assert.Contains("Warning! You are dropping altitude quickly!", dive);
		Assert.Contains("♪ clip_alarm", dive);
	}

	[Fact]
	public void GaugesFollowThePlaneAndTheDistanceTellsOfTheApproach()
	{
		Play.Level();
		Play.TakeOff(1.5f);
		Run("wait 1", "drag Throttle 0 -30", "axis Vertical 1", "wait 0.4", "axis Vertical 0", "axis Horizontal 1", "wait 1", "axis Horizontal 0", "wait 3");
		CockpitManager c = CockpitManager.Instance;
		// The gauges track the plane as follows. The long altimeter needle sits at altitude times
		// 1.44 degrees. The speed needle sits at engine percent times 290. The fuel needle sits at
		// (level minus 0.5) times 100, so a half tank reads 0 and a full one 50. The compass
		// follows the heading.
		Assert.True(Near(Z(c.Altimeter_long), Plane.altitude * 1.44f) < 2);
		Assert.True(Near(Z(c.SpeedometerNeedle), Plane.enginePercent * 290) < 5);
		Assert.True(Near(Z(c.FuelNeedle), (c.FuelLevel - 0.5f) * 100) < 2);
		Assert.True(Near(Z(c.Compass), Yaw) < 0.1f);
		Assert.True(Yaw > 5);	// turned right

		// At 7400 m short of the goal and 300 high, the approach message and its sound come.
		Put(300, 7400);
		string near = Run("wait 0.1");
		Assert.Contains("Slow down and prepare for landing!", near);
		Assert.Contains("clip_landingsoon", near);
		Put(300, 8000);
		Run("wait 0.1");
		Put(300, 7400);
		// Backing out to 8000 m and flying in again does not replay the sound.
		Assert.DoesNotContain("clip_landingsoon", Run("wait 0.1"));	// once
		Put(100, 400);
		// Within 400 m, the distance label reads LANDING.
		Assert.Equal("LANDING", Last(Run("wait 0.1"), "DistanceFromDest"));
	}

	[Fact]
	public void LevelOneHintsStepOnAsEachIsDone()
	{
		Assert.Contains("We're flying to the nearby island", Play.Level());
		// Each level-1 hint appears only once the step before it is done.
		Assert.Contains("Tap the ignition to start the plane engines.", Run("wait 5"));
		Assert.Contains("activate the cabin door lock.", Run("click EngineToggle", "wait 0.5"));
		Assert.Contains("Slide the engine throttle upwards.", Run("click door", "wait 0.5"));
		string run = Run("drag Throttle 0 100", "dragend Throttle", "wait 0.5");
		Assert.Contains("This is the [3F9F22]accelerometer", run);
		Assert.Contains("This is the [3F9F22]Altimeter", Run("wait 4"));
		Assert.Contains("Pull the joystick down", Run("wait 4"));
		Assert.Contains("Keep pulling down", Run("axis Vertical -1", "wait 3"));
		Assert.Contains("Raise the landing gear!", Run("wait 4", "axis Vertical 0"));
		string o = Run("click LandingGearLever");
		// The loop waits up to 20 half-seconds (10 s), gathering output until the climb-out hint
		// shows.
		for (int i = 0; i < 20 && !o.Contains("flying to the island up ahead"); i++) o += Run("wait 0.5");
		Assert.Contains("flying to the island up ahead", o);
	}

	[Fact]
	public void LaterLevelsRunTheirOwnHints()
	{
		Assert.Contains("Use what you've learned", Play.Level(2));
		Assert.Contains("You're now using [FF0000]Joystick[-] controls!", Run("click EngineToggle", "click door", "drag Throttle 0 10", "wait 1"));
		// Sitting at 10% throttle, 1 s plus 19 s brings the seatbelt hint and the 20 s takeoff
		// notice.
		string still = Run("wait 19");
		Assert.Contains("Tap the seatbelt light now!", still);
		Assert.Contains("20s takeoff level 2", still);
		// Level 3's camera hint may come with the load or within 5 s, so both outputs are
		// searched.
		Assert.Contains("buttons switch between camera viewpoints", Play.Level(3) + Run("wait 5"));
		Assert.Contains("The plane is not facing the runway", Play.Level(4));
		Assert.Contains("You're now using [FF0000]Joystick[-] controls!", Play.Level(5));
	}

	[Fact]
	public void OnTheGroundOutsideTheLandingAreaOrPastTheRunwayHintsTurnBack()
	{
		Play.Level();
		Put(300, 7400);	// flying in
		Run("wait 6");
		// Set down on the ground 7000 m short of the goal, the plane is told it is not in the
		// landing area.
		Put(1.52f, 7000);	// down short of the runway
		Assert.Contains("You are not in the landing area!", Run("wait 0.5"));
		Assert.Contains("The plane is not facing the runway", Run("touch MissedRunway", "wait 1"));
		// Each reverse hint follows the last: turning back after a missed runway, then the driving
		// gear, then camera 3.
		Assert.Contains("Switch to camera 3", Run("click DrivingGearLever", "wait 1"));

		// The reverse hints go on through their own steps, whatever the level's own hints are at.
		Play.Level(5);
		Assert.Contains("Start the plane engines!", Run("touch MissedRunway", "wait 1", "click DrivingGearLever", "wait 6"));
		Assert.Contains("Slowly increase the throttle", Run("click EngineToggle", "wait 0.5"));
	}

	[Fact]
	public void EachLevelSetsItsWeatherAndHeavyRainBringsThunderAndLightning()
	{
		Play.Level(3);
		WeatherManager w = WeatherManager.Instance;
		// Level 3 sets rain and splash rates, a light level of 0.6 applied to the unlit materials,
		// a near-night sky and no sun flare.
		Assert.True(w.RainWorld.enableEmission && w.RainSplashController.enableEmission);
		Assert.Equal(1000, w.RainWorld.emissionRate, 3);
		Assert.Equal(25, w.RainSplashController.emissionRate, 3);
		Assert.Equal(0.6f, UnlitManager.Instance.CurLightLevel, 3);
		Assert.Equal(0.6f, UnlitManager.Instance.Materials[0].color.r, 3);
		Assert.Equal("sky_almostnight", w.SkyBox.material.name);
		Assert.Equal(0, w.SunFlare.brightness);
		weatherConditions.Instance.setWeather();
		// setWeather gives the snow effect 600 particles.
		Assert.Equal(600, weatherConditions.Instance.SnowEffect.maxParticles);

		Play.Level(4, seed: 4);	// a strike soon after the level loads
		w = WeatherManager.Instance;
		string o = "";
		// Waits up to 3000 steps of 0.02 s (60 s) for a lightning strike to start emitting.
		for (int i = 0; i < 3000 && !w.Lightning.enableEmission; i++) o += Run("wait 0.02");
		Assert.Contains("♪ clip_thunder", o);
		int peaks = 0;
		bool up = false;
		// A peak is counted on each rise to full light. The up flag keeps a peak held over several
		// frames from counting twice, and one strike flashes twice.
		for (int i = 0; i < 500 && w.Lightning.enableEmission; i++)
		{
			Run("wait 0.02");
			float l = UnlitManager.Instance.CurLightLevel;
			if (l >= 0.999f && !up) peaks++;
			up = l >= 0.999f;
		}
		Assert.Equal(2, peaks);
		Assert.Equal(0.6f, UnlitManager.Instance.CurLightLevel, 3);	// 0.8 x 0.5 + 0.2, as before the strike

		Play.Level(20, seed: 20);	// the heaviest rain: strikes come often, one flashes at a time
		// After 40 s of the heaviest rain, the loop waits out any strike in progress before
		// reading the resting light level.
		Run("wait 40");
		for (int i = 0; i < 500 && WeatherManager.Instance.Lightning.enableEmission; i++) Run("wait 0.02");
		Assert.Equal(0.36f, UnlitManager.Instance.CurLightLevel, 3);	// 0.8 x 0.2 + 0.2
	}

	[Fact]
	public void LeavingTheGameAreaCountsDownAndFailsTheLevel()
	{
		Play.Level();
		// The countdown starts at 10 and reads 7 by 2.6 s.
		Assert.Contains("Leaving game area! Turn back (10)", Run("touch OOBTrigger", "wait 0.1"));
		Assert.Contains("Leaving game area! Turn back (7)", Run("wait 2.5"));
		Run("leave OOBTrigger", "wait 0.5");
		// Leaving the trigger and entering again restarts the count at 10.
		Assert.Contains("Leaving game area! Turn back (10)", Run("touch OOBTrigger", "wait 0.1"));
		// Ten and a half seconds after re-entering, the level fails with the boundary reason.
		string end = Run("wait 10.5");
		Assert.Contains("Level failed!", end);
		Assert.Contains("You left the map boundaries!", end);
	}

	[Fact]
	public void TheMessageBoardKeepsPrioritiesHidesPausesAndAnimates()
	{
		Play.Level();
		BatteryIndicator b = BatteryIndicator.Instance;
		// The top line shows alongside the bottom one. Of the two bottom messages, the one with
		// priority 10 shows over the one with priority 3.
		b.DisplayMsg("up top", true);
		b.DisplayMsg("high", false, false, 0, 10);
		b.DisplayMsg("low", false, false, 0, 3);
		string o = Run("wait 0.5");
		Assert.Contains("TopMessage: \"up top\"", o);
		Assert.Equal("high", b.botLabel.text);
		// Stopping priority 3 leaves the shown message alone. Stopping 10 removes it.
		b.StopBot(3);
		Assert.DoesNotContain("BottomMessage", Run("wait 0.5"));
		b.StopBot(10);
		Assert.Contains("- BottomMessage: \"high\"", Run("wait 0.5"));
		// A one-second message is gone within the next 1.5 s.
		b.DisplayMsg("for a second", false, false, 1, 15);
		Assert.Contains("- BottomMessage: \"for a second\"", Run("wait 0.5", "wait 1"));

		// A looping animation shows one step at a time.
		b.MultiStepAnim(5, true, true);
		o = Run("wait 0.3", "wait 0.5", "wait 0.5");
		Assert.Contains("+ Anim5Step1", o);
		Assert.Contains("+ Anim5Step2", o);
		Assert.Equal(1, Arrows(5));	// one step at a time, looping
		// A non-looping animation is gone after its last step and stays gone.
		b.MultiStepAnim(6, true, false);
		Run("wait 1.3");
		Assert.Equal(0, Arrows(6));	// stopped after its last step
		Run("wait 0.6");
		Assert.Equal(0, Arrows(6));

		b.DisplayMsg("on top", true);
		b.DisplayMsg("below", false, false, 0, 15);
		// StopAll fades both labels to zero alpha.
		b.StopAll();
		Run("wait 0.5");
		Assert.Equal(0, b.topLabel.alpha);
		Assert.Equal(0, b.botLabel.alpha);

		try
		{
			// Holding the top line slows time by about 0.1 a second.
			b.DisplayMsg("hold on", true, true);
			Run("wait 1");
			Assert.Equal(0.9f, Time.timeScale, 2);	// 0.1 a second, one fade at a time
			Run("wait 8.5");
			// After 9.5 s the scale rests at 0.1 rather than falling lower.
			Assert.Equal(0.1f, Time.timeScale, 3);
			b.StopTop();
			// Stopping the top line brings the time scale back to 1 within 3.5 s.
			Run("wait 3.5");
			Assert.Equal(1, Time.timeScale);
		}
		finally { Time.fixedDeltaTime = 0.02f; }	// the fades set it; a new start of the app would not keep it
	}
}
