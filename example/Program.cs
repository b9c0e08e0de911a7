// The start: runs the game in Unity's place and plays the commands typed (or piped) in.
// Settings: PLAYERPREFS (the file progress is kept in), OLD_PACKAGE (the older version's package
// name, whose saved PlayerPrefs the transfer button reads).
using System;
using UnityEngine;

static class Program
{
	static void Main()
	{
		PlayerPrefs.path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "example.playerprefs";
		Host.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try { Host.Run(line); }
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine(e.Message); }
		}
	}
}
