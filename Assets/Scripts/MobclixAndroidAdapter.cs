/*
 * Drives an Android banner ad from scene loads and ad callbacks. Static flags shared by every
 * instance track whether the banner exists, whether it was disabled, and whether restoration is
 * pending, while adState keeps the last ad callback's result. Start subscribes the handlers, and
 * OnLevelWasLoaded then decides per scene what to show.
 */
using UnityEngine;

public class MobclixAndroidAdapter : MonoBehaviour 
{
	public MobclixAdPlacement placement;
	private static bool bannerInistantiated = false;
	private static bool restorationPending = false;
    private static bool adDisabled = false;

	public static AdLoadingState adState = AdLoadingState.NotAds;

	void Start() 
	{
		// A stored 0, also the default when the key is missing, means restoration has not run, so
		// banner creation waits for UnlockManager to report back.
		int restorationState = PlayerPrefs.GetInt(CONST.KEY_RESTORATION, 0);
		if (restorationState == 0)
		{
			restorationPending = true;
			UnlockManager.restorationDone += restorationDone;
			// Failure goes to the same handler so that a failed restoration still unblocks the
			// banner.
			UnlockManager.restorationFailed += restorationDone;
		}

		MobclixAndroidManager.adDidLoadEvent += adDidLoadEvent;
		MobclixAndroidManager.openAllocationLoadedEvent += openAllocationLoadedEvent;
		MobclixAndroidManager.adDidFailEvent += adDidFailEvent;
		MobclixAndroidManager.fullScreenAdDidFailEvent += fullScreenAdDidFailEvent;
		MobclixAndroidManager.fullScreenAdDidLoadEvent += fullScreenAdDidLoadEvent;
	}

	void restorationDone()
	{
		restorationPending = false;
		InstantiateAd();
	}

	void adDidFailEvent(string error) 
	{
		Debug.Log("adDidFailEvent: " + error);
		adState = AdLoadingState.AdNotLoaded;
	}

	void openAllocationLoadedEvent() 
	{
		Debug.Log("openAllocationLoadedEvent. Fullversion = " + CONST.IS_FULL_VERSION);
		if (CONST.IS_FULL_VERSION)
		{
			MobclixAndroid.hideBanner(true);
			MobclixAndroid.pause();
		}
		adState = AdLoadingState.AdLoading;
	}

	void adDidLoadEvent() 
	{
		Debug.Log("adDidLoadEvent. Fullversion = " + CONST.IS_FULL_VERSION);
		adState = AdLoadingState.AdLoaded;

		// Even after a load, full-version builds keep the banner hidden and paused.
		if (CONST.IS_FULL_VERSION)
		{
			MobclixAndroid.hideBanner(true);
			MobclixAndroid.pause();
		}
	}

	void fullScreenAdDidFailEvent(string error) {
		Debug.Log("fullScreenAdDidFailEvent: " + error);
	}

	void fullScreenAdDidLoadEvent() {
		Debug.Log("fullScreenAdDidLoadEvent");
	}

	void OnLevelWasLoaded(int level) 
	{
		if (restorationPending)
		{
			Debug.Log("Wait for restoration!");
			return;
		}

		if (!CONST.IS_FULL_VERSION) 
		{
			string levelName = PlayerPrefs.GetString(CONST.KEY_CURRENT_SCENE, CONST.MAIN_MENU);

			// Only the main menu creates the banner. A race result swaps it for a full-screen ad,
			// and any other scene refetches only after a failed load, e.g. after adDidFailEvent
			// has set AdNotLoaded.
			if ((levelName == CONST.MAIN_MENU) && !bannerInistantiated) 
			{
				InstantiateAd();
			} 
			else if (levelName == CONST.RACE_RESULT) 
			{
				MobclixAndroid.hideBanner(true);
				MobclixAndroid.requestAndDisplayFullScreenAd();
			} 
			else if (adState == AdLoadingState.AdNotLoaded) 
			{
				MobclixAndroid.resume();
				MobclixAndroid.hideBanner(false);
				MobclixAndroid.getAd();
			}
		} 
		else if (!adDisabled && bannerInistantiated)
		{
            // In the full version, an existing banner is torn down; adDisabled keeps this from
            // repeating.
            DisableAd();
            bannerInistantiated = false;
        }
	}

	private void InstantiateAd() 
	{
		// This guard means repeated calls from scene loads and restoration callbacks create at
		// most one 320x50 banner.
		if (!CONST.IS_FULL_VERSION && !bannerInistantiated) 
		{
			MobclixAndroid.createBanner(MobclixAndroidAd.Size320x50, placement);
			bannerInistantiated = true;
		}
	}

	private bool isTablet()
	{
		int width = Screen.width;
		int height = Screen.height;
		
		if((width >= 1000) || (height >= 1000))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public static void HideAllAd() 
	{
        if (bannerInistantiated)
        {
            // Marking the state AdNotLoaded lets the next scene that is neither the menu nor a
            // race result resume the banner and fetch a new ad.
            adState = AdLoadingState.AdNotLoaded;
		    MobclixAndroid.hideBanner(true);
            MobclixAndroid.pause();
        }
	}

	public static void DisableAd()
	{
		if (bannerInistantiated) 
		{
			Debug.Log("Disabled ad!");
			adDisabled = true;
			bannerInistantiated = false;

			MobclixAndroid.pause();
			MobclixAndroid.hideBanner(true);
			MobclixAndroid.destroyBanner();
		}
	}
}
