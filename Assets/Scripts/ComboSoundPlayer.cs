/*
 * Loads a crowd audio clip from Resources by appending an index to a fixed path, plays it on this
 * object's AudioSource at the saved SFX volume, and destroys its own GameObject after twice the
 * clip's length.
 */
using UnityEngine;

public class ComboSoundPlayer : MonoBehaviour
{
	private string ASSET_PATH = "Audio/InGame/ingame_crowd0";
	
	private void Start()
	{
		Random.seed 	= (int) Time.time;
		int soundIndex	= Random.Range(1,2);		
		AudioClip clip = Resources.Load(ASSET_PATH + soundIndex.ToString(), typeof(AudioClip)) as AudioClip;
		audio.clip	= clip;
		audio.Play();		
		audio.volume = PlayerPrefs.GetFloat(CONST.KEY_SFX_VOLUME_LEVEL, 8f)*0.1f;
		print("Playing: " + ASSET_PATH + soundIndex.ToString() );
		Invoke("DestroyMe", clip.length * 2);
	}
	
	private void DestroyMe()
	{
		Destroy(gameObject);
	}
	
}
