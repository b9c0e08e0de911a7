// Plays the game through the host, as a player types commands, and gives back what it printed.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>Starts the game afresh (a new player unless prefs are kept) and returns what it printed.</summary>
	public static string Start(bool keepPrefs = false)
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "flight-tests.playerprefs");
		if (!keepPrefs) PlayerPrefs.DeleteAll();	// the file and the values read from it before
		ControlHandler.isForward = true;	// statics and held input, as a new start of the app has them
		Player.SetAxis("Vertical", 0);
		Player.SetAxis("Horizontal", 0);
		return Capture(Host.Start);
	}

	/// <summary>A new player with levels up to this one unlocked, on its first frames with the controls
	/// chosen; returns what loading printed.</summary>
	public static string Level(int level = 1, string controls = "Joystick", int seed = 0)
	{
		Start();
		if (level > 1) PlayerPrefs.SetInt("HighestUnlockedLevel", level);
		if (seed != 0) UnityEngine.Random.seed = seed;
		return Run("click PlayButton", "click Level" + level, "click BriefFlyButton", "wait 6", "click Select" + controls + "Button", "click ControlsDoneButton");
	}

	/// <summary>Engines, door, full throttle, a run up the runway and a pull: about 86 FT up.</summary>
	public static string TakeOff(float pull = 2)
	{
		return Run("click EngineToggle", "click door", "drag Throttle 0 100", "dragend Throttle", "wait 6", "axis Vertical -1", "wait " + pull, "axis Vertical 0");
	}

	public static GameObject Named(string name) { return Host.AllObjects().Find(g => g.name == name); }

	/// <summary>Runs commands, one a line, and returns what the game printed.</summary>
	public static string Run(params string[] commands)
	{
		return Capture(() => { foreach (string c in commands) Host.Run(c); });
	}

	static string Capture(Action a)
	{
		TextWriter was = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { a(); }
		finally { Console.SetOut(was); }
		Assert.DoesNotContain("Error:", w.ToString());
		return w.ToString();
	}
}
