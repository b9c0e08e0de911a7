/*
 * Brings an older install's progress over into the current prefs. Each case writes an
 * Android-style shared-prefs XML into a throwaway package folder, points OLD_PACKAGE at it and
 * starts the game. A file with entries brings up the transfer button; clicking it imports the
 * progress keys once and sets HasParsedRawPrefs. A missing file, an empty file and a doubled key
 * are each reported at start-up.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTransferTests
{
	// Runs a job with the older version's save (none if xml is null) under a package of its own, removed after.
	static void WithOldSave(string xml, Action job)
	{
		// A fresh GUID gives each run its own package folder. The finally block restores the
		// previous OLD_PACKAGE and deletes the folder even when an assert fails.
		string pkg = "com.test.savetransfer" + Guid.NewGuid().ToString("N"), dir = "/data/data/" + pkg;
		string was = Environment.GetEnvironmentVariable("OLD_PACKAGE");
		try
		{
			if (xml != null)
			{
				Directory.CreateDirectory(dir + "/shared_prefs");
				File.WriteAllText(dir + "/shared_prefs/" + pkg + ".v2.playerprefs.xml", xml);
			}
			Environment.SetEnvironmentVariable("OLD_PACKAGE", pkg);
			job();
		}
		finally
		{
			Environment.SetEnvironmentVariable("OLD_PACKAGE", was);
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void TransferBringsTheOldProgressOverOnce()
	{
		// The XML mixes types: an encoded string (a%20b is read as "a b"), ints, a float and
		// TotalLaunches, which is not progress and so stays at this start's count of 1.
		WithOldSave("<?xml version='1.0' encoding='utf-8' standalone='yes' ?>\n<map>\n"
			+ "    <string name=\"PilotRating_9\">a%20b</string>\n"
			+ "    <int name=\"HighestUnlockedLevel\" value=\"7\" />\n"
			+ "    <int name=\"PilotRating_1\" value=\"85\" />\n"
			+ "    <int name=\"PilotAttempts_2\" value=\"5\" />\n"
			+ "    <float name=\"PilotRating_3\" value=\"1.5\" />\n"
			+ "    <int name=\"TotalLaunches\" value=\"40\" />\n</map>\n", () =>
		{
			Assert.Contains("+ TransferSaveButton", Play.Start());
			Assert.Contains("- TransferSaveButton", Play.Run("click TransferSaveButton", "wait 1"));
			Assert.Equal("a b", PlayerPrefs.GetString("PilotRating_9"));
			Assert.Equal(1.5f, PlayerPrefs.GetFloat("PilotRating_3"));
			Assert.Equal(1, PlayerPrefs.GetInt("TotalLaunches"));	// not progress: filtered out
			Assert.Equal(1, PlayerPrefs.GetInt("HasParsedRawPrefs"));
			Assert.False(Persistent.self.HasUpdateData);
			string levels = Play.Run("click PlayButton");
			Assert.Contains("Ranking1: \"[b][5FFF00]85%", levels);
			Assert.Contains("Attempts2: \"[b][594739]5[", levels);
			Assert.Contains("CurLevel7:", levels);
			Assert.Contains("Lock8:", levels);
			Assert.DoesNotContain("Lock7:", levels);
			// After one transfer, a restart that keeps prefs offers no transfer again.
			Assert.DoesNotContain("TransferSaveButton", Play.Start(keepPrefs: true));
			Assert.Equal(1, Persistent.self.TotalPassStoreSaveMessagesShown);
		});
	}

	[Fact]
	public void MissingEmptyOrDoubledOldSaveIsReported()
	{
		WithOldSave(null, () => Assert.Contains("Save Transfer / Old PlayerPrefs load error / ", Play.Start()));
		WithOldSave("", () =>
		{
			string start = Play.Start();
			Assert.Contains("Save Transfer / Old PlayerPrefs was empty", start);
			Assert.DoesNotContain("TransferSaveButton", start);
			Assert.False(PlayerPrefs.HasKey("HasParsedRawPrefs"));
		});
		// When a key appears twice, its name is reported and the first value, 4, is the one
		// imported.
		WithOldSave("<map><int name=\"HighestUnlockedLevel\" value=\"4\" /><int name=\"HighestUnlockedLevel\" value=\"9\" /></map>", () =>
		{
			Assert.Contains(" - HighestUnlockedLevel", Play.Start());
			Play.Run("click TransferSaveButton", "wait 1");
			Assert.Equal(4, PlayerPrefs.GetInt("HighestUnlockedLevel"));
		});
	}
}
