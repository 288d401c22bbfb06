/*
 * Checks start-up in the intro scene: stored data from another version is wiped, the run counter
 * goes up, and the main menu loads after about six seconds. Both tests store values before
 * Host.Boot, so start-up reads them.
 */
using UnityEngine;
using Xunit;

public class IntroTests
{
	[Fact]
	public void IntroWipesOldDataCountsTheRunAndLoadsTheMainMenuAfterSixSeconds()
	{
		using (Game game = new Game(boot: false))
		{
			// Any stored version other than the current one makes start-up wipe the stored data.
			PlayerPrefs.SetString(CONST.KEY_APP_VERSION, "1.4.2");
			PlayerPrefs.SetInt(CONST.KEY_APP_RUN_COUNT, 4);
			game.Host.Boot();
			// 5.9 s is still the intro and 6.2 s is the main menu, which puts the switch near six
			// seconds.
			game.Do("wait 5.9");
			Assert.Equal("intro", Application.loadedLevelName);
			game.Do("wait 0.3");
			Assert.Equal("mainMenu", Application.loadedLevelName);
			Assert.Contains("Removed all old data!", game.Output);
			Assert.Equal(CONST.APP_VERSION, PlayerPrefs.GetString(CONST.KEY_APP_VERSION));
			// The wipe came first, so this run is the first one counted.
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_APP_RUN_COUNT));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void SameVersionKeepsDataAndCountsOneMoreRun()
	{
		using (Game game = new Game(boot: false))
		{
			PlayerPrefs.SetString(CONST.KEY_APP_VERSION, CONST.APP_VERSION);
			PlayerPrefs.SetInt(CONST.KEY_APP_RUN_COUNT, 4);
			game.Host.Boot();
			game.Do("wait 1");
			Assert.DoesNotContain("Removed all old data!", game.Output);
			// With the data kept, a stored count of 4 becomes 5.
			Assert.Equal(5, PlayerPrefs.GetInt(CONST.KEY_APP_RUN_COUNT));
		}
	}
}
