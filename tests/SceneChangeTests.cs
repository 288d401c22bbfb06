using UnityEngine;
using Xunit;

public class SceneChangeTests
{
	[Fact]
	public void LoadingScreenCoversTheChangeAndBackReturnsToTheRememberedScene()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_SHOP", "wait 0.034");
			Assert.Equal("mainMenu", Application.loadedLevelName);
			Assert.NotNull(Object.FindObjectOfType(typeof(loadingScreenManager)));
			game.Do("wait 0.567");
			Assert.Equal("dmc_shop", Application.loadedLevelName);
			Assert.Contains("Loading level dummy_loader\nLoading level dmc_shop", game.Output.Replace("\r", ""));
			// The loading screen outlives both loads; the shop hides it a second after it starts.
			Assert.NotNull(Object.FindObjectOfType(typeof(loadingScreenManager)));
			game.Do("wait 1.1");
			Assert.Null(Object.FindObjectOfType(typeof(loadingScreenManager)));
			Assert.Equal("mainMenu", PlayerPrefs.GetString(CONST.KEY_PREV_SCENE));
			game.Do("tap BUTTON_LEFTARROW", "wait 1");
			Assert.Equal("mainMenu", Application.loadedLevelName);
			Assert.Equal("dmc_shop", PlayerPrefs.GetString(CONST.KEY_PREV_SCENE));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void DummyLoaderFallsBackToTheMainMenuWhenNoSceneWasAskedFor()
	{
		using (Game game = new Game())
		{
			// The intro loads the main menu directly, so no scene has been saved yet.
			game.Do("wait 8");
			Application.LoadLevel(CONST.DUMMY_SCENE);
			game.Do("wait 0.067");
			Assert.Contains("Loading level dummy_loader\nLoading level mainMenu", game.Output.Replace("\r", ""));
			Assert.Equal("", game.Errors);
		}
	}
}
