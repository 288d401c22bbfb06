using UnityEngine;
using Xunit;

public class FadeTests
{
	static Color ColorOf(string name)
	{
		return Game.Find<UIButton>(name).color;
	}

	[Fact]
	public void MainMenuComesOutOfBlackAndTheCongratulationsFadeIn()
	{
		using (Game game = new Game())
		{
			// The menu starts at about 6.1 s: its black overlay goes from half opacity to none in 1 s.
			game.Do("wait 6.2");
			Assert.InRange(ColorOf("BlackFade").a, 0.4f, 0.5f);
			game.Do("wait 0.4");
			Assert.InRange(ColorOf("BlackFade").a, 0.2f, 0.3f);
			game.Do("wait 0.6");
			Assert.InRange(ColorOf("BlackFade").a, 0f, 0.02f);
			Assert.Equal(0f, ColorOf("BlackFade").r);
			Application.LoadLevel(CONST.CONGRATS_PAGE);
			game.Do("wait 0.067");
			Assert.InRange(ColorOf("CONGRATS_TITLE").a, 0f, 0.1f);
			game.Do("wait 0.5");
			Assert.InRange(ColorOf("CONGRATS_TITLE").a, 0.5f, 0.65f);
			game.Do("wait 1");
			Assert.InRange(ColorOf("CONGRATS_TITLE").a, 0.95f, 1f);
			Assert.Equal("", game.Errors);
		}
	}

	static string Image(string canvas)
	{
		Texture texture = Game.Find<GUITexture>(canvas).texture;
		return texture == null ? null : texture.name;
	}

	[Fact]
	public void UpgradeSlideshowCrossFadesItsImagesInTurn()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8");
			Application.LoadLevel(CONST.UPGRADE);
			game.Do("wait 0.067");
			Assert.Equal("UPGRADE_SLIDE1", Image("UPGRADE_SLIDE_A"));
			Assert.Equal("UPGRADE_SLIDE2", Image("UPGRADE_SLIDE_B"));
			// A second's pause, then a second's fade: the first canvas goes out as the second comes in.
			game.Do("wait 1.5");
			Assert.InRange(Game.Find<GUITexture>("UPGRADE_SLIDE_A").color.a, 0.2f, 0.3f);
			Assert.InRange(Game.Find<GUITexture>("UPGRADE_SLIDE_B").color.a, 0.45f, 0.55f);
			// The canvas that went out takes the next image; after the last, the first comes back.
			game.Do("wait 0.6");
			Assert.Equal("UPGRADE_SLIDE3", Image("UPGRADE_SLIDE_A"));
			game.Do("wait 2");
			Assert.Equal("UPGRADE_SLIDE1", Image("UPGRADE_SLIDE_B"));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void LoadingScreenWheelTurnsEveryFourFramesUntilTheScreenIsUp()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_BONUS", "wait 0.067");
			UIStateToggleBtn wheel = Game.Find<UIStateToggleBtn>("LOADING_ANIM");
			int last = wheel.StateNum;
			int turns = 0;
			for (int frame = 0; frame < 12; frame++)
			{
				game.Do("wait 0.034");
				turns += wheel.StateNum != last ? 1 : 0;
				last = wheel.StateNum;
			}
			Assert.Equal(3, turns);
			game.Do("wait 1.5");
			Assert.Null(Game.Find("LOADING_ANIM"));
			Assert.Equal("", game.Errors);
		}
	}
}
