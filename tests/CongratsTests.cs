using UnityEngine;
using Xunit;

public class CongratsTests
{
	[Fact]
	public void CongratsClearsItsFlagAndLeadsToTheMenuOrTheLeaderboard()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8");
			PlayerPrefs.SetInt(CONST.KEY_DIFFICULTY_LEVEL, 2);
			PlayerPrefs.SetInt(CONST.KEY_SHOW_CONGRATS + 2, 1);
			PlayerPrefs.SetString(CONST.KEY_CURRENT_SCENE, CONST.CONGRATS_PAGE);
			Application.LoadLevel(CONST.DUMMY_SCENE);
			game.Do("wait 1");
			Assert.Equal("congrats_page", Application.loadedLevelName);
			// Seen once: it cannot be reached again by hand for this difficulty.
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_SHOW_CONGRATS + 2, 1));
			game.Do("tap UI_BUTTON_LEFTARROW", "wait 1");
			Assert.Equal("mainMenu", Application.loadedLevelName);
			Application.LoadLevel(CONST.CONGRATS_PAGE);
			// The leaderboard is asked for (it is not waited for: it goes online).
			game.Do("wait 1.5", "tap UI_BUTTON_HIGHSCORES", "wait 0.1");
			Assert.Equal(CONST.LEADER_BOARD, PlayerPrefs.GetString(CONST.KEY_CURRENT_SCENE));
			Assert.Equal("", game.Errors);
		}
	}
}
