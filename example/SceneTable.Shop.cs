// The scene table's shop part: the shop, the shop's feature pages, and the objects a scene holds
// beside its screen script (the fade overlays, the upgrade slideshow and the shop's buy overlay).
using UnityEngine;

public static partial class SceneTable
{
	static partial void Shop()
	{
		Script<ShopController>("Shop");
	}
	
	/// <summary>
	/// The feature pages: a full-screen texture button whose tap turns the page, wired to the
	/// controller before its Awake shows the first page.
	/// </summary>
	static partial void ShopFeatures()
	{
		GameObject page = new GameObject("FEATURES_PAGE");
		page.AddComponent<GUITexture>();
		UITextureButton button = page.AddComponent<UITextureButton>();
		ShopFeatureController controller = Script<ShopFeatureController>("ShopFeatures");
		controller.canvBtn = button;
		button.scriptWithMethodToInvoke = controller;
		button.methodToInvoke = "OnTouch";
	}
	
	/// <summary>
	/// The main menu comes out of a black fade, the congratulations title fades in, the upgrade
	/// page shows a slideshow of the full version, and the shop holds the buy overlay (a GUI element
	/// on layer 17, which the shop's swipe leaves alone).
	/// </summary>
	static partial void Extras(string name)
	{
		switch(name)
		{
			case "mainMenu":
				Overlay("BlackFade", Color.black).AddComponent<FadeOut>();
				break;
			case "congrats_page":
				Overlay("CONGRATS_TITLE", Color.white).AddComponent<FadeIn>();
				break;
			case "upgrade_full":
				CrossFading slideshow = new GameObject("UPGRADE_SLIDESHOW").AddComponent<CrossFading>();
				slideshow.imagePathPrefix = "Images/upgrade/";
				slideshow.imageNamePrefix = "UPGRADE_SLIDE";
				slideshow.totalImage = 3;
				slideshow.imageCanvus1 = Canvas("UPGRADE_SLIDE_A", slideshow.transform);
				slideshow.imageCanvus2 = Canvas("UPGRADE_SLIDE_B", slideshow.transform);
				break;
			case "dmc_shop":
				GameObject buyOverlay = new GameObject("BuyOverlayGO");
				buyOverlay.layer = 17;
				buyOverlay.AddComponent<GUITexture>().pixelInset = new Rect(300f, 20f, 227f, 60f);
				buyOverlay.AddComponent<BuyOverlay>();
				break;
		}
	}
	
	// A sprite tinted with its colour, which the fade scripts drive.
	static GameObject Overlay(string name, Color color)
	{
		GameObject overlay = new GameObject(name);
		overlay.AddComponent<UIButton>().color = color;
		return overlay;
	}
	
	static GUITexture Canvas(string name, Transform parent)
	{
		GameObject canvas = new GameObject(name);
		canvas.transform.parent = parent;
		return canvas.AddComponent<GUITexture>();
	}
}
