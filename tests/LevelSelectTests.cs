// Issue 6's jobs: the level select, the brief, loading a level, control selection and the banners,
// played through the host's commands.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test opens with Play.Start, which wipes the saved prefs, and then plays through Play.Run;
/// in the printed screen a line starting "+ " names an object that came into view and "- " one that
/// was hidden.
/// </summary>
public class LevelSelectTests
{
	/// <summary>
	/// The logbook scrolls by moving this container up and down, so its local y is the scroll
	/// position the drag and scroll tests compare.
	/// </summary>
	static float LogbookY() { return Menu_LevelSelect_NGUI.Instance.LogBookContainer.transform.localPosition.y; }

	[Fact]
	public void LevelSelectShowsProgressUpToLevelTwentyAndScrollsToIt()
	{
		Play.Start();
		// A fresh save locks level 2. Going back to the menu before setting prefs makes the next
		// PlayButton click rebuild the list from the new values.
		Assert.Contains("Lock2: sprite lock", Play.Run("click PlayButton"));
		Play.Run("click BackToMenuButton");
		PlayerPrefs.SetInt("HighestUnlockedLevel", 25);	// read as 20
		// Ratings are set for levels 1 and 2 but attempts only for level 1, so level 20's attempts
		// label shows the unset count of 0.
		PlayerPrefs.SetInt("PilotRating_1", 85);
		PlayerPrefs.SetInt("PilotAttempts_1", 3);
		PlayerPrefs.SetInt("PilotRating_2", 40);
		string shown = Play.Run("click PlayButton");
		Assert.Contains("RegNum1: \"[b][594739]I6-N8322[-][/b]\"", shown);
		Assert.Contains("Ranking1: \"[b][5FFF00]85%[-][/b]\"", shown);
		Assert.Contains("Ranking2: \"[b][FF5500]40%[-][/b]\"", shown);
		Assert.Contains("PassMark2: sprite passmark", shown);
		Assert.Contains("Attempts1: \"[b][594739]3[-][/b]\"", shown);
		Assert.Contains("Attempts20: \"[b][594739]0[-][/b]\"", shown);
		Assert.DoesNotContain("sprite lock", shown);
		// The current-level marker lands on level 20, the highest level that can be reached, not
		// on 25.
		Assert.Contains("+ CurLevel20: sprite curlevel", shown);
		Assert.DoesNotContain("RegNum3", shown);
		// Worked: (20 × 0.235 − 0.65) × 320 = 4.05 × 320 = 1296, so the logbook has scrolled to
		// level 20 to within half a unit.
		Assert.Equal((20 * .235f - .65f) * 320, LogbookY(), 0.5f);	// the UI root is 640 high
	}

	[Fact]
	public void ClickingAnUnlockedLevelHighlightsItAndASecondClickOpensItsBrief()
	{
		Play.Start();
		// Levels 1 to 3 can be picked; level 5 stays locked, so clicking it moves no highlight.
		PlayerPrefs.SetInt("HighestUnlockedLevel", 3);
		Play.Run("click PlayButton");
		Assert.DoesNotContain("CurLevel", Play.Run("click Level5"));	// locked
		string picked = Play.Run("click Level2");
		Assert.Contains("+ CurLevel2", picked);
		// The highlight starts on the highest unlocked level (3), and one click moves it to level
		// 2.
		Assert.Contains("- CurLevel3", picked);
		Assert.DoesNotContain("CurLevel", Play.Run("key Escape", "wait 0.02", "click Level3", "click Level2"));	// back screen open
		// Escape again closes the back screen; level 2 is still selected, so one click on it opens
		// its brief.
		Assert.Contains("MissionTitle: \"Mission 2\"", Play.Run("key Escape", "wait 0.02", "click Level2"));
		// Back from the brief, then a one-second wait for it to leave, and PlaySelectedButton
		// reopens the brief of the still-selected level 2.
		Assert.Contains("MissionTitle: \"Mission 2\"", Play.Run("click BriefBackButton", "wait 1", "click PlaySelectedButton"));
	}

