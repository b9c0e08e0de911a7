// The end of a flight (issue 9): crash and fail, landing and pass, the pilot report, pause, the
// in-game buttons and sound, played through the host's commands.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads a level with Play.Level, drives it with Play.Run command strings, and checks two
/// things: the text the host prints back, and the state left on the game's singletons.
/// </summary>
public class EndOfFlightTests
{


	// From about 86 FT: throttle to 0.6 and a 1 s push give a gentle descent to the ground.
	static string Descend() { return Play.Run("drag Throttle 0 -28", "axis Vertical 1", "wait 1", "axis Vertical 0", "wait 14"); }

	/// <summary>
	/// This is the text of the pilot report label. The checks use StartsWith or Contains on it
	/// because the report goes on past the reason that opens it.
	/// </summary>
	static string Review() { return FlightReview.Instance.ReviewLabel.text; }
	static Motorcycle_Controller Plane { get { return Motorcycle_Controller.Instance; } }

	[Fact]
	public void GroundAtSpeedCrashesAndFails()
	{
		// Parked at the start with the engines off, touching the ground, the finish or a hoop
		// neither crashes the plane nor fails the level.
		Play.Level();
		string o = Play.Run("touch Ground", "touch IgnorePlane", "touch Finish", "touch HoopTrigger");
		Assert.DoesNotContain("Level Failed", o);
		Assert.False(Plane.crashed);

		// With the engines on and the door locked, a 3 s roll at full throttle reaches the ground
		// at speed. The printed output then carries the crash sound and an analytics screen named
		// with the level number, 1.
		o = Play.Run("click EngineToggle", "click door", "drag Throttle 0 100", "wait 3", "touch Ground");
		Assert.Contains("♪ clip_crash_2", o);
		Assert.Contains("GoogleAnalytics screen: Level Failed: 1", o);
		Assert.True(Plane.crashed);
		Assert.True(Play.Named("FailScreen").activeSelf);
		Assert.StartsWith("You crashed! Be cautious of objects and terrain!", Review());
		// The crash came on the roll, before the plane left the ground, so the report adds that
		// the flight never took off.
		Assert.Contains("You didn't take off!", Review());
	}

	[Fact]
	public void WaterCrashIsReportedWithItsSound()
	{
		Play.Level();
		string o = Play.Run("touch Water");
		// A water crash posts its own analytics event, naming the level and the control mode. It
		// plays the water sound in place of clip_crash_2, but the level still fails.
		Assert.Contains("GoogleAnalytics event: Hit Water / Level 1 (Joystick)", o);
		Assert.Contains("♪ clip_crash_water", o);
		Assert.DoesNotContain("clip_crash_2", o);
		Assert.Contains("Level Failed: 1", o);
	}

	[Fact]
	public void FailScreenTellsOutOfFuelAndOutOfBounds()
	{
		Play.Level();
		// At 0.005 a second at full throttle, 0.002 lasts about 0.4 s, so the tank runs dry inside
		// the 1 s wait.
		CockpitManager.Instance.FuelLevel = 0.002f;	// a tank all but burnt (a full one lasts minutes)
		Assert.Contains("You're out of fuel!", Play.Run("click EngineToggle", "click door", "drag Throttle 0 100", "wait 1"));
		Play.Run("touch Building");
		Assert.StartsWith("[FF0000]You ran out of fuel and crashed![-]", Review());

		Play.Level();
		// The out-of-bounds countdown has not failed the level 9.8 s after the trigger, but has by
		// 10.2 s. The failure therefore lands at about 10 s.
		Assert.DoesNotContain("Level Failed", Play.Run("touch OOBTrigger", "wait 9.8"));
		Assert.Contains("Level Failed: 1", Play.Run("wait 0.4"));
		Assert.StartsWith("You left the map boundaries!", Review());
	}

