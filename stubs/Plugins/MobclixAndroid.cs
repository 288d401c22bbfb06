// Stand-in for the Mobclix ad network plugin (MobclixAndroid, its event manager
// MobclixAndroidManager, and the MobclixAndroidAd size and MobclixAdPlacement enums). No ad is
// drawn: the banner's state is kept here for the host to read. A banner is created shown and
// reports loaded, a banner request reports loaded, and a full-screen request reports loaded and
// is counted as shown.
using System;

public enum MobclixAndroidAd
{
	Size320x50
}

public enum MobclixAdPlacement
{
	BottomCenter,
	TopCenter,
	BottomLeft,
	BottomRight,
	TopLeft,
	TopRight
}

public static class MobclixAndroidManager
{
	// Some events are only raised by a real store or network, never by this stand-in.
#pragma warning disable 0067
	public static event Action adDidLoadEvent;
	public static event Action openAllocationLoadedEvent;
	public static event Action<string> adDidFailEvent;
	public static event Action<string> fullScreenAdDidFailEvent;
	public static event Action fullScreenAdDidLoadEvent;
#pragma warning restore 0067

	internal static void RaiseAdDidLoad()
	{
		if (adDidLoadEvent != null)
			adDidLoadEvent();
	}

	internal static void RaiseFullScreenAdDidLoad()
	{
		if (fullScreenAdDidLoadEvent != null)
			fullScreenAdDidLoadEvent();
	}
}

public static class MobclixAndroid
{
	// A banner has been created (stays true once it has been).
	public static bool bannerCreated { get; private set; }
	// The banner is on screen: it exists and is not hidden.
	public static bool bannerVisible { get; private set; }
	// The banner has stopped refreshing.
	public static bool bannerPaused { get; private set; }
	// The last banner created has been destroyed.
	public static bool bannerDestroyed { get; private set; }
	// How many full-screen ads have been shown.
	public static int fullScreenAdsShown { get; private set; }

	private static bool BannerExists
	{
		get { return bannerCreated && !bannerDestroyed; }
	}

	// Creates the banner at the placement, shown and refreshing, and reports it loaded.
	public static void createBanner(MobclixAndroidAd size, MobclixAdPlacement placement)
	{
		bannerCreated = true;
		bannerDestroyed = false;
		bannerVisible = true;
		bannerPaused = false;
		UnityEngine.Debug.Log("MobclixAndroid: banner " + size + " created at " + placement + ", shown");
		MobclixAndroidManager.RaiseAdDidLoad();
	}

	public static void hideBanner(bool hide)
	{
		if (!BannerExists)
		{
			UnityEngine.Debug.Log("MobclixAndroid: hideBanner(" + hide + "): no banner");
			return;
		}
		bannerVisible = !hide;
		UnityEngine.Debug.Log("MobclixAndroid: banner " + (hide ? "hidden" : "shown"));
	}

	public static void pause()
	{
		if (!BannerExists)
		{
			UnityEngine.Debug.Log("MobclixAndroid: pause: no banner");
			return;
		}
		bannerPaused = true;
		UnityEngine.Debug.Log("MobclixAndroid: banner paused");
	}

	public static void resume()
	{
		if (!BannerExists)
		{
			UnityEngine.Debug.Log("MobclixAndroid: resume: no banner");
			return;
		}
		bannerPaused = false;
		UnityEngine.Debug.Log("MobclixAndroid: banner resumed");
	}

	// Asks for a new banner ad; the network always has one.
	public static void getAd()
	{
		UnityEngine.Debug.Log("MobclixAndroid: banner ad requested, loaded");
		MobclixAndroidManager.RaiseAdDidLoad();
	}

	public static void destroyBanner()
	{
		if (!BannerExists)
		{
			UnityEngine.Debug.Log("MobclixAndroid: destroyBanner: no banner");
			return;
		}
		bannerDestroyed = true;
		bannerVisible = false;
		bannerPaused = false;
		UnityEngine.Debug.Log("MobclixAndroid: banner destroyed");
	}

	// Asks for a full-screen ad and shows it as soon as it has loaded.
	public static void requestAndDisplayFullScreenAd()
	{
		fullScreenAdsShown++;
		UnityEngine.Debug.Log("MobclixAndroid: full-screen ad loaded and shown (" + fullScreenAdsShown + " so far)");
		MobclixAndroidManager.RaiseFullScreenAdDidLoad();
	}
}
