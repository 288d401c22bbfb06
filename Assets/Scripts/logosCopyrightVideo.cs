/*
 * Startup screen. Awake wipes saved preferences when the stored app version is older and wiping is
 * enabled, forces the online leaderboard type, increments the persisted run count, initialises
 * screen variables, scales horizontally and disables its own button. Start keeps the screen awake,
 * initialises global and texture settings and plays the intro audio. Six seconds later, input is
 * locked and the main menu scene loads.
 */
using UnityEngine;

public class logosCopyrightVideo : MonoBehaviour 
{	
	public void Awake()
	{		
		 string device     =  iPhoneSettings.model;
		
		// IsUpdateVersion is evaluated first and saves the new version itself when it returns
		// true; after DeleteAll the version is written again, so later launches compare against
		// it.
		if(IsUpdateVersion() && CONST.REMOVE_OLD_DATA)
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			PlayerPrefs.SetString(CONST.KEY_APP_VERSION, CONST.APP_VERSION);	
			Debug.Log("Removed all old data!");
		}		
		PlayerPrefs.SetInt(CONST.KEY_LEADER_BOARD_TYPE, (int)LeadervoardMeta.LeaderboardType.Online);
		int currRunCount = PlayerPrefs.GetInt(CONST.KEY_APP_RUN_COUNT, 0);
		// The stored count plus one, starting from 0 when the key is missing, so the first launch
		// records 1.
		PlayerPrefs.SetInt(CONST.KEY_APP_RUN_COUNT, currRunCount + 1);		
		CONST.APP_RUN_COUNT = currRunCount + 1;
		CONST.InitScreenResolutionsVariables();
		float deltaRatio	= GameUtil.GetDeltaRatio();
		transform.localScale	= new Vector3(deltaRatio, 1f, 1f);
		UIButton btn  = gameObject.GetComponent<UIButton>();
		btn.controlIsEnabled = false;
	}
	
	private void Start()
	{			
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		CONST.InitGlobalProperty();
		CONST.InitTextureProperty();
		playAudioIntro();
	}
	
	private void playAudioIntro()
	{
		audio.Play();		
		Invoke("gotoMenu",6);
	}
	                                      
	
	
	
	private void gotoMenu()
	{
		UIManager.instance.LockInput();
		Application.LoadLevel("mainMenu");
	}
	
	private bool IsUpdateVersion()
	{
		try
		{
	        string savedVersion =  PlayerPrefs.GetString(CONST.KEY_APP_VERSION, CONST.DEFAULT_VERSION);
			// "."[0] is the char '.', so "1.2.3" splits into three parts. A version without a
			// minor part throws on the index, and the catch makes the method return false.
			string[] sVersionParts = savedVersion.Split("."[0]);
			int saveMa = int.Parse(sVersionParts[0]);
			int saveMi = int.Parse(sVersionParts[1]);
			int saveBu = 0;
	
			if(sVersionParts.Length > 2)
			{
				saveBu = int.Parse(sVersionParts[2]);
			}
			
			string[]  cVersionParts = CONST.APP_VERSION.Split("."[0]);
			int newMa = int.Parse(cVersionParts[0]);
			int newMi = int.Parse(cVersionParts[1]);
			int newBu = 0;
			
			if(cVersionParts.Length > 2)
			{
				newBu = int.Parse(cVersionParts[2]);
			}
		
			Debug.Log("Old Version: " + savedVersion + " New Version: " + CONST.APP_VERSION);
			
			// Each part is compared on its own, and any greater part counts as newer: saved 1.5
			// against current 2.0 returns true from the major part.
			if(newMa > saveMa || newMi > saveMi || newBu > saveBu)
			{			
				PlayerPrefs.SetString(CONST.KEY_APP_VERSION,CONST.APP_VERSION);	
				return true;
			}
			
		}catch(System.Exception e){
			Debug.Log(e.Message);
		}
		
		return false;
	}
	
	/// <summary>
	/// Maps the iPhone generation to a device speed class, treating any unlisted generation as
	/// fast.
	/// </summary>
	void DefineDeviceClass ()
	{
	    if (iPhoneSettings.generation == iPhoneGeneration.iPhone) {
	        CONST.DEVICE_CLASS = DeviceClass.SlowDevice;
	    } else if (iPhoneSettings.generation == iPhoneGeneration.iPhone3G) {
	        CONST.DEVICE_CLASS = DeviceClass.MediumDevice;
	    } else if (iPhoneSettings.generation == iPhoneGeneration.iPhone3GS) {
	        CONST.DEVICE_CLASS = DeviceClass.FastDevice;
	    } else if (iPhoneSettings.generation == iPhoneGeneration.iPodTouch1Gen) {
	        CONST.DEVICE_CLASS = DeviceClass.SlowDevice;
	    } else if (iPhoneSettings.generation == iPhoneGeneration.iPodTouch2Gen) {
	        CONST.DEVICE_CLASS = DeviceClass.MediumDevice;
	    } else if (iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen) {
	        CONST.DEVICE_CLASS = DeviceClass.FastDevice;
	    } else if (iPhoneSettings.generation == iPhoneGeneration.iPad1Gen) {
	        CONST.DEVICE_CLASS = DeviceClass.FastDevice;
	    } else
	        CONST.DEVICE_CLASS = DeviceClass.FastDevice;
	}
}
