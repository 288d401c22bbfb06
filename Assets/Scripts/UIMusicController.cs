using UnityEngine;

/// <summary>
/// Plays the menu music. One instance lives across scene loads.
/// </summary>
public class UIMusicController : MonoBehaviour
{
	private const string MUSIC_PATH = "Audio/Music/";
	
	private static UIMusicController instance = null;
	
	private string currentMusic;
	
	public static UIMusicController GetInstance()
	{
		return instance;
	}
	
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Loops the named track at the music volume. A track that already plays is not restarted.
	/// </summary>
	public void PlayMusic(string musicName)
	{
		// Playing the menu music again ends the silence a race asked for.
		PlayerPrefs.SetInt("_stop_music", 0);
		SetVolume();
		if(musicName == currentMusic && audio.isPlaying)
		{
			return;
		}
		currentMusic = musicName;
		audio.clip = Resources.Load(MUSIC_PATH + musicName, typeof(AudioClip)) as AudioClip;
		audio.loop = true;
		audio.Play();
	}
	
	public void StopAudio()
	{
		audio.Stop();
	}
	
	/// <summary>
	/// Music volume is stored on a 0 to 10 scale.
	/// </summary>
	public void SetVolume()
	{
		audio.volume = PlayerPrefs.GetFloat(CONST.KEY_MUSIC_VOLUME_LEVEL, 5f) * 0.1f;
	}
}
