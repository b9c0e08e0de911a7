// Start-up, main menu, options, links, back key, help, popup and the yes/no dialog (issue 5),
// played through the host's scene and commands as a player types them.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Fly is the shared path from the main menu into level 1. It waits 5 s, past the 4 s in which the
/// level-select tests see loading finish.
/// </summary>
public class MenuTests
{

	static string Fly() { return Play.Run("click PlayButton", "click Level1", "click BriefFlyButton", "wait 5"); }

	[Fact]
	public void EachStartCountsALaunchAndEndsOnTheMainMenu()
	{
		string first = Play.Start();
		// Each start adds one to the launch count: 1 on a fresh save, then 2 after a restart that
		// keeps prefs.
		Assert.Contains("Total App Launches / Clients / CLIENT_ID / 1", first);
		Assert.Contains("Loading.. (", first);
		Assert.Contains("PlayButton: \"Play\"", first);
		Assert.True(Play.Named("MainMenu").activeInHierarchy);
		Assert.Contains("Total App Launches / Clients / CLIENT_ID / 2", Play.Start(keepPrefs: true));
		Assert.Equal(2, PlayerPrefs.GetInt("TotalLaunches"));
	}

	[Fact]
	public void PlayShowsTheLevelSelectAndToastsARateReminder()
	{
		Play.Start();
		string s = Play.Run("click PlayButton");
		// The rate reminder is built through the Android bridge, so it shows up as the printed
		// Java calls.
		Assert.Contains("new java.lang.String(\"Don't forget to rate this game if you enjoy it!\")", s);
		Assert.Contains("android.widget.Toast.makeText().show()", s);
		Assert.False(Play.Named("MainMenu").activeSelf);
		Assert.True(Play.Named("LevelSelect").activeInHierarchy);
	}

	[Fact]
	public void OptionsTweenInAndHideOnlyWhenTheirTweenOutEnds()
	{
		Play.Start();
		Assert.Contains("AdMob: hide banner (True)", Play.Run("click OptionsButton", "wait 0.5"));
		Assert.Equal(Vector3.one, Play.Named("Options").transform.localScale);
		// Closing shows the banner at once, but Options stays active until its tween out ends 0.5
		// s later.
		Assert.Contains("AdMob: show banner", Play.Run("click CloseOptionsButton"));
		Assert.True(Play.Named("Options").activeSelf);
		Play.Run("wait 0.5");
		Assert.False(Play.Named("Options").activeSelf);
	}

	[Fact]
	public void SoundOffMutesEverySourceAndIsKeptForTheNextStart()
	{
		Play.Start();
		Fly();
		// Inside a level the options are reached through the pause screen, which Escape opens.
		Assert.Contains("[CD191F]Disabled![-]", Play.Run("key Escape", "click PauseOptionsButton", "slide SoundSlider 0"));
		AudioSource[] sources = Play.Named("SoundHandler").GetComponents<AudioSource>();
		Assert.NotEmpty(sources);
		// Every AudioSource on SoundHandler, the plane's engine and wind sources and the UI volume
		// are all muted.
		Assert.All(sources, a => Assert.True(a.mute));
		Assert.True(Motorcycle_Controller.Instance.engineSource.mute && Motorcycle_Controller.Instance.windSource.mute);
		Assert.Equal(0f, NGUITools.soundVolume);

		// The muted state is read back on the next start, and sliding to 1 turns sound on again.
		Play.Start(keepPrefs: true);
		Assert.Equal(0f, NGUITools.soundVolume);
		Assert.Contains("SoundState: \"[CD191F]Disabled![-]\"", Play.Run("click OptionsButton"));
		Assert.Contains("[20A41B]Enabled![-]", Play.Run("slide SoundSlider 1"));
		Assert.Equal(1f, NGUITools.soundVolume);
	}

	[Fact]
	public void QualityIsStoredWhenItsMessageEndsAndSetsThePlanesFarClip()
	{
		Play.Start();
		Play.Run("click OptionsButton", "wait 0.5");
		// Each tuple holds the slider value, the tracked quality name, the shown label and the
		// stored pref. At 1 the tracked name is MAX but the stored one is HIGH.
		foreach (var q in new[] { ("0.5", "MID", "Medium", "MID"), ("1", "MAX", "High", "HIGH"), ("0", "LOW", "Low", "LOW") })
		{
			string s = Play.Run("slide QualitySlider " + q.Item1);
			Assert.Contains("Quality Switch / " + q.Item2, s);
			Assert.Contains("QualityState: \"[", s);
			Assert.Contains("]" + q.Item3 + "[-]\"", s);
			Assert.Contains("Changing quality! Please wait..", s);
			// While the "please wait" message shows, the pref still holds the previous value. It
			// is stored within a second, when the message hides.
			Assert.NotEqual(q.Item4, PlayerPrefs.GetString("QualityState"));
			Assert.Contains("- QualityMessage", Play.Run("wait 1"));
			Assert.Equal(q.Item4, PlayerPrefs.GetString("QualityState"));
		}
		Assert.Contains("Drag the slider to change the quality!", Play.Run("click DontClickMe", "wait 2"));
		Assert.Contains("- QualityMessage", Play.Run("wait 1"));
		Play.Run("click CloseOptionsButton");
		Fly();
		Assert.Equal(10000f, Motorcycle_Controller.Instance.PlaneCamera.farClipPlane);
	}

