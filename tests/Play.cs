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
		return Capture(Host.Start);
	}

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
