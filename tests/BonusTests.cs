/*
 * Walks the bonus screens: a photo thumbnail and its full-screen view, the partners page, and the
 * back arrows to the main menu. Each partner link asks for confirmation first. A No must open
 * nothing, and a Yes must log the opening of that partner's own address.
 */
using UnityEngine;
using Xunit;

public class BonusTests
{
	[Fact]
	public void ThumbnailOpensItsFullScreenPhotoWhichATapClosesThenPartnersAndBack()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_BONUS", "wait 1");
			Assert.Equal("bonus_screen", Application.loadedLevelName);
			// Full-screen photos start hidden, and tapping a thumbnail shows only the matching
			// one.
			Assert.False(Game.Find("UI_PHOTO_FULLSCREEN3").active);
			game.Do("tap UI_PHOTO_THUMB3", "wait 0.1");
			Assert.True(Game.Find("UI_PHOTO_FULLSCREEN3").active);
			Assert.False(Game.Find("UI_PHOTO_FULLSCREEN2").active);
			game.Do("tap UI_PHOTO_FULLSCREEN3", "wait 0.1");
			Assert.False(Game.Find("UI_PHOTO_FULLSCREEN3").active);
			game.Do("tap UI_BUTTON_VIEW_PARTNERS", "wait 1");
			Assert.Equal("bonus_partner", Application.loadedLevelName);
			game.Do("tap UI_BUTTON_LEFTARROW", "wait 1");
			Assert.Equal("bonus_screen", Application.loadedLevelName);
			game.Do("tap UI_BUTTON_LEFTARROW", "wait 1");
			Assert.Equal("mainMenu", Application.loadedLevelName);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void EachPartnerAsksFirstAndOpensItsOwnAddressOnlyOnYes()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_BONUS", "wait 1", "tap UI_BUTTON_VIEW_PARTNERS", "wait 1");
			game.Do("tap UI_SPONSORS_DMCC", "wait 0.1", "tap BUTTON_NO", "wait 0.1");
			// After a No, no "Opening URL" line may appear in the output.
			Assert.DoesNotContain("Opening URL", game.Output);
			string[,] partners = {
				{ "UI_SPONSORS_DMCC", "http://www.sponsor-one.example/" },
				{ "UI_SPONSORS_CONDITIONS", "http://www.myspace.com/exampleband2" },
				{ "UI_SPONSORS_ROYAL", "http://sponsor-four.example" },
				{ "UI_SPONSORS_IAA", "http://www.myspace.com/exampleband1" },
				{ "UI_SPONSORS_GOODFIGHT", "http://www.sponsor-three.example/" },
				{ "UI_BUTTON_VIEW_GAMES", "https://market.android.com/details?id=com.obrito.driftmania" }
			};
			// The rows pair each button with the address its Yes must open, including the games
			// button that also sits on this page.
			for (int i = 0; i < partners.GetLength(0); i++)
			{
				game.Do("tap " + partners[i, 0], "wait 0.1");
				// A visible Yes button means the confirmation popup is up before anything opens.
				Assert.False(Game.Find<UIButton>("BUTTON_YES").IsHidden());
				game.Do("tap BUTTON_YES", "wait 0.1");
				// The check uses EndsWith on the trimmed output, so the newest line must name this
				// row's address and not an earlier partner's.
				Assert.EndsWith("Opening URL " + partners[i, 1], game.Output.TrimEnd());
			}
			Assert.Equal("", game.Errors);
		}
	}
}