	[Fact]
	public void LinksOpenTheirStorePages()
	{
		Play.Start();
		string more = Play.Run("click MoreGamesButton");
		Assert.Contains("MoreGames clicks", more);
		Assert.Contains("Application.OpenURL: " + StaticBits.moreGamesURL, more);
		Assert.Contains("Application.OpenURL: market://details?id=", Play.Run("click NewGameButton"));
		// RateMe is called directly, not through Play.Run, so the console is captured by hand and
		// restored in finally.
		TextWriter was = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { StaticBits.RateMe(); } finally { Console.SetOut(was); }
		Assert.Contains("Application.OpenURL: " + StaticBits.getRateURL(), w.ToString());
	}

	[Fact]
	public void BackKeyOpensTheBackScreenWhichBlocksButtonsAndClosesEachWay()
	{
		Play.Start();
		string open = Play.Run("key Escape");
		Assert.Contains("Backscreen / Opened backscreen / Main Menu", open);
		Assert.Contains("AdMob: hide banner (True)", open);
		Play.Run("click PlayButton");
		// While the back screen is open, PlayButton does nothing and the main menu stays up.
		Assert.True(Play.Named("MainMenu").activeSelf);
		Assert.Contains("Return to game (Hardware btn)", Play.Run("key Escape"));
		Assert.False(Play.Named("Backscreen").activeSelf);

		Play.Run("click PlayButton");
		Assert.Contains("Opened backscreen / Level Selection", Play.Run("key Escape"));
		Assert.Contains("Backscreen / Return to game /", Play.Run("click BackscreenNo"));
		Assert.False(Play.Named("Backscreen").activeSelf);
		Play.Run("key Escape");
		// From the back screen, Rate opens this app's own store page, and Yes quits.
		Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/details?id=" + GoogleAnalytics.Instance.BundleID, Play.Run("click BackscreenRate"));
		Assert.Contains("Application.Quit", Play.Run("click BackscreenYes"));
	}

	[Fact]
	public void BackKeyInALevelTogglesThePauseScreen()
	{
		Play.Start();
		Fly();
		// In a level, Escape pauses the game instead of opening the back screen. The second Escape
		// needs a second's wait for the pause screen to tween out before it is hidden and play
		// resumes.
		Assert.DoesNotContain("Backscreen", Play.Run("key Escape"));
		Assert.True(Play.Named("PauseScreenContainer").activeSelf && Persistent.self.paused);
		Play.Run("key Escape", "wait 1");
		Assert.False(Play.Named("PauseScreenContainer").activeSelf || Persistent.self.paused);
	}

	[Fact]
	public void HelpButtonsShowThenHideTheHelpScreen()
	{
		Play.Start();
		Assert.Contains("+ HelpText", Play.Run("click HelpButton"));
		Assert.Contains("- HelpText", Play.Run("click HelpCloseButton"));
		Fly();
		Assert.Contains("+ HelpText", Play.Run("click Help"));
		Assert.Contains("- HelpText", Play.Run("click Help"));
	}

	[Fact]
	public void SkipClosesTheMessagePopup()
	{
		Play.Start();
		Assert.Contains("- PopupText", Play.Run("click SkipMessageButton"));
		Assert.False(Play.Named("MessagePopup").activeSelf);
	}

	[Fact]
	public void DialogTellsItsSubscribersTheIdAndAnswerThenClears()
	{
		Play.Start();
		var answers = new System.Collections.Generic.List<(int, bool)>();
		// The subscriber is told the id given to ShowDialog and whether Yes was picked. After the
		// No answer the group is hidden and the message text is cleared.
		AskDialog.Instance.DialogOptionSelected += (id, yes) => answers.Add((id, yes));
		AskDialog.Instance.ShowDialog("Really?", 7);
		Assert.Contains("DialogMessage: \"Really?\"", Play.Run("screen"));
		Play.Run("click DialogYes");
		AskDialog.Instance.ShowDialog("Sure?", 8);
		Play.Run("click DialogNo");
		Assert.Equal(new[] { (7, true), (8, false) }, answers);
		Assert.False(Play.Named("DialogGroup").activeSelf);
		Assert.Equal("", AskDialog.Instance.DialogMessage.text);
	}
}