	[Fact]
	public void DraggingTheLogbookCoastsAndSnapsBackPastABound()
	{
		Play.Start();
		Play.Run("click PlayButton");
		Assert.Equal(0, LogbookY());
		// The logbook moves by more than the raw 10 of the drag.
		Play.Run("drag Logbook 0 10");
		float dragged = LogbookY();
		Assert.True(dragged > 10, "a drag of 10 moves it " + dragged);
		// After release it keeps moving for a while on its own.
		Play.Run("dragend Logbook", "wait 1");
		float coasted = LogbookY();
		Assert.True(coasted > dragged + 10, "it coasts on to " + coasted);
		Play.Run("wait 1", "drag Logbook 0 4", "dragend Logbook");
		float stopped = LogbookY();
		Play.Run("wait 1");
		Assert.Equal(stopped, LogbookY());	// a release under 5 stops at once
		Assert.True(stopped > coasted);
		// Dragged below 0 it follows the finger past the bound; the next drag brings it back to
		// exactly 0.
		Play.Run("drag Logbook 0 -300");
		Assert.True(LogbookY() < 0);
		Play.Run("drag Logbook 0 -10");
		Assert.Equal(0, LogbookY());
	}

	[Fact]
	public void TheBriefTypesItsDescriptionPausesBehindTheBackScreenAndTweensOutOnBack()
	{
		Play.Start();
		string brief = Play.Run("click PlayButton", "click Level1", "wait 0.2");
		Assert.Contains("Brief: \"[b][2C7694]Brief for level 1[-][/b]\"", brief);
		Assert.Contains("BriefWeather: \"[b][555555]Clear[-][/b]\"", brief);
		Assert.Contains("FuelMinutes: \"[b][20840A]10[-][/b]\"", brief);
		Assert.Contains("MissionTitle: \"Mission 1\"", brief);
		// After 0.2 s only five characters have been typed, and each one played the typewriter
		// clip once; splitting the output on the clip name counts them.
		Assert.Contains("MissionDescription: \"Fly t\"", brief);
		Assert.Equal(5, brief.Split("♪ clip_typewriter").Length - 1);
		Play.Run("key Escape");
		// With the back screen open, typing stops: no clip plays in half a second.
		Assert.DoesNotContain("♪", Play.Run("wait 0.5"));
		Assert.Contains("MissionDescription: \"Fly to Airport 1.\"", Play.Run("key Escape", "wait 1"));
		// Back shows the level select at once, but the brief is hidden only when its tween out
		// ends, within 0.6 s.
		string back = Play.Run("click BriefBackButton");
		Assert.Contains("+ LevelSelectTitle", back);
		Assert.DoesNotContain("- MissionTitle", back);
		Assert.Contains("- MissionTitle", Play.Run("wait 0.6"));
	}

	[Fact]
	public void FlyingFromTheBriefWaitsForTheAdLoadsTheLevelAndCountsAnAttempt()
	{
		Play.Start();
		string loading = Play.Run("click PlayButton", "click Level1", "click BriefFlyButton");
		Assert.Contains("LevelName: \"[000000]- Flight Ref:[-] [FF0000]Level01[-]\"", loading);
		Assert.Contains("LevelDestination: \"[000000]- Destination:[-] [FF0000]Airport 1[-]\"", loading);
		// 2.5 s after Fly the level has not loaded yet.
		Assert.DoesNotContain("Level 1", Play.Run("wait 2.5"));
		string loaded = Play.Run("wait 1.5");
		// At 4 s in all, the wait for the interstitial has timed out at 3 s and the level loads
		// without it.
		Assert.Contains("Level interstitial was not initially loaded and we could not load one within 3 seconds!", loaded);
		Assert.Contains("GoogleAnalytics screen: Level 1", loaded);
		Assert.Contains("- LoadingTitle", loaded);
		Assert.Contains("+ PauseButton", loaded);
		Assert.True(Menu_LevelSelect_NGUI.Instance.playing);
		Assert.True(CockpitManager.Instance.Cockpit.activeInHierarchy);
		// Loading the level counts one attempt for level 1.
		Assert.Equal(1, PlayerPrefs.GetInt("PilotAttempts_1"));
		Assert.Contains("We're flying to the nearby island", Play.Run("wait 2"));
	}

