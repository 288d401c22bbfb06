using UnityEngine;
using Xunit;

public class AdTests
{
	static void LoadThroughLoader(Game game, string scene)
	{
		PlayerPrefs.SetString(CONST.KEY_CURRENT_SCENE, scene);
		Application.LoadLevel(CONST.DUMMY_SCENE);
		// One frame: the loader scene is in, and the ad adapter has seen which scene comes next.
		game.Do("wait 0.034");
	}

	[Fact]
	public void LiteGameHasABannerOnTheMenuAFullScreenAdOnResultsAndNoneOnceFull()
	{
		using (Game game = new Game())
		{
			// No banner before the restore has told the adapter what was bought.
			game.Do("wait 6.07");
			Assert.Contains("Wait for restoration!", game.Output);
			Assert.False(MobclixAndroid.bannerCreated);
			game.Do("wait 0.1");
			Assert.True(MobclixAndroid.bannerVisible);
			LoadThroughLoader(game, CONST.RACE_RESULT);
			Assert.Equal(1, MobclixAndroid.fullScreenAdsShown);
			Assert.False(MobclixAndroid.bannerVisible);
			// The results screen pauses the banner; the next screen brings it back.
			game.Do("wait 1");
			Assert.True(MobclixAndroid.bannerPaused);
			LoadThroughLoader(game, CONST.MAIN_MENU);
			Assert.True(MobclixAndroid.bannerVisible);
			Assert.False(MobclixAndroid.bannerPaused);
			int fullScreenAds = MobclixAndroid.fullScreenAdsShown;
			UnlockManager.GetInstance().purchaseSucceededEvent(CONST.BUNDEL3, "");
			Assert.True(MobclixAndroid.bannerDestroyed);
			LoadThroughLoader(game, CONST.RACE_RESULT);
			Assert.Equal(fullScreenAds, MobclixAndroid.fullScreenAdsShown);
			Assert.False(MobclixAndroid.bannerVisible);
			Assert.Equal("", game.Errors);
		}
	}
}