	[Fact]
	public void TouchdownTooHardForRaisedGearFailsWithItsReason()
	{
		Play.Level();
		Play.TakeOff();
		// Raising the gear before the same gentle descent turns a safe touchdown into one too hard
		// for the belly.
		Play.Run("click LandingGearLever");
		string o = Descend();	// the touchdown that the pass below makes with the gear down
		Assert.Contains("Landed too hard", o);
		Assert.Contains("Level Failed: 1", o);
		Assert.StartsWith("[FF0000]You hit the ground too hard trying to land![-] If you had lowered your landing gear", Review());
	}

	[Fact]
	public void LandedWithEnginesOffPassesTheLevel()
	{
		Play.Level(2);
		// On level 2, reaching the landing trigger with the engines running only prompts the
		// pilot. The level passes once the engines are stopped.
		string o = Play.Run("click EngineToggle", "click door", "touch LandingTrigger", "wait 3.5");
		Assert.Contains("Stop the engines to end the level!", o);
		Assert.DoesNotContain("Level Passed", o);

		o = Play.Run("click EngineToggle");
		Assert.Contains("GoogleAnalytics screen: Level Passed: 2", o);
		Assert.True(BodyTrigger.finish);	// the plane is no longer flown
		// Passing level 2 unlocks level 3, one past the level just flown.
		Assert.Equal(3, PlayerPrefs.GetInt("HighestUnlockedLevel"));
		Assert.True(Play.Named("WinScreen").activeSelf);
		Assert.Contains("Brief for level 3", Play.Run("click NextButton"));
		Assert.False(Play.Named("WinScreen").activeSelf);
	}

	[Fact]
	public void PilotReportRatesTheFlightAndTheLevelSelectShowsIt()
	{
		Play.Level();
		Play.TakeOff();
		Descend();
		// With the throttle closed, touching the landing trigger and stopping the engines ends the
		// level. The 4 s wait gives the report time to fill.
		string o = Play.Run("drag Throttle 0 -100", "touch LandingTrigger", "click EngineToggle", "wait 4");
		Assert.Contains("Level Passed: 1", o);
		// Stripping the black colour tag and its closing tag leaves each report line as plain
		// text.
		string[] lines = Review().Split('\n').Select(l => l.Replace("[000000]", "").Replace("[-]", "")).ToArray();
		// The five lines are three rating lines, each drawn from its own set of phrasings, then
		// the pilot-interaction line and the landing line.
		Assert.Equal(5, lines.Length);
		Assert.Contains(lines[0], new[] { "Very comfortable flight, excellent piloting!", "Calm gentle flight, very good piloting!", "Perfect flight!" });
		Assert.Contains(lines[1], new[] { "Great flight!", "Nice flight", "Good piloting." });
		Assert.Contains(lines[2], new[] { "Enjoyable flight!", "Took good care of keeping clear of terrain.", "Great piloting." });
		Assert.StartsWith("No pilot interaction!", lines[3]);
		Assert.Equal("The pilot did a great job of landing the plane smoothly!", lines[4]);
		Assert.Equal("93%", FlightReview.Instance.RatingLabel.text);
		// The 93% rating is also stored under a key ending in the level number.
		Assert.Equal(93, PlayerPrefs.GetInt("PilotRating_1"));
		// PlaneDamage of 1 means no damage, since ScrapeDamage reads damage as 1 minus this value.
		Assert.Equal(1f, ScoreJudgement.Instance.PlaneDamage);
		Assert.Equal(0f, ScoreJudgement.Instance.TurnWithoutSeatbelt);

		o = Play.Run("click WinMenuButton");
		// The level select shows the stored rating bold and green, and sets the pass-mark sprite.
		Assert.Contains("Ranking1: \"[b][2CFF00]93%[-][/b]\"", o);
		Assert.Contains("PassMark1: sprite passmark", o);
		Assert.DoesNotContain("ReviewText", Play.Run("screen"));
	}

