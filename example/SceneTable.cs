// The host's scene table: what each scene holds, as the engine's scene files would. A scene is
// built from the shipped layouts (Assets/Resources) and the scripts placed on objects here; the
// table's order is the build order the engine reports to OnLevelWasLoaded.
using UnityEngine;

public static partial class SceneTable
{
	public static string[] Names = {
		"intro", "mainMenu", "dummy_loader", "car_selection", "track_selection",
		"track_1", "track_2", "track_3", "track_4", "track_5", "track_6", "track_7", "track_8",
		"race_results", "leader_board", "options", "tutorial_page", "bonus_screen", "bonus_partner",
		"dmc_shop", "shop_features", "upgrade_full", "congrats_page"
	};
	
	public static void Build(string name)
	{
		switch(name)
		{
			case "intro": Intro(); break;
			case "mainMenu": Script<MainMenuController>("MainMenu"); break;
			case "dummy_loader": Script<DummyLoader>("DummyLoader"); break;
			case "car_selection": CarSelection(); break;
			case "track_selection": Script<TrackSelectionController>("TrackSelection"); break;
			case "race_results": RaceResults(); break;
			case "leader_board": Script<LeaderBoardController>("LeaderBoard"); break;
			case "options": Script<OptionMenuController>("Options"); break;
			case "tutorial_page": Script<TutorialController>("Tutorial"); break;
			case "bonus_screen": Script<BonusController>("Bonus"); break;
			case "bonus_partner": Script<BonusPartnerController>("BonusPartner"); break;
			case "dmc_shop": Shop(); break;
			case "shop_features": ShopFeatures(); break;
			case "upgrade_full": Script<UpgradeController>("Upgrade"); break;
			case "congrats_page": Script<CongratsController>("Congrats"); break;
			default: Track(int.Parse(name.Substring("track_".Length))); break;
		}
		Extras(name);
	}
	
	// Scenes whose objects are described in the other parts of the table.
	static partial void CarSelection();
	static partial void RaceResults();
	static partial void Shop();
	static partial void ShopFeatures();
	static partial void Track(int number);
	// Objects a scene holds beside its screen script (fades, overlays).
	static partial void Extras(string name);
	
	static T Script<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}
	
	static GameObject Place(string layout)
	{
		return (GameObject)Object.Instantiate(Resources.Load(layout));
	}
	
	/// <summary>
	/// The first scene: the logos with their sound, and the managers the menus look up, which keep
	/// themselves across scene loads (the ad adapter rides on the unlock manager's object, the main
	/// camera on EZ GUI's UI manager).
	/// </summary>
	static void Intro()
	{
		GameObject logos = new GameObject("logos");
		logos.AddComponent<UIButton>();
		logos.AddComponent<AudioSource>();
		logos.AddComponent<logosCopyrightVideo>();
		
		GameObject unlock = new GameObject("UnlockManager");
		unlock.AddComponent<UnlockManager>();
		unlock.AddComponent<MobclixAndroidAdapter>();
		
		Place("Prefabs/UINew/POPUP_827");
		
		GameObject music = new GameObject("UIMusicController");
		music.AddComponent<AudioSource>();
		music.AddComponent<UIMusicController>();
		
		new GameObject("NetController").AddComponent<NetController>();
		
		GameObject ui = new GameObject("UIManager");
		GameObject cameraGO = new GameObject("Main Camera");
		cameraGO.tag = "MainCamera";
		cameraGO.transform.parent = ui.transform;
		Camera cam = cameraGO.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 240f;
		cameraGO.AddComponent<GUILayer>();
		UIManager manager = ui.AddComponent<UIManager>();
		manager.uiCameras = new EZCameraSettings[] { new EZCameraSettings { camera = cam } };
	}
}
