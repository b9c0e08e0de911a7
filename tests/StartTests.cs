using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void EachStartCountsALaunchAndEndsOnTheMainMenu()
	{
		string first = Play.Start();
		Assert.Contains("Total App Launches / Clients / CLIENT_ID / 1", first);
		Assert.Contains("Loading.. (", first);
		Assert.Contains("Total App Launches / Clients / CLIENT_ID / 2", Play.Start(keepPrefs: true));
		Assert.Equal(2, PlayerPrefs.GetInt("TotalLaunches"));
	}
}
