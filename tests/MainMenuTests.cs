using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void OptionsButtonLeavesThroughTheDummyLoaderForTheOptionsScreen()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_OPTIONS", "wait 1");
			Assert.Equal("options", Application.loadedLevelName);
			Assert.Contains("Loading level dummy_loader\nLoading level options", game.Output.Replace("\r", ""));
			Assert.Equal("mainMenu", PlayerPrefs.GetString(CONST.KEY_PREV_SCENE));
			Assert.NotNull(Game.Find("DIF_NORMAL"));
			Assert.Equal("", game.Errors);
		}
	}
}
