/*
 * Drives the upgrade page, the shop's buy button and the purchase callbacks through the Game
 * harness, then checks the unlock, version and ad state they leave behind. Each test boots to the
 * main menu with an eight-second wait and taps through scripted commands. It then reads scene
 * names, popup states, PlayerPrefs and the captured output. The store refuses every request, so a
 * success is injected by calling UnlockManager.purchaseSucceededEvent directly, and the test
 * checks what that bundle id changes. Every test ends by requiring an empty error log.
 */
using UnityEngine;
using Xunit;

public class PurchaseTests
{
	[Fact]
	public void UpgradeOffersTheFullVersionAndNoLeavesForTheNextPage()
	{
		using (Game game = new Game())
		{
			// The right arrow on the upgrade page opens its popup instead of leaving, because the
			// scene is still upgrade_full; the 0.1 s wait lets the popup state settle before it is
			// read.
			game.Do("wait 8", "tap UI_BUTTON_UPGRADE", "wait 1", "tap BUTTON_RIGHTARROW", "wait 0.1");
			Assert.Equal("upgrade_full", Application.loadedLevelName);
			Assert.Equal("UpgradeToFull", Game.Find<UIStateToggleBtn>("UI_TEXTS").StateName);
			game.Do("tap BUTTON_NO", "wait 1");
			Assert.Equal("mainMenu", Application.loadedLevelName);
			// No sends no store request, so the output holds no "purchase of" line at all.
			Assert.DoesNotContain("purchase of", game.Output);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void YesAsksTheStoreWhichAnswersUnpaidAndTheButtonThenLeavesWithoutAsking()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_UPGRADE", "wait 1", "tap BUTTON_RIGHTARROW", "wait 0.1", "tap BUTTON_YES", "wait 0.1");
			// The harness store refuses the buy of BUNDEL3, the product that the next test shows
			// turning on the full version, so the version flag stays off.
			Assert.Contains("IABAndroid: purchase of " + CONST.BUNDEL3 + " failed", game.Output);
			Assert.False(CONST.IS_FULL_VERSION);
			// After the failed buy, the same arrow leaves without reopening the popup, and one
			// more second lets the menu load.
			game.Do("tap BUTTON_RIGHTARROW", "wait 0.1");
			Assert.False(PopUpManager.GetInstance().IsPopupVisible());
			game.Do("wait 1");
			Assert.Equal("mainMenu", Application.loadedLevelName);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void BoughtFullVersionShowsEverythingRemovesAdsAndItsPopupCloseGoesOn()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_UPGRADE", "wait 1", "tap BUTTON_RIGHTARROW", "wait 0.1", "tap BUTTON_YES", "wait 0.1");
			// Before success, lite-hidden items such as Unlock_Car4 are hidden and the banner
			// exists, so the asserts below show the success event changing them.
			Assert.True(UnlockManager.GetInstance().IsHidden(UnlockKey.Unlock_Car4));
			Assert.True(MobclixAndroid.bannerCreated);
			// Success for BUNDEL3 sets the full version, stores 1 under KEY_APP_TYPE, unhides the
			// lite items, destroys the banner and swaps the popup text to InAppUpgrade.
			UnlockManager.GetInstance().purchaseSucceededEvent(CONST.BUNDEL3, "");
			Assert.True(CONST.IS_FULL_VERSION);
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_APP_TYPE));
			Assert.False(UnlockManager.GetInstance().IsHidden(UnlockKey.Unlock_Car4));
			Assert.False(UnlockManager.GetInstance().IsHidden(UnlockKey.Unlock_Track3));
			Assert.True(MobclixAndroid.bannerDestroyed);
			Assert.Equal("InAppUpgrade", Game.Find<UIStateToggleBtn>("UI_TEXTS").StateName);
			// The info popup closes on its close button and calls the upgrade page back, which leaves.
			game.Do("tap BUTTON_CLOSE", "wait 1");
			Assert.False(PopUpManager.GetInstance().IsPopupVisible());
			Assert.Equal("mainMenu", Application.loadedLevelName);
			// On the menu, the full version shows the practice button and hides the upgrade
			// button.
			Assert.False(Game.Find<UIButton>("UI_BUTTON_PRACTICE").IsHidden());
			Assert.True(Game.Find<UIButton>("UI_BUTTON_UPGRADE").IsHidden());
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void EachBundleUnlocksItsCarsAndTracksAtEveryDifficulty()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8");
			UnlockManager unlock = UnlockManager.GetInstance();
			unlock.purchaseSucceededEvent(CONST.BUNDEL1, "");
			// Levels 0 to 2 are all checked, so each bundle unlocks at every difficulty, and
			// BUNDEL1 leaves BUNDEL2's Car10 and Track7 locked.
			for (int level = 0; level < 3; level++)
			{
				Assert.False(unlock.IsLocked(UnlockKey.Unlock_Car8, level));
				Assert.False(unlock.IsLocked(UnlockKey.Unlock_Car9, level));
				Assert.False(unlock.IsLocked(UnlockKey.Unlock_Track6, level));
				Assert.True(unlock.IsLocked(UnlockKey.Unlock_Car10, level));
				Assert.True(unlock.IsLocked(UnlockKey.Unlock_Track7, level));
			}
			// Each bundle records its own PlayerPrefs flag as 1.
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_BUNDEL_I));
			unlock.purchaseSucceededEvent(CONST.BUNDEL2, "");
			for (int level = 0; level < 3; level++)
			{
				Assert.False(unlock.IsLocked(UnlockKey.Unlock_Car10, level));
				Assert.False(unlock.IsLocked(UnlockKey.Unlock_Car11, level));
				Assert.False(unlock.IsLocked(UnlockKey.Unlock_Track7, level));
				Assert.False(unlock.IsLocked(UnlockKey.Unlock_Track8, level));
			}
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_BUNDEL_II));
			// Bundles are not the full version: the lite items stay hidden and the ads stay.
			Assert.False(CONST.IS_FULL_VERSION);
			Assert.True(unlock.IsHidden(UnlockKey.Unlock_Car4));
			Assert.True(MobclixAndroid.bannerVisible);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void AmazonBuildBuysThroughAmazon()
	{
		using (Game game = new Game(boot: false))
		{
			// The market is set before Host.Boot runs, which is why this Game is built with boot:
			// false.
			CONST.TARGET_MARKET = CONST.AndroidMarket.Amazon;
			game.Host.Boot();
			// In the shop, one right arrow shows the second bundle, BUNDEL2, which the buy then
			// asks for.
			game.Do("wait 8", "tap UI_BUTTON_SHOP", "wait 1", "tap BUTTON_MAIN_RIGHTARROW", "wait 0.1", "tap BUTTON_PURCHASE", "wait 0.1");
			Assert.Contains("AmazonIAP: purchase of " + CONST.BUNDEL2 + " failed", game.Output);
			// Both the store line and the purchaseFailedEvent line appear, so the refusal reaches
			// the game's handler.
			Assert.Contains("purchaseFailedEvent: purchase of " + CONST.BUNDEL2, game.Output);
			game.Do("tap BUTTON_LEFTARROW", "wait 2.5", "tap UI_BUTTON_UPGRADE", "wait 1", "tap BUTTON_RIGHTARROW", "wait 0.1", "tap BUTTON_YES", "wait 0.1");
			Assert.Contains("AmazonIAP: purchase of " + CONST.BUNDEL3 + " failed", game.Output);
			// No IABAndroid line appears, so neither purchase went through the other store path.
			Assert.DoesNotContain("IABAndroid", game.Output);
			Assert.Equal("", game.Errors);
		}
	}
}
