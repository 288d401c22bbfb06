using UnityEngine;
using System.Collections;

/// <summary>
/// Base of every screen. It starts the menu music, plays the interface sounds, and leaves for
/// another scene through the loading screen and the dummy loader scene.
/// </summary>
public class UIController : MonoBehaviour
{
	private const string LOADING_SCREEN_PREFAB = "Prefabs/UINew/LOADING_SCREEN_827";
	private const string UI_SOUND_PATH = "Audio/UI/";
	
	/// <summary>
	/// False keeps this object from starting the menu music. Subclasses set it before base.Awake.
	/// </summary>
	protected bool playUIMusic = true;
	
	public virtual void Awake()
	{
		// The "_stop_music" flag keeps the music off from the start of a race until a screen
		// plays it again.
		if(playUIMusic && PlayerPrefs.GetInt("_stop_music", 0) == 0)
		{
			UIMusicController.GetInstance().PlayMusic("intro_loop");
		}
	}
	
	public virtual void Start()
	{
		StartCoroutine(WatchLoadingFlags());
	}
	
	public virtual void Update()
	{
	}
	
	/// <summary>
	/// Screens ask for the loading screen through the "_show_loading" and "_hide_loading" flags;
	/// each flag is cleared once honoured.
	/// </summary>
	private IEnumerator WatchLoadingFlags()
	{
		while(true)
		{
			if(PlayerPrefs.GetInt("_show_loading", 0) == 1)
			{
				PlayerPrefs.SetInt("_show_loading", 0);
				ShowLoadingScreen();
			}
			if(PlayerPrefs.GetInt("_hide_loading", 0) == 1)
			{
				PlayerPrefs.SetInt("_hide_loading", 0);
				HideLoadingScreen();
			}
			yield return null;
		}
	}
	
	protected void PlaySoundById(UISound soundId)
	{
		AudioSource source = audio;
		if(source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
		}
		source.clip = Resources.Load(UI_SOUND_PATH + soundId.ToString(), typeof(AudioClip)) as AudioClip;
		// Effects volume is stored on a 0 to 10 scale.
		source.volume = PlayerPrefs.GetFloat(CONST.KEY_SFX_VOLUME_LEVEL, 5f) * 0.1f;
		source.Play();
	}
	
	/// <summary>
	/// Remembers the scene being left and the one asked for, shows the loading screen, and loads
	/// the dummy scene, whose DummyLoader then loads the target. The shop's feature pages are a
	/// part of the shop: going to them and back keeps the scene that the shop's Back leaves for.
	/// </summary>
	protected IEnumerator LoadLevelByName(string levelName)
	{
		if(levelName != CONST.SHOP_FEATUERS && Application.loadedLevelName != CONST.SHOP_FEATUERS)
		{
			PlayerPrefs.SetString(CONST.KEY_PREV_SCENE, Application.loadedLevelName);
		}
		PlayerPrefs.SetString(CONST.KEY_CURRENT_SCENE, levelName);
		ShowLoadingScreen();
		// The loading screen stays up for half a second before the scene goes; screens clean up in
		// that time (the garage clears its textures 0.4 seconds after it is left).
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(CONST.DUMMY_SCENE);
	}
	
	private void ShowLoadingScreen()
	{
		// The loading screen keeps itself across scene loads, so only one is ever made.
		if(FindObjectOfType(typeof(loadingScreenManager)) == null)
		{
			Instantiate(Resources.Load(LOADING_SCREEN_PREFAB));
		}
	}
	
	protected void HideLoadingScreen()
	{
		loadingScreenManager loadingScreen = FindObjectOfType(typeof(loadingScreenManager)) as loadingScreenManager;
		if(loadingScreen != null)
		{
			Destroy(loadingScreen.gameObject);
		}
	}
}