	[Fact]
	public void AFirstFlightAsksForControlsAndTheChoiceIsKept()
	{
		Play.Start();
		Assert.Contains("SelectionLabel: \"Select your controls!\"", Play.Run("click PlayButton", "click Level1", "click BriefFlyButton", "wait 4"));
		string tilt = Play.Run("click SelectTiltButton");
		// The tracked event names the previous choice, "n/a" on a first pick and "Tilt" on a
		// reselect.
		Assert.Contains("Select controls / Level 1 (n/a) / Tilt", tilt);
		Assert.Contains("ConfirmationLabel: \"[b]Selected [00FF00]Tilt[-] controls!", tilt);
		Assert.Contains("ConfirmationSprite: sprite TiltExample", tilt);
		Assert.Contains("- SelectTiltButton", tilt);
		Assert.Contains("SelectionLabel: \"Reselect your controls!\"", Play.Run("click ReselectButton"));
		string joystick = Play.Run("click SelectJoystickButton");
		Assert.Contains("Reselect controls / Level 1 (Tilt) / Joystick", joystick);
		Assert.Contains("ConfirmationSprite: sprite JoystickExample", joystick);
		string done = Play.Run("click ControlsDoneButton");
		Assert.Contains("- ConfirmationLabel", done);
		Assert.Contains("- ControlBackground", done);
		Assert.Contains("+ JoystickThumb", done);
		// Restarting with kept prefs shows that the joystick choice was saved: the prompt is
		// skipped and the thumb shows.
		Play.Start(keepPrefs: true);
		Assert.True(Persistent.self.analogue);
		string again = Play.Run("click PlayButton", "click Level1", "click BriefFlyButton", "wait 4");
		Assert.DoesNotContain("Select your controls!", again);
		Assert.Contains("+ JoystickThumb", again);
	}

	[Fact]
	public void TheAdBannerShowsOnTheLevelSelectAndBriefAndSitsAboveItsSpace()
	{
		Play.Start();
		string select = Play.Run("click PlayButton");
		Assert.Contains("AdMob: load banner SmartBanner at Bottom, shown at once", select);
		Assert.Contains("AdMob: show banner", select);
		// With the device density available, the banner space is anchored 50 above the bottom.
		Assert.Equal(-50, Play.Named("BannerSpace").GetComponent<UIWidget>().bottomAnchor.absolute);
		Assert.Contains("AdMob: show banner", Play.Run("click Level1"));
		Assert.Contains("AdMob: hide banner", Play.Run("click BriefFlyButton"));
		try
		{
			// A density of 0 fails the DPI check and the anchor falls back to 110. The finally
			// block puts the shared static back, so later tests do not see the change.
			JarLoader.Density = 0;
			Play.Start();
			Assert.Contains("DPI checks failed! Falling back to default!", Play.Run("click PlayButton"));
			Assert.Equal(-110, Play.Named("BannerSpace").GetComponent<UIWidget>().bottomAnchor.absolute);
		}
		finally { JarLoader.Density = float.NaN; }
	}

	[Fact]
	public void ACrossPromotionBannerShowsItsSetMovesOnAfterAResetAndOpensItsLink()
	{
		Play.Start();
		UITexture main = Play.Named("MainBanner").GetComponent<UITexture>();
		Assert.Equal("banner1", main.mainTexture.name);
		// A click opens the game's store link and also sends a hit, which fails with no network.
		string click = Play.Run("click MainBanner");
		Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/details?id=com.example.othergame1", click);
		Assert.Contains("IAS request failed", click);	// the hit went out, to no network
		Play.Run("click PlayButton", "click BackToMenuButton", "wait 0.1");
		// Going to the level select and back moves the main banner on to the next one in its set.
		Assert.Equal("banner2", main.mainTexture.name);
		Assert.Contains("othergame1", Play.Run("key Escape", "wait 0.02", "click BackscreenBanner"));
		Assert.Equal("banner1", Play.Named("BackscreenBanner").GetComponent<UITexture>().mainTexture.name);
		string id = PlayerPrefs.GetString("DeviceID");
		Play.Start(keepPrefs: true);
		// The device id survives a restart that keeps prefs.
		Assert.Equal(id, PlayerPrefs.GetString("DeviceID"));
	}
}
