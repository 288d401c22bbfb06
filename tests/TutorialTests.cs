/*
 * Walks through the tutorial pages by tapping each one in turn and checks which page object is
 * active and which scene loads afterwards. The tutorial is entered either from the garage offer or
 * from options, and tapping the last page returns to where it was entered from.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	// A tap on each of the first five pages, each shown in turn.
	static readonly string[] FivePages = {
		"tap UI_TUTORIAL1", "wait 0.1", "tap UI_TUTORIAL2", "wait 0.1", "tap UI_TUTORIAL3", "wait 0.1",
		"tap UI_TUTORIAL4", "wait 0.1", "tap UI_TUTORIAL5", "wait 0.1"
	};

	[Fact]
	public void TutorialOfferedInTheGarageShowsSixPagesThenReturnsThereWithoutAskingAgain()
	{
		using (Game game = new Game())
		{
			// Yes on the offer that follows the career button opens tutorial_page on page 1.
			game.Do("wait 8", "tap UI_BUTTON_CAREER", "wait 2", "tap BUTTON_YES", "wait 1");
			Assert.Equal("tutorial_page", Application.loadedLevelName);
			Assert.True(Game.Find("UI_TUTORIAL1").active);
			Assert.False(Game.Find("UI_TUTORIAL2").active);
			game.Do(FivePages);
			// After FivePages, pages 1 to 5 are inactive and only page 6 remains.
			for (int page = 1; page <= 5; page++)
			{
				Assert.False(Game.Find("UI_TUTORIAL" + page).active);
			}
			Assert.True(Game.Find("UI_TUTORIAL6").active);
			Assert.Equal("tutorial_page", Application.loadedLevelName);
			game.Do("tap UI_TUTORIAL6", "wait 1");
			Assert.Equal("car_selection", Application.loadedLevelName);
			// After the return, no popup appears and KEY_SHOW_TUTORIAL is 0, so the offer is not
			// made again.
			game.Do("wait 2");
			Assert.Equal("", MenuPopUp.Text());
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_SHOW_TUTORIAL));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void HowToPlayInOptionsReturnsToOptions()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_OPTIONS", "wait 1", "tap GS_BUTTON_LEARN_HOW_TO_PLAY", "wait 1");
			Assert.Equal("tutorial_page", Application.loadedLevelName);
			game.Do(FivePages).Do("tap UI_TUTORIAL6", "wait 1");
			Assert.Equal("options", Application.loadedLevelName);
			Assert.Equal("", game.Errors);
		}
	}
}