	// The damage of a gear-up scrape on the runway, played at a frame time.
	static float ScrapeDamage(float frameTime)
	{
		// The plane rolls at full throttle for 2 s, then the gear is raised and it scrapes on its
		// belly for 2 s. The finally block puts the frame time back to 0.02 even if Run throws, so
		// later tests keep the default step.
		Play.Level();
		Player.frameTime = frameTime;
		try { Play.Run("click EngineToggle", "click door", "drag Throttle 0 100", "dragend Throttle", "wait 2", "click LandingGearLever", "wait 2"); }
		finally { Player.frameTime = 0.02f; }
		return 1 - ScoreJudgement.Instance.PlaneDamage;
	}

	[Fact]
	public void PilotStatsCountSecondsAndABankedTurnIsNotSteadyFlight()
	{
		// A ratio near 1 at 0.01 s and 0.02 s frames shows that damage builds per second, not per
		// frame. Counting per frame would double it at the shorter step.
		Assert.InRange(ScrapeDamage(0.01f) / ScrapeDamage(0.02f), 0.9f, 1.1f);
		Play.Level();
		Play.TakeOff();
		Play.Run("wait 8", "click seatbelts", "axis Horizontal 1", "wait 0.5");	// banked past 5 degrees, pitch within 2
		// Once banked past 5 degrees, another 1.5 s of turning must not add to the steady-flight
		// count.
		float steady = ScoreJudgement.Instance.NoTurnWithSeatbelt;
		Play.Run("wait 1.5", "axis Horizontal 0");
		Assert.Equal(steady, ScoreJudgement.Instance.NoTurnWithSeatbelt);
	}

	[Theory]
	[InlineData("click PauseButton", "click ResumeButton")]
	[InlineData("click Pause", "click Pause")]
	[InlineData("key Escape", "key Escape")]
	public void PauseStopsTheGameUntilItsTweensHaveGone(string pause, string resume)
	{
		// Each of the three ways in pauses and resumes through its own pair of commands.
		Play.Level();
		Play.Run("click EngineToggle", "click door", "drag Throttle 0 100", "wait 1");
		Assert.Contains("PauseTitle: \"Paused\"", Play.Run(pause));
		Vector3 at = Plane.body.transform.position;
		Play.Run("wait 1");
		Assert.True(Persistent.self.paused);
		Assert.Equal(0f, Time.timeScale);
		// With the time scale at 0, a second of waiting leaves the plane exactly where it was.
		Assert.Equal(at, Plane.body.transform.position);

		Play.Run(resume, "wait 0.1");
		Assert.True(Persistent.self.paused);	// the tweens are still going out
		// The "- " entry for PauseTitle shows the title going once its tweens end, about half a
		// second after the resume. Only then does the paused flag clear.
		Assert.Contains("- PauseTitle", Play.Run("wait 0.4"));
		Assert.False(Persistent.self.paused);
		Assert.False(Play.Named("PauseScreenContainer").activeSelf);
		Assert.NotEqual(at, Plane.body.transform.position);
	}

	[Fact]
	public void RestartAndExitClearTheFlight()
	{
		Play.Level();
		// The restart follows a crash at speed, so it has to undo a locked door and an open
		// throttle.
		Play.Run("click EngineToggle", "click door", "drag Throttle 0 100", "wait 3", "touch Ground");
		string o = Play.Run("click RestartButton");
		Assert.Contains("GoogleAnalytics event: Level Restarts / Level 1", o);
		Assert.Contains("Brief for level 1", o);
		Assert.False(Play.Named("FailScreen").activeSelf);
		Assert.False(Play.Named("door").GetComponent<SwitchHandler>().IsFlicked);	// unlocked, though the crash was at speed
		// The throttle lever is back at zero travel.
		Assert.Equal(0f, Lever_3DNGUI.Instance.PercentMovement.y);
		NoBoardMessageOnScreen();	// the switches clearMe sets off post theirs: the board hides with the cockpit

		// Flying from the brief and then exiting through the pause menu returns to the main menu
		// with the paused flag cleared.
		o = Play.Run("click BriefFlyButton", "wait 8", "click PauseButton", "click ExitButton", "wait 0.5");
		Assert.Contains("Back to mainmenu", o);
		Assert.Contains("MainTitle: \"Main Menu\"", o);
		Assert.False(Persistent.self.paused);
		NoBoardMessageOnScreen();
	}

