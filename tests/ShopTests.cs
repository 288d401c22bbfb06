/*
 * Exercises the shop: paging between its two bundles with arrows and swipes, the buy button's
 * store request, the popup a bought bundle shows, and each bundle's feature pages. The bundle
 * shown is stored in KEY_BUNDEL_ID, 0 for the first and 1 for the second. That index decides which
 * FEATURES button is visible and which product a buy asks for. The tests drive taps and swipes
 * through the harness and read button visibility, PlayerPrefs and the captured output.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Shown is the inverse of UIButton.IsHidden.
	/// </summary>
	static bool Shown(string name)
	{
		return !Game.Find<UIButton>(name).IsHidden();
	}

	static void Swipe(Game game, int fromX, int toX, int y)
	{
		// A swipe is a begin and an end at the same y, about two frames apart, with no moved event
		// between them.
		game.Do("touch began " + fromX + " " + y, "wait 0.034", "touch ended " + toX + " " + y, "wait 0.034");
	}

	[Fact]
	public void ArrowsAndSwipesBrowseTheTwoBundlesButNotOverTheBuyOverlayOrOutsideTheBand()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_SHOP", "wait 1");
			Assert.True(Shown("FEATURES_ENDURANCE"));
			Assert.False(Shown("FEATURES_ULTIMATE"));
			game.Do("tap BUTTON_MAIN_RIGHTARROW", "wait 0.1");
			Assert.True(Shown("FEATURES_ULTIMATE"));
			Assert.False(Shown("FEATURES_ENDURANCE"));
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_BUNDEL_ID));
			// The arrows wrap both ways: right from the second bundle goes to the first, and left
			// returns to the second.
			game.Do("tap BUTTON_MAIN_RIGHTARROW", "wait 0.1", "tap BUTTON_MAIN_LEFTARROW", "wait 0.1");
			Assert.True(Shown("FEATURES_ULTIMATE"));
			// A leftward swipe in the band goes to the next bundle, wrapping round.
			Swipe(game, 600, 400, 100);
			Assert.True(Shown("FEATURES_ENDURANCE"));
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_BUNDEL_ID));
			// The buy overlay is scaled to the screen width and swipes that start on it do not page.
			Rect inset = Game.Find<GUITexture>("BuyOverlayGO").pixelInset;
			// 300 × 800 / 827 ≈ 290.2 and 60 × 800 / 827 ≈ 58.0.
			Assert.Equal(300f * 800f / 827f, inset.x, 3);
			Assert.Equal(60f * 800f / 827f, inset.height, 3);
			// The first swipe starts on the overlay and the second lies outside the band, so the
			// first bundle stays shown.
			Swipe(game, 400, 200, 50);
			Swipe(game, 600, 400, 300);
			Assert.True(Shown("FEATURES_ENDURANCE"));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void BuyingAsksTheStoreForTheBundleShownAndABoughtBundleShowsItsUnlockPopup()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_SHOP", "wait 1");
			// With billing off, the buy tap sends no request.
			CONST.IS_BILLING_SUPPORTED = false;
			game.Do("tap BUTTON_PURCHASE", "wait 0.1");
			Assert.DoesNotContain("purchase of", game.Output);
			CONST.IS_BILLING_SUPPORTED = true;
			game.Do("tap BUTTON_MAIN_RIGHTARROW", "wait 0.1", "tap BUTTON_PURCHASE", "wait 0.1");
			Assert.Contains("IABAndroid: purchase of " + CONST.BUNDEL2 + " failed", game.Output);
			// The refused buy leaves Car10 locked at level 1 and opens no popup.
			Assert.True(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Car10, 1));
			Assert.False(PopUpManager.GetInstance().IsPopupVisible());
			UnlockManager.GetInstance().purchaseSucceededEvent(CONST.BUNDEL2, "");
			Assert.True(PopUpManager.GetInstance().IsPopupVisible());
			Assert.Equal("InAppBundleUnlimited", Game.Find<UIStateToggleBtn>("UI_TEXTS").StateName);
			// The bundle popup hides its Yes button.
			Assert.True(Game.Find<UIButton>("BUTTON_YES").IsHidden());
			// Closing the popup hides it and calls the shop back, which answers with its select sound.
			game.Do("tap BUTTON_MAIN_RIGHTARROW", "wait 0.1", "tap BUTTON_CLOSE", "wait 0.1");
			Assert.False(PopUpManager.GetInstance().IsPopupVisible());
			Assert.True(Game.Find<UIButton>("BUTTON_CLOSE").IsHidden());
			Assert.Equal("SELECT_SOUND", Game.Find<AudioSource>("Shop").clip.name);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void TheBundleShownOpensItsFeaturePagesWhichLeaveForTheShopWhoseBackStillLeavesForTheMenu()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_SHOP", "wait 1", "tap BUTTON_MAIN_RIGHTARROW", "wait 0.1", "tap FEATURES_ULTIMATE", "wait 1");
			// The second bundle opens its own pages. Tapping a page advances it, and a tap past
			// the second page returns to dmc_shop with that bundle still shown.
			Assert.Equal(CONST.SHOP_FEATUERS, Application.loadedLevelName);
			Assert.Equal("featuresbundle2_page01", Game.Find<GUITexture>("FEATURES_PAGE").texture.name);
			game.Do("tap FEATURES_PAGE", "wait 0.1");
			Assert.Equal("featuresbundle2_page02", Game.Find<GUITexture>("FEATURES_PAGE").texture.name);
			game.Do("tap FEATURES_PAGE", "wait 1");
			Assert.Equal("dmc_shop", Application.loadedLevelName);
			Assert.True(Shown("FEATURES_ULTIMATE"));
			// From the shop, the left arrow still returns to the main menu.
			game.Do("tap BUTTON_LEFTARROW", "wait 1");
			Assert.Equal(CONST.MAIN_MENU, Application.loadedLevelName);
			Assert.Equal("", game.Errors);
		}
	}
}
