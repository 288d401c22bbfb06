/*
 * Keeps the locked, unlocked and hidden state of cars and tracks in PlayerPrefs and ties it to
 * in-app purchases from Google Play or Amazon. One persistent instance subscribes to the chosen
 * store's events in Awake, writes default settings on first launch in Start, and answers other
 * code through IsLocked, IsHidden and NameToKey. Unlock state is one int per item and difficulty
 * level, and visibility is one int per item. Once InitializePlugin starts the store, purchase and
 * restore callbacks pass product ids to UnlockBundle, which writes the prefs and raises
 * bundleUnlockedEvent, while restorationDone and restorationFailed report how a restore ended.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UnlockManager : MonoBehaviour {

	private static UnlockManager instance = null;
	/// <summary>
	/// Returns null until the first instance has run Awake, so callers in other Awake methods may
	/// see null depending on script order.
	/// </summary>
	public static UnlockManager GetInstance ()
	{
		return instance;
	}

	/// <summary>
	/// These static events are null while nothing is subscribed, which is why every raise below
	/// checks for null first.
	/// </summary>
	public static event Action restorationDone;
	public static event Action restorationFailed;
	/// <summary>
	/// Carries the product id passed to UnlockBundle, whether or not it matched any bundle.
	/// </summary>
	public static event Action<string> bundleUnlockedEvent;

	/// <summary>
	/// Keeps the first instance alive across scene loads and destroys any later copy. The store
	/// subscriptions below run after that check for every instance that reaches Awake.
	/// </summary>
	void Awake(){
		//Checking Singleton
		if(instance == null){
			instance = this;
			DontDestroyOnLoad (this.gameObject);
		}else{
			Destroy(this.gameObject);
		}
		// Every market other than GooglePlay takes the Amazon branch, not only Amazon itself.
		if(CONST.TARGET_MARKET == CONST.AndroidMarket.GooglePlay)
		{
			// listen for IAB billing events
			IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
			IABAndroidManager.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
			IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
			IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
			IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
			IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
		}
		else
		{
			AmazonIAPManager.onSdkAvailableEvent += onSdkAvailableEvent;
			AmazonIAPManager.onGetUserIdResponseEvent += onGetUserIdResponseEvent;
	        	// purchaseFailedEvent is overloaded: this store binds the one-string version,
	        	// Google Play binds the two-string version.
	        	AmazonIAPManager.itemDataRequestFailedEvent += itemDataRequestFailedEvent;
	        	AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
			AmazonIAPManager.purchaseFailedEvent += purchaseFailedEvent;
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent += purchaseUpdatesRequestFailedEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
		}

	}

	void Start ()
	{
		// Runs on every launch, so the music library flag always starts at 0 whatever the last
		// session left.
		PlayerPrefs.SetInt (CONST.KEY_MUSIC_LIBRARY_USE, 0);

		int appInstall = PlayerPrefs.GetInt (CONST.KEY_APP_INSTALL, 0);

		// A missing key reads as 0, so only a first launch (or cleared prefs) takes this path.
		// SyncForFreshCareer writes the key as 1, so it does not run again.
		if (appInstall == 0) {

			SyncForFreshCareer();
		}

		// On a first launch with the cheat on, UnlockAll runs twice, once inside
		// SyncForFreshCareer and once here. Both runs write the same values.
		if (CONST.CHEAT_VALUE == 1) {
			UnlockAll();
		}



	}

	/// <summary>
	/// Guards InitializePlugin so the store is started at most once per instance.
	/// </summary>
	private bool hasInitialized;
	/// <summary>
	/// Set only when the BUNDEL3 product is unlocked, and never reset in this class.
	/// </summary>
	public bool IsPurchaseDone;

	/// <summary>
	/// For GooglePlay this initialises billing with the public key, which leads to
	/// billingSupportedEvent. For Amazon it requests item data for the three bundle SKUs. Any other
	/// market value starts nothing but still sets the flag.
	/// </summary>
	public void InitializePlugin(){
		if(!hasInitialized){
			switch(CONST.TARGET_MARKET){
			case (CONST.AndroidMarket.GooglePlay):
				IABAndroid.init(CONST.PUBLIC_KEY);
				break;
			case (CONST.AndroidMarket.Amazon):
				AmazonIAP.initiateItemDataRequest(new string[]{(CONST.BUNDEL1), (CONST.BUNDEL2), (CONST.BUNDEL3)});
				break;
			}
			hasInitialized = true;
		}
	}
	/// <summary>
	/// Writes 1 for every car and track at difficulty levels 0, 1 and 2 through UnlockItem, so the
	/// "wifi" pref check inside it also applies here.
	/// </summary>
	private void UnlockAll()
	{
		UnlockItem(UnlockKey.Unlock_Car2, 0);
		UnlockItem(UnlockKey.Unlock_Car3, 0);
		UnlockItem(UnlockKey.Unlock_Car4, 0);
		UnlockItem(UnlockKey.Unlock_Car5, 0);
		UnlockItem(UnlockKey.Unlock_Car6, 0);
		UnlockItem(UnlockKey.Unlock_Car7, 0);
		UnlockItem(UnlockKey.Unlock_Car8, 0);
		UnlockItem(UnlockKey.Unlock_Car9, 0);
		UnlockItem(UnlockKey.Unlock_Car10, 0);
		UnlockItem(UnlockKey.Unlock_Car11, 0);
		

		UnlockItem(UnlockKey.Unlock_Track2, 0);
		UnlockItem(UnlockKey.Unlock_Track3, 0);
		UnlockItem(UnlockKey.Unlock_Track4, 0);
		UnlockItem(UnlockKey.Unlock_Track5, 0);
		UnlockItem(UnlockKey.Unlock_Track6, 0);
		UnlockItem(UnlockKey.Unlock_Track7, 0);
		UnlockItem(UnlockKey.Unlock_Track8, 0);

		UnlockItem(UnlockKey.Unlock_Car1, 0);
		UnlockItem(UnlockKey.Unlock_Track1, 0);
		
		UnlockItem(UnlockKey.Unlock_Car2, 1);
		UnlockItem(UnlockKey.Unlock_Car3, 1);
		UnlockItem(UnlockKey.Unlock_Car4, 1);
		UnlockItem(UnlockKey.Unlock_Car5, 1);
		UnlockItem(UnlockKey.Unlock_Car6, 1);
		UnlockItem(UnlockKey.Unlock_Car7, 1);
		UnlockItem(UnlockKey.Unlock_Car8, 1);
		UnlockItem(UnlockKey.Unlock_Car9, 1);
		UnlockItem(UnlockKey.Unlock_Car10, 1);
		UnlockItem(UnlockKey.Unlock_Car11, 1);

		UnlockItem(UnlockKey.Unlock_Track2, 1);
		UnlockItem(UnlockKey.Unlock_Track3, 1);
		UnlockItem(UnlockKey.Unlock_Track4, 1);
		UnlockItem(UnlockKey.Unlock_Track5, 1);
		UnlockItem(UnlockKey.Unlock_Track6, 1);
		UnlockItem(UnlockKey.Unlock_Track7, 1);
		UnlockItem(UnlockKey.Unlock_Track8, 1);

		UnlockItem(UnlockKey.Unlock_Car1, 1);
		UnlockItem(UnlockKey.Unlock_Track1, 1);
		
		UnlockItem(UnlockKey.Unlock_Car2, 2);
		UnlockItem(UnlockKey.Unlock_Car3, 2);
		UnlockItem(UnlockKey.Unlock_Car4, 2);
		UnlockItem(UnlockKey.Unlock_Car5, 2);
		UnlockItem(UnlockKey.Unlock_Car6, 2);
		UnlockItem(UnlockKey.Unlock_Car7, 2);
		UnlockItem(UnlockKey.Unlock_Car8, 2);
		UnlockItem(UnlockKey.Unlock_Car9, 2);
		UnlockItem(UnlockKey.Unlock_Car10, 2);
		UnlockItem(UnlockKey.Unlock_Car11, 2);

		UnlockItem(UnlockKey.Unlock_Track2, 2);
		UnlockItem(UnlockKey.Unlock_Track3, 2);
		UnlockItem(UnlockKey.Unlock_Track4, 2);
		UnlockItem(UnlockKey.Unlock_Track5, 2);
		UnlockItem(UnlockKey.Unlock_Track6, 2);
		UnlockItem(UnlockKey.Unlock_Track7, 2);
		UnlockItem(UnlockKey.Unlock_Track8, 2);

		UnlockItem(UnlockKey.Unlock_Car1, 2);
		UnlockItem(UnlockKey.Unlock_Track1, 2);

		// These "_1" suffixed track keys are different from the "0_1", "1_1" and "2_1" keys that
		// SyncForFreshCareer sets to 0.
		PlayerPrefs.SetInt(CONST.TRACK1 + "_1", 1);
		PlayerPrefs.SetInt(CONST.TRACK2 + "_1", 1);
		PlayerPrefs.SetInt(CONST.TRACK3 + "_1", 1);
		PlayerPrefs.SetInt(CONST.TRACK4 + "_1", 1);
		PlayerPrefs.SetInt(CONST.TRACK5 + "_1", 1);
		PlayerPrefs.SetInt(CONST.TRACK6 + "_1", 1);
		PlayerPrefs.SetInt(CONST.TRACK7 + "_1", 1);
		PlayerPrefs.SetInt(CONST.TRACK8 + "_1", 1);
		// Marks the install as done so that Start will not rerun the first-launch setup.
		PlayerPrefs.SetInt(CONST.KEY_APP_INSTALL, 1);

	}

	/// <summary>
	/// Writes every default setting, then locks all cars and tracks except Car1 and Track1 at all
	/// three levels. The order matters: the cheat UnlockAll runs after the locks so it overrides
	/// them, and visibility is set last from IS_FULL_VERSION.
	/// </summary>
	private void SyncForFreshCareer()
	{
		PlayerPrefs.SetInt(CONST.KEY_APP_INSTALL, 1);
		PlayerPrefs.SetInt(CONST.KEY_CAMERA_LEVEL, (int)CONST.CamLevels.NORMAL);
		PlayerPrefs.SetInt(CONST.KEY_DIFFICULTY_LEVEL, (int)DifficultyLevel.Normal);
		PlayerPrefs.SetInt(CONST.KEY_MUSIC_LIBRARY_USE, 0);
		PlayerPrefs.SetInt(CONST.KEY_LEADER_BOARD_TYPE, (int)LeadervoardMeta.LeaderboardType.Online);
		PlayerPrefs.SetInt(CONST.KEY_GAS_SOURCE, (int)CarConfig.GasType.Throttle);
		PlayerPrefs.SetInt(CONST.KEY_CROWD_SOUND_STATE, (int)CrowdBehaviour.CrowdSoundState.ENABLED);
		PlayerPrefs.SetInt(CONST.KEY_CAMERA_STABILIZER_STATE, 1);
		
		// Both volumes and steering sensitivity start at 5.
		PlayerPrefs.SetFloat(CONST.KEY_SFX_VOLUME_LEVEL, 5);
		PlayerPrefs.SetFloat(CONST.KEY_MUSIC_VOLUME_LEVEL, 5);
		PlayerPrefs.SetFloat(CONST.KEY_STEERING_SENSITIVITY, 5);

		PlayerPrefs.SetString(CONST.KEY_TRACK_NAME, CONST.DEFAULT_TRACK);
		PlayerPrefs.SetInt(CONST.KEY_SHOW_TUTORIAL, 1);
		PlayerPrefs.SetFloat(CONST.KEY_CAREER_TOATL, 0);

		// Only the colour keys for car indexes 0 to 5 are reset here.
		PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_CAR, 0);
		//For Car1
		PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_COLOR + "0", 0);
		//For Car2
		PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_COLOR + "1", 0);
		//For Car3
		PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_COLOR + "2", 0);
		//For Car4
		PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_COLOR + "3", 0);
		//For Car5
		PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_COLOR + "4", 0);
		//For Car6
		PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_COLOR + "5", 0);

		PlayerPrefs.SetInt(CONST.TRACK1 + "0_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK2 + "0_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK3 + "0_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK4 + "0_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK5 + "0_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK6 + "0_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK7 + "0_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK8 + "0_1", 0);

		PlayerPrefs.SetInt(CONST.TRACK1 + "1_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK2 + "1_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK3 + "1_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK4 + "1_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK5 + "1_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK6 + "1_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK7 + "1_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK8 + "1_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK1 + "2_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK2 + "2_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK3 + "2_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK4 + "2_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK5 + "2_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK6 + "2_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK7 + "2_1", 0);
		PlayerPrefs.SetInt(CONST.TRACK8 + "2_1", 0);

		PlayerPrefs.SetInt(CONST.KEY_UNLOCKED_TRACK, 0);
		PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_TRACK, 0);

		// Each LockItem writes 0 under the enum name followed by the level digit. For example,
		// Unlock_Car2 at level 0 gives the key "Unlock_Car20".
		LockItem(UnlockKey.Unlock_Car2, 0);
		LockItem(UnlockKey.Unlock_Car3, 0);
		LockItem(UnlockKey.Unlock_Car4, 0);
		LockItem(UnlockKey.Unlock_Car5, 0);
		LockItem(UnlockKey.Unlock_Car6, 0);
		LockItem(UnlockKey.Unlock_Car7, 0);
		LockItem(UnlockKey.Unlock_Car8, 0);
		LockItem(UnlockKey.Unlock_Car9, 0);
		LockItem(UnlockKey.Unlock_Car10, 0);
		LockItem(UnlockKey.Unlock_Car11, 0);
		
		
		LockItem(UnlockKey.Unlock_Track2, 0);
		LockItem(UnlockKey.Unlock_Track3, 0);
		LockItem(UnlockKey.Unlock_Track4, 0);
		LockItem(UnlockKey.Unlock_Track5, 0);
		LockItem(UnlockKey.Unlock_Track6, 0);
		LockItem(UnlockKey.Unlock_Track7, 0);
		LockItem(UnlockKey.Unlock_Track8, 0);
		
		// Car1 and Track1 are unlocked right after each level's locks, so every level starts with
		// one car and one track open.
		UnlockItem(UnlockKey.Unlock_Car1, 0);
		UnlockItem(UnlockKey.Unlock_Track1, 0);
		
		LockItem(UnlockKey.Unlock_Car2, 1);
		LockItem(UnlockKey.Unlock_Car3, 1);
		LockItem(UnlockKey.Unlock_Car4, 1);
		LockItem(UnlockKey.Unlock_Car5, 1);
		LockItem(UnlockKey.Unlock_Car6, 1);
		LockItem(UnlockKey.Unlock_Car7, 1);
		LockItem(UnlockKey.Unlock_Car8, 1);
		LockItem(UnlockKey.Unlock_Car9, 1);
		LockItem(UnlockKey.Unlock_Car10, 1);
		LockItem(UnlockKey.Unlock_Car11, 1);
		
		LockItem(UnlockKey.Unlock_Track2, 1);
		LockItem(UnlockKey.Unlock_Track3, 1);
		LockItem(UnlockKey.Unlock_Track4, 1);
		LockItem(UnlockKey.Unlock_Track5, 1);
		LockItem(UnlockKey.Unlock_Track6, 1);
		LockItem(UnlockKey.Unlock_Track7, 1);
		LockItem(UnlockKey.Unlock_Track8, 1);
		
		UnlockItem(UnlockKey.Unlock_Car1, 1);
		UnlockItem(UnlockKey.Unlock_Track1, 1);
		
		LockItem(UnlockKey.Unlock_Car2, 2);
		LockItem(UnlockKey.Unlock_Car3, 2);
		LockItem(UnlockKey.Unlock_Car4, 2);
		LockItem(UnlockKey.Unlock_Car5, 2);
		LockItem(UnlockKey.Unlock_Car6, 2);
		LockItem(UnlockKey.Unlock_Car7, 2);
		LockItem(UnlockKey.Unlock_Car8, 2);
		LockItem(UnlockKey.Unlock_Car9, 2);
		LockItem(UnlockKey.Unlock_Car10, 2);
		LockItem(UnlockKey.Unlock_Car11, 2);
		
		LockItem(UnlockKey.Unlock_Track2, 2);
		LockItem(UnlockKey.Unlock_Track3, 2);
		LockItem(UnlockKey.Unlock_Track4, 2);
		LockItem(UnlockKey.Unlock_Track5, 2);
		LockItem(UnlockKey.Unlock_Track6, 2);
		LockItem(UnlockKey.Unlock_Track7, 2);
		LockItem(UnlockKey.Unlock_Track8, 2);
		
		UnlockItem(UnlockKey.Unlock_Car1, 2);
		UnlockItem(UnlockKey.Unlock_Track1, 2);
		
		if (CONST.CHEAT_VALUE == 1) 
		{
			UnlockAll();
		}

		//Hiding Pro Version From carChoice
		if( CONST.IS_FULL_VERSION)
		{
			UnHideAll();
		}
		else
		{
			UnHideLite();
		}
	}

	/// <summary>
	/// Builds the key from the enum name and the level, for example Unlock_Track3 at level 2 gives
	/// "Unlock_Track32", and stores 1. When the "wifi" pref is 1, nothing is unlocked and only
	/// KEY_UNLOCKED_TRACK is reset to 0.
	/// </summary>
	public void UnlockItem(UnlockKey itemKey, int diffLevel)
	{
		//For Wifi
		if (PlayerPrefs.GetInt ("wifi", 0) == 1) {

			//Set Unlock Track to none.
			PlayerPrefs.SetInt(CONST.KEY_UNLOCKED_TRACK, 0);
		}
		else{
		
			PlayerPrefs.SetInt (itemKey.ToString () + diffLevel.ToString (), 1);
		}
	}

	/// <summary>
	/// Writes 1 under the "_hide" key, and IsHidden treats 1 as visible.
	/// </summary>
	public void UnHideItem(UnlockKey itemKey)
	{
		PlayerPrefs.SetInt (itemKey.ToString () + "_hide" , 1);
	}

	/// <summary>
	/// Writes 0, which reads the same in IsHidden as a key that was never set.
	/// </summary>
	public void HideItem(UnlockKey itemKey)
	{
		PlayerPrefs.SetInt (itemKey.ToString () + "_hide" , 0);
	}



	/// <summary>
	/// Each bundle check is a separate exact string comparison. BUNDEL1 and BUNDEL2 unlock their
	/// items at all three levels and record a bundle flag. BUNDEL3 switches to the full version. An
	/// unknown id unlocks nothing, but the event below still fires.
	/// </summary>
	public void UnlockBundle(string productIdentifier)
	{

		//BUNDEL1
		if (productIdentifier == CONST.BUNDEL1) 
		{
			
			// With the "wifi" pref at 1, these calls unlock nothing, but KEY_BUNDEL_I is still
			// set.
			UnlockItem(UnlockKey.Unlock_Car8, 0);
			UnlockItem(UnlockKey.Unlock_Car8, 1);
			UnlockItem(UnlockKey.Unlock_Car8, 2);
			
			UnlockItem(UnlockKey.Unlock_Car9, 0);
			UnlockItem(UnlockKey.Unlock_Car9, 1);
			UnlockItem(UnlockKey.Unlock_Car9, 2);
			
			UnlockItem(UnlockKey.Unlock_Track6, 0);
			UnlockItem(UnlockKey.Unlock_Track6, 1);
			UnlockItem(UnlockKey.Unlock_Track6, 2);
			
			PlayerPrefs.SetInt(CONST.KEY_BUNDEL_I, 1);
			
		}
		
		//BUNDEL2
		if (productIdentifier == CONST.BUNDEL2) 
		{
			
			UnlockItem(UnlockKey.Unlock_Car10, 0);
			UnlockItem(UnlockKey.Unlock_Car10, 1);
			UnlockItem(UnlockKey.Unlock_Car10, 2);
			
			UnlockItem(UnlockKey.Unlock_Car11, 0);
			UnlockItem(UnlockKey.Unlock_Car11, 1);
			UnlockItem(UnlockKey.Unlock_Car11, 2);
			
			UnlockItem(UnlockKey.Unlock_Track7, 0);
			UnlockItem(UnlockKey.Unlock_Track7, 1);
			UnlockItem(UnlockKey.Unlock_Track7, 2);
			
			UnlockItem(UnlockKey.Unlock_Track8, 0);
			UnlockItem(UnlockKey.Unlock_Track8, 1);
			UnlockItem(UnlockKey.Unlock_Track8, 2);
			
			PlayerPrefs.SetInt(CONST.KEY_BUNDEL_II, 1);
			
		}

		//BUNDEL3
		if(productIdentifier == CONST.BUNDEL3)
		{
			//Mark Version as Pro
			CONST.MarkFullVersion();
			//UnHide All Items
			UnHideAll();
			// Besides unhiding everything, the full-version purchase turns ads off through the ad
			// adapter.
			MobclixAndroidAdapter.DisableAd();
			IsPurchaseDone = true;
		}
		
		//Handling UI
		
		if(bundleUnlockedEvent != null)
			bundleUnlockedEvent(productIdentifier);



	}

	/// <summary>
	/// Writes 0 under the same key format as UnlockItem, ignoring the "wifi" pref.
	/// </summary>
	public void LockItem(UnlockKey itemKey, int diffLevel)
	{
		PlayerPrefs.SetInt (itemKey.ToString () + diffLevel.ToString (), 0);
	}




	/// <summary>
	/// Returns true for a stored 0 and for a key that was never written, so an item counts as
	/// locked until something writes a nonzero value.
	/// </summary>
	public bool IsLocked(UnlockKey itemKey, int diffLevel)
	{
		int val = PlayerPrefs.GetInt (itemKey.ToString () + diffLevel.ToString (), 0);
		if (val == 0)
			return true;

		return false;
	}

	/// <summary>
	/// Returns true unless the "_hide" key holds a nonzero value, so a new item counts as hidden
	/// until UnHideItem or UnHideAll runs.
	/// </summary>
	public bool IsHidden(UnlockKey itemKey)
	{
		int val = PlayerPrefs.GetInt (itemKey.ToString () + "_hide", 0);
		if (val == 0)
			return true;

		return false;
	}

	public void UnHideAll()
	{

		UnHideItem(UnlockKey.Unlock_Car1);
		UnHideItem(UnlockKey.Unlock_Car2);
		UnHideItem(UnlockKey.Unlock_Car3);
		UnHideItem(UnlockKey.Unlock_Car4);
		UnHideItem(UnlockKey.Unlock_Car5);
		UnHideItem(UnlockKey.Unlock_Car6);
		UnHideItem(UnlockKey.Unlock_Car7);
		UnHideItem(UnlockKey.Unlock_Car8);
		UnHideItem(UnlockKey.Unlock_Car9);
		UnHideItem(UnlockKey.Unlock_Car10);
		UnHideItem(UnlockKey.Unlock_Car11);
		
		
		UnHideItem(UnlockKey.Unlock_Track1);
		UnHideItem(UnlockKey.Unlock_Track2);
		UnHideItem(UnlockKey.Unlock_Track3);
		UnHideItem(UnlockKey.Unlock_Track4);
		UnHideItem(UnlockKey.Unlock_Track5);
		UnHideItem(UnlockKey.Unlock_Track6);
		UnHideItem(UnlockKey.Unlock_Track7);
		UnHideItem(UnlockKey.Unlock_Track8);


	}

	/// <summary>
	/// In the lite build, Car4 to Car7 and Track3 to Track5 are hidden. The items sold in BUNDEL1
	/// and BUNDEL2 (Car8 to Car11, Track6 to Track8) stay visible.
	/// </summary>
	void UnHideLite()
	{
		
		UnHideItem(UnlockKey.Unlock_Car1);
		UnHideItem(UnlockKey.Unlock_Car2);
		UnHideItem(UnlockKey.Unlock_Car3);
		HideItem(UnlockKey.Unlock_Car4);
		HideItem(UnlockKey.Unlock_Car5);
		HideItem(UnlockKey.Unlock_Car6);
		HideItem(UnlockKey.Unlock_Car7);
		UnHideItem(UnlockKey.Unlock_Car8);
		UnHideItem(UnlockKey.Unlock_Car9);
		UnHideItem(UnlockKey.Unlock_Car10);
		UnHideItem(UnlockKey.Unlock_Car11);
		
		
		UnHideItem(UnlockKey.Unlock_Track1);
		UnHideItem(UnlockKey.Unlock_Track2);
		HideItem(UnlockKey.Unlock_Track3);
		HideItem(UnlockKey.Unlock_Track4);
		HideItem(UnlockKey.Unlock_Track5);
		UnHideItem(UnlockKey.Unlock_Track6);
		UnHideItem(UnlockKey.Unlock_Track7);
		UnHideItem(UnlockKey.Unlock_Track8);
		
		
		
	}

	/// <summary>
	/// Compares the string with each enum name in turn and returns the first exact match. Any other
	/// input, including null or a different case, gives Unlock_None.
	/// </summary>
	public UnlockKey NameToKey(string str)
	{
		if(str == UnlockKey.Unlock_Car1.ToString()) return UnlockKey.Unlock_Car1;
		if(str == UnlockKey.Unlock_Car2.ToString()) return UnlockKey.Unlock_Car2;
		if(str == UnlockKey.Unlock_Car3.ToString()) return UnlockKey.Unlock_Car3;
		if(str == UnlockKey.Unlock_Car4.ToString()) return UnlockKey.Unlock_Car4;
		if(str == UnlockKey.Unlock_Car5.ToString()) return UnlockKey.Unlock_Car5;
		if(str == UnlockKey.Unlock_Car6.ToString()) return UnlockKey.Unlock_Car6;
		if(str == UnlockKey.Unlock_Car7.ToString()) return UnlockKey.Unlock_Car7;
		if(str == UnlockKey.Unlock_Car8.ToString()) return UnlockKey.Unlock_Car8;
		if(str == UnlockKey.Unlock_Car9.ToString()) return UnlockKey.Unlock_Car9;
		if(str == UnlockKey.Unlock_Car10.ToString()) return UnlockKey.Unlock_Car10;
		if(str == UnlockKey.Unlock_Car11.ToString()) return UnlockKey.Unlock_Car11;
		
		if(str == UnlockKey.Unlock_Track1.ToString()) return UnlockKey.Unlock_Track1;
		if(str == UnlockKey.Unlock_Track2.ToString()) return UnlockKey.Unlock_Track2;
		if(str == UnlockKey.Unlock_Track3.ToString()) return UnlockKey.Unlock_Track3;
		if(str == UnlockKey.Unlock_Track4.ToString()) return UnlockKey.Unlock_Track4;
		if(str == UnlockKey.Unlock_Track5.ToString()) return UnlockKey.Unlock_Track5;
		if(str == UnlockKey.Unlock_Track6.ToString()) return UnlockKey.Unlock_Track6;
		if(str == UnlockKey.Unlock_Track7.ToString()) return UnlockKey.Unlock_Track7;
		if(str == UnlockKey.Unlock_Track8.ToString()) return UnlockKey.Unlock_Track8;

		return UnlockKey.Unlock_None;

	}


	#region IAB Event Listeners
	
	/// <summary>
	/// Records whether billing is supported. If restoration is enabled, it asks for a restore,
	/// whose result comes back through the restore handlers subscribed in Awake.
	/// </summary>
	void billingSupportedEvent( bool isSupported )
	{
		Debug.Log( "billingSupportedEvent: " + isSupported );
		
		// complete our initialization
		CONST.IS_BILLING_SUPPORTED = isSupported;
		if( CONST.RESTORATION_ENABLED )
		{
			IABAndroid.restoreTransactions();
		}

	}


	void onSdkAvailableEvent( bool isTestMode )
    {
        Debug.Log( "onSdkAvailableEvent. isTestMode: " + isTestMode );        
		// On this path, billing counts as supported as soon as the SDK is reported available,
		// whatever the test mode.
		CONST.IS_BILLING_SUPPORTED = true;
    }


	void onGetUserIdResponseEvent( string userId )
    {
        Debug.Log( "onGetUserIdResponseEvent: " + userId );        
    }
	
	
	void itemDataRequestFailedEvent()
    {
        Debug.Log( "itemDataRequestFailedEvent" );        
    }
	
	
	/// <summary>
	/// Only the counts of the two lists are logged; the item data itself is not stored.
	/// </summary>
	void itemDataRequestFinishedEvent( List<string> unavailableSkus, List<AmazonItem> availableItems )
    {
        Debug.Log( "itemDataRequestFinishedEvent. unavailable skus: " + unavailableSkus.Count + ", avaiable items: " + availableItems.Count );        
    }
	
	

	// listen for the verified purchase signature event
	void purchaseSignatureVerifiedEvent( Hashtable payload )
	{
		// The payload values are only logged here; nothing is unlocked on this event.
		string signedData = payload["signedData"].ToString();
		string signature = payload["signature"].ToString();

		Debug.Log( "purchaseSignatureVerifiedEvent. signedData: " + signedData + ", signature: " + signature );
	}

	// listen for the successful purchase event
	public void purchaseSucceededEvent( string productId, string developerPayload )
	{
		Debug.Log( "purchaseSucceededEvent: " + productId );
		UnlockBundle (productId);

		DoCleanup ();
	}

	void purchaseSuccessfulEvent(AmazonReceipt receipt)
    { 
		Debug.Log( "purchaseSuccessfulEvent: " + receipt );
		// The Amazon receipt's sku is used as the product id, so it has to match the CONST bundle
		// ids for anything to unlock.
		UnlockBundle (receipt.sku);
	

		DoCleanup ();
    }

	// listen for the failed purchase event
	private void purchaseFailedEvent( string productId, string developerPayload )
	{
		DoCleanup ();
		Debug.Log( "purchaseFailedEvent: " + productId );
	}
	
	/// <summary>
	/// The Amazon restore failure raises restorationFailed without calling DoCleanup, unlike the
	/// Google Play restore failure.
	/// </summary>
	void purchaseUpdatesRequestFailedEvent()
    {
        Debug.Log( "purchaseUpdatesRequestFailedEvent" );
	if (restorationFailed != null)
			restorationFailed();
    }
	
	
	/// <summary>
	/// Replays UnlockBundle for every receipt, so bundleUnlockedEvent fires once per receipt before
	/// restorationDone. For revoked skus, only the count is logged.
	/// </summary>
	void purchaseUpdatesRequestSuccessfulEvent( List<string> revokedSkus, List<AmazonReceipt> receipts )
    {
        Debug.Log( "purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count );

		foreach( var receipt in receipts )
		{
			Debug.Log( receipt );
			UnlockBundle(receipt.sku);
		}

		if (restorationDone != null)
			restorationDone();
       

		// KEY_RESTORATION is written only after the done event has run.
		PlayerPrefs.SetInt (CONST.KEY_RESTORATION, 1);
    }

	// listen for the failed purchase event
	private void purchaseFailedEvent( string reason )
	{
		DoCleanup ();
		Debug.Log( "purchaseFailedEvent: " + reason );
	}
	
		
	// listen for the successful restore (the function takes no params)
	void transactionsRestoredEvent()
	{
		DoCleanup ();
		Debug.Log( "transactionsRestoredEvent" );
		if (restorationDone != null)
			restorationDone();
		PlayerPrefs.SetInt (CONST.KEY_RESTORATION, 1);
	}


	// listen for restore failures
	private void transactionRestoreFailedEvent( string error )
	{
		DoCleanup ();
		Debug.Log( "transactionRestoreFailedEvent: " + error );
		if (restorationFailed != null)
			restorationFailed();
	}
		

	/// <summary>
	/// Called by every purchase outcome and by the Google Play restore handlers. It always writes 0
	/// to the "_buy_bundle" pref.
	/// </summary>
	void DoCleanup ()
	{
		PlayerPrefs.SetInt ("_buy_bundle", 0);
	}
	

	#endregion
}