	static void NoBoardMessageOnScreen()
	{
		string screen = Play.Run("screen");
		Assert.DoesNotContain("TopMessage", screen);
		Assert.DoesNotContain("BottomMessage", screen);
	}

	[Fact]
	public void PauseRestartWantsAnInterstitialEveryFifthTime()
	{
		Play.Level();
		for (int i = 1; i <= 5; i++)
		{
			// Each pass restarts from the pause menu. Only the fifth leaves the brief with an
			// interstitial pending, and flying from the brief returns to the level for the next
			// pass.
			Play.Run("click PauseButton", "click PauseRestartButton", "wait 0.5");
			Assert.Equal(i == 5, Menu_LevelSelect_NGUI.Instance.briefCacheShowInterstitial);
			Play.Run("click BriefFlyButton", "wait 2");
		}
	}

	[Fact]
	public void LastLevelShowsItsScreenAndGoesBackToTheMenu()
	{
		Play.Level(20);
		// On level 20, touching the landing trigger alone brings up the last-win screen and
		// unlocks 21.
		Assert.Contains("LastWinTitle: \"All levels complete!\"", Play.Run("touch LandingTrigger"));
		Assert.Equal(21, PlayerPrefs.GetInt("HighestUnlockedLevel"));
		string o = Play.Run("click IntroButton");
		Assert.Contains("MainTitle: \"Main Menu\"", o);
		Assert.Contains("- LastWinTitle", o);
	}

	[Fact]
	public void SoundFollowsTheCameraAndMutesWhenOff()
	{
		foreach (string f in new[] { "sources", "chatterSources" })	// statics: empty, as a new start of the app has them
			typeof(SoundHandler).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Play.Level();
		AudioSource[] all = SoundHandler.self.GetComponents<AudioSource>();
		// The sound object holds 31 sources, three of them chatter clips at volume 0.3.
		Assert.Equal(31, all.Length);
		Assert.Equal(3, all.Count(a => a.clip.name.StartsWith("chatter") && a.volume == 0.3f));
		// The sound object stands where the main camera is.
		Assert.Equal(Camera.main.transform.position, SoundHandler.self.transform.position);

		Play.Run("click seatbelts");
		AudioSource belt = all.First(a => a.clip == SoundHandler.self.clip_seatbelt);
		// The seatbelt click plays at its normal pitch.
		Assert.True(belt.isPlaying && belt.pitch == 1f);
		SoundHandler.playChatter();
		Assert.Contains(all, a => a.clip.name.StartsWith("chatter") && a.isPlaying);

		Play.Run("click EngineToggle", "click door", "drag Throttle 0 100", "wait 3", "touch Ground", "click FailMenuButton");
		Assert.False(all.First(a => a.clip == SoundHandler.self.clip_crash_2).isPlaying);	// stopped as the level was left
		Assert.DoesNotContain(all, a => a.clip.name.StartsWith("chatter") && a.isPlaying);

		// Moving the options slider to 0 mutes every source and stops any that were playing.
		Play.Run("click BackToMenuButton", "click OptionsButton", "slide SoundSlider 0");
		Assert.True(all.All(a => a.mute && !a.isPlaying));
		// A click is still reported while muted, marked as muted.
		Assert.Contains("♪ clip_buttonClick (muted)", Play.Run("click CloseOptionsButton", "click PlayButton", "click Level1", "click BriefFlyButton", "wait 8", "click EngineToggle"));
		Play.Run("click PauseButton", "click ExitButton", "click OptionsButton", "slide SoundSlider 1");
		// Moving the slider back to 1 unmutes every source.
		Assert.True(all.All(a => !a.mute));
	}
}
