/*
 * Runs the track selection screen. Awake builds the screen-size-specific UI prefab and reads the
 * drift mode and difficulty. Start wires the buttons, shows the cup panel only in DRIFT_TYPE1,
 * picks the starting track from PlayerPrefs and shows that track's panel, named by the mode string
 * plus a suffix from _trackList. Arrows and horizontal swipes step through eight tracks, skipping
 * any that UnlockManager reports hidden; each step re-checks the lock at the current difficulty,
 * toggles the mode's padlock and calls CONST.InitProperty. Starting an unlocked track stores it
 * and loads its scene, while a locked bundle track offers to open the shop on the matching bundle.
 */
using UnityEngine;
using System.Collections;

public class TrackSelectionController : UIController
{					
	/// <summary>
	/// Track count. Steps wrap modulo this, and it matches the eight suffixes added to _trackList
	/// in Start.
	/// </summary>
	private const int TOTAL_TRACK = 8;
	
	#region Private members
	
	private GameObject uiParentGO = null;
	private GameObject tracksGO = null;
	
	private GameObject cupsPanelGO = null;
	private GameObject crntTrackGO = null;
	private GameObject prevTrackGO = null;	
	
	private GameObject padlockCareer = null;
	private GameObject padlockPractice = null;
	
	private UIButton[] btnList = new UIButton[5];
	
	private SpriteText goldenCupText;	
	private SpriteText silverCupText;
	private SpriteText bronzeCupText;
	
	private string IPHONE_PREFAB = "SETECT_COURSE_480";		
	private string RETINA_PREFAB = "SETECT_COURSE_960";
	private string IPAD_PREFAB = "SETECT_COURSE_1024";	
	private string ANDROID_PREFAB = "SETECT_COURSE_827";
	private string OTHERS_PREFAB = "SETECT_COURSE_827";
	
	/// <summary>
	/// Panel name suffixes in track order. Index i is track i + 1 in the unlock keys and in the
	/// track_N scene names.
	/// </summary>
	private ArrayList _trackList = new ArrayList();
		
	private int _currentIndex = 0;
	/// <summary>
	/// Index shown before the last step; that step hides its panel.
	/// </summary>
	private int _prevIndex = 0;	
	
	private string _currentMode = null;
	
	private string ASSETS_PATH = "Images/track_selection/";
	private GUITexture _bg = null;
	
	/// <summary>
	/// Lock state of the current track at the current difficulty. SyncUnlockLock sets it; OnBack,
	/// OnRaceStart and the popup handlers read it.
	/// </summary>
	private bool _isLocked = false;
	private bool _isHidden = false;
	private UnlockManager _unlockManager;	
	
	private int _diffLevel;	
	private GUILayer guiLayer = null;
	private bool startedTouch = false;
    private Vector2 touchStartPoint	;			
	private Vector2 touchEndPoint;		
	private int touchMinY = 30;
	private int touchMaxY = 200;
	#endregion

	/// <summary>
	/// Unlock keys are this prefix plus the 1-based track number, so index 0 gives Unlock_Track1.
	/// </summary>
	private string strPrefix = "Unlock_Track";
	
	Vector3 _driftLockPos = new Vector3(0.25f, .36f, 0.0f);
	Vector3 _practiceLockPos = new Vector3(0.4f, .35f, 0.0f);	
	
	#region implemented abstract members of UIController

	/// <summary>
	/// Android loads its prefab from Prefabs/UINew. All other UI types load from Prefabs/UI.
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();
		
		if(CONST.GAME_UI == UIType.IPHONE){						
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/" + IPHONE_PREFAB)) as GameObject;		
		}else if(CONST.GAME_UI == UIType.IPHONE4){						
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/" + RETINA_PREFAB)) as GameObject;		
		}else if(CONST.GAME_UI == UIType.IPAD){						
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/" + IPAD_PREFAB)) as GameObject;		
		}else if(CONST.GAME_UI == UIType.ANDROID){							
			uiParentGO = Instantiate(Resources.Load("Prefabs/UINew/" + ANDROID_PREFAB)) as GameObject;
		}else{						
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/" + OTHERS_PREFAB)) as GameObject;		
		}								
		
		float scaleFactor = GameUtil.GetDeltaRatio();
		uiParentGO.transform.localScale = new Vector3(scaleFactor,1,1);
		
		// The mode string is read once here. From then on it selects panel names, which padlock is
		// used and whether cups are shown.
		_currentMode = PlayerPrefs.GetString(CONST.KEY_DRIFT_TYPE, CONST.DEFAULT_DRIFT_TYPE);	
										
		guiLayer = Camera.main.GetComponent("GUILayer") as GUILayer;
		_unlockManager = UnlockManager.GetInstance();
		// Difficulty used for lock checks and for CONST.InitProperty while browsing.
		_diffLevel = PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, 0);
	}

	public override void Start ()
	{
		base.Start ();
		
		GameObject tmpGO = null;				
		
		GameObject uiButtons = GameUtil.FindChildByName(uiParentGO, "UI_BUTTONS");		
		
		tmpGO = GameUtil.FindChildByName(uiButtons, "BUTTON_HIGHSCORES");		
		btnList[0] = tmpGO.GetComponent<UIButton>();
		btnList[0].scriptWithMethodToInvoke = this;
		btnList[0].methodToInvoke = "OnBestScore";
		
		tmpGO = GameUtil.FindChildByName(uiButtons, "BUTTON_LEFTARROW");		
		btnList[1] = tmpGO.GetComponent<UIButton>();
		btnList[1].scriptWithMethodToInvoke = this;
		btnList[1].methodToInvoke = "OnBack";
		
		tmpGO = GameUtil.FindChildByName(uiButtons, "BUTTON_RIGHTARROW");
		btnList[2] = tmpGO.GetComponent<UIButton>();
		btnList[2].scriptWithMethodToInvoke = this;
		btnList[2].methodToInvoke = "OnRaceStart";
		
		tmpGO = GameUtil.FindChildByName(uiButtons, "BUTTON_MAIN_LEFTARROW");
		btnList[3] = tmpGO.GetComponent<UIButton>();
		btnList[3].scriptWithMethodToInvoke = this;
		btnList[3].methodToInvoke = "OnChangeTrackLeft";
		btnList[3].touchScaleFactor = new Vector3(1.5f,1,1.5f);
		
		tmpGO = GameUtil.FindChildByName(uiButtons, "BUTTON_MAIN_RIGHTARROW");
		btnList[4] = tmpGO.GetComponent<UIButton>();
		btnList[4].scriptWithMethodToInvoke = this;
		btnList[4].methodToInvoke = "OnChangeTrackRight";
		btnList[4].touchScaleFactor = new Vector3(1.5f,1,1.5f);

		
		cupsPanelGO = GameUtil.FindChildByName(uiParentGO, "UI_CUPS_PANEL");		
		
		tmpGO = GameUtil.FindChildByName(cupsPanelGO, "TEXT_GOLDEN_CUP");		
		goldenCupText = tmpGO.GetComponent<SpriteText>();
		
		tmpGO = GameUtil.FindChildByName(cupsPanelGO, "TEXT_SILVER_CUP");		
		silverCupText = tmpGO.GetComponent<SpriteText>();
		
		tmpGO = GameUtil.FindChildByName(cupsPanelGO, "TEXT_BRONZE_CUP");		
		bronzeCupText = tmpGO.GetComponent<SpriteText>();			
		
		tracksGO = GameUtil.FindChildByName(uiParentGO, "UI_TRACKS");		
		// All track panels start hidden; only the selected one is shown further down.
		tracksGO.BroadcastMessage("Hide", true);
		
		padlockCareer = GameUtil.FindChildByName(uiParentGO, "UI_PADLOCK_CAREER");		
		padlockPractice = GameUtil.FindChildByName(uiParentGO, "UI_PADLOCK_PRACTICE");		
		// Both padlocks start hidden. SyncUnlockLock shows one if the starting track is locked.
		padlockCareer.SendMessage("Hide", true);
		padlockPractice.SendMessage("Hide", true);		

		if(_currentMode == CONST.DRIFT_TYPE1){					
										
			goldenCupText.Text = CONST.GOLDEN_CUP_PTS.ToString() + " pts";			
			silverCupText.Text = CONST.SILVER_CUP_PTS.ToString() + " pts";			
			bronzeCupText.Text = CONST.BRONZE_CUP_PTS.ToString() + " pts";						
		}else{
			// Outside DRIFT_TYPE1 the whole cup panel is switched off, and UpdateUI leaves its
			// texts alone.
			cupsPanelGO.SetActiveRecursively(false);		
		}		
		
		_trackList.Add("_BEGINNER");
		_trackList.Add("_AMATEUR");
		_trackList.Add("_PRO");
		_trackList.Add("_EXPERT");
		_trackList.Add("_MASTER");
		_trackList.Add("_ENDURANCE");
		_trackList.Add("_AMERICAN");
		_trackList.Add("_JAPAN");
		
		string crntTrackName = null;		
				
		// DRIFT_TYPE2 always resumes the last selected track. Other modes prefer a just-unlocked
		// track (a stored 3 opens on index 3) and fall back to the last selection when the stored
		// value is 0. The key is then reset to 0 so it is used only once.
		if(_currentMode == CONST.DRIFT_TYPE2){
			_currentIndex = PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_TRACK, 0);			
		}else{
			
			_currentIndex = PlayerPrefs.GetInt(CONST.KEY_UNLOCKED_TRACK, 0);			
			if(_currentIndex == 0){
				_currentIndex = PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_TRACK, 0);
			}
			PlayerPrefs.SetInt(CONST.KEY_UNLOCKED_TRACK, 0);
		}
		
		float heightRatio = Screen.height/CONST.BASE_HEIGHT;
		touchMinY = (int)(touchMinY * heightRatio);
		touchMaxY = (int)(touchMaxY * heightRatio);
				
		// The lock state and padlocks are set for the starting index before its panel is shown.
		SyncUnlockLock();
		
		crntTrackName = _currentMode + (string)_trackList[_currentIndex];
		crntTrackGO = GameUtil.FindChildByName(tracksGO, crntTrackName);
		crntTrackGO.SendMessage("Hide", false);
		
		CONST.InitProperty(_diffLevel, _currentIndex);

		Invoke("HideLoadingScreen", 1.0f);	
		
		// UpdateUI runs after InitProperty, so the cup texts show the CONST values as they stand
		// once InitProperty has run for this difficulty and track.
		UpdateUI();
		
		UIMusicController.GetInstance().PlayMusic("intro_loop");		
	}

	/// <summary>
	/// Uses the same swipe rules as the shop screen. A touch on layer 17 ends handling for the
	/// frame, only touches that start inside the scaled vertical band count, and y is ignored. More
	/// than 30 pixels of horizontal travel changes the track, and moving right goes to the previous
	/// one.
	/// </summary>
	public override void Update ()
	{
		for(int i = 0; i < iPhoneInput.touches.Length; ++i){											
			iPhoneTouch touch = iPhoneInput.touches[i];						
			GUIElement guiE = guiLayer.HitTest(touch.position);			
			if (guiE && guiE.gameObject.layer == 17){												
				return;
			}					
									
			if(touch.phase == iPhoneTouchPhase.Began){
				startedTouch = true;									
				touchStartPoint = touch.position;				
			}
			if (touch.phase == iPhoneTouchPhase.Canceled){
				startedTouch = false;			
			}											
			
			if (touch.phase == iPhoneTouchPhase.Ended){								
				if(touchStartPoint.y < touchMaxY && touchStartPoint.y >  touchMinY){			
					touchEndPoint = touch.position;				
					if(startedTouch){
						touchStartPoint.y = 0;
						touchEndPoint.y = 0;
						
						if(Vector2.Distance(touchStartPoint, touchEndPoint) > 30){
							if(touchStartPoint.x < touchEndPoint.x){
								SendMessage("GoToPrev");	
							}else if(touchStartPoint.x > touchEndPoint.x){
								SendMessage("GoToNext");
							}
							break;
						}												
					}
									
					startedTouch = false;								
				}			
			}			
		}		
	}
	
	private void GoToNext(){		
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		
		string crntTrackName = null;
		
		_prevIndex = _currentIndex;
		// Wraps forward: from index 7, ++ gives 8 and 8 % 8 gives 0.
		_currentIndex = (++_currentIndex)%TOTAL_TRACK;		
		
		// Skips hidden tracks by stepping on until UnlockManager reports one that is visible.
		// Example: from index 4 with tracks 6 and 7 hidden, the walk passes indices 5 and 6 and
		// stops on 7.
		_isHidden = _unlockManager.IsHidden(_unlockManager.NameToKey(strPrefix + (_currentIndex + 1) ));
		while(_isHidden){
			_currentIndex = (++_currentIndex)%TOTAL_TRACK;
			_isHidden = _unlockManager.IsHidden(_unlockManager.NameToKey(strPrefix + (_currentIndex + 1) ));			
			if(_currentIndex == TOTAL_TRACK){
				break;
			}
		}
		
		// The new panel is shown first, then the panel at _prevIndex is hidden.
		crntTrackName = _currentMode + (string)_trackList[_currentIndex];
		crntTrackGO = GameUtil.FindChildByName(tracksGO, crntTrackName);
		crntTrackGO.SendMessage("Hide", false);
		
		crntTrackName = _currentMode + (string)_trackList[_prevIndex];
		prevTrackGO = GameUtil.FindChildByName(tracksGO, crntTrackName);
		prevTrackGO.SendMessage("Hide", true);			
		
		// The lock state, padlocks, CONST properties and cup texts are refreshed for the new
		// index, in that order.
		SyncUnlockLock();		
		
		CONST.InitProperty(_diffLevel, _currentIndex);
		UpdateUI();
		
		Debug.Log(_currentIndex);
		Debug.Log(_isHidden);
	}
	
	private void GoToPrev(){
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		
		string crntTrackName = null;
				
		_prevIndex = _currentIndex;		
		// Adding TOTAL_TRACK keeps the result non-negative: from 0, -1 + 8 = 7.
		_currentIndex = (--_currentIndex + TOTAL_TRACK)%TOTAL_TRACK;
		
		// Walks backwards past hidden tracks, the same way GoToNext walks forwards.
		_isHidden = _unlockManager.IsHidden(_unlockManager.NameToKey(strPrefix + (_currentIndex + 1) ));
		while(_isHidden){
			_currentIndex = (--_currentIndex + TOTAL_TRACK)%TOTAL_TRACK;
			_isHidden = _unlockManager.IsHidden(_unlockManager.NameToKey(strPrefix + (_currentIndex + 1) ));
			// Track 1, at index 0, is never hidden, so the walk stops there at the latest.
			if(_currentIndex == 0){
				break;
			}
		}
					
		crntTrackName = _currentMode + (string)_trackList[_currentIndex];	
		crntTrackGO = GameUtil.FindChildByName(tracksGO, crntTrackName);		
		crntTrackGO.SendMessage("Hide", false);		

		crntTrackName = _currentMode + (string)_trackList[_prevIndex];
		prevTrackGO = GameUtil.FindChildByName(tracksGO, crntTrackName);
		prevTrackGO.SendMessage("Hide", true);
		
		SyncUnlockLock();		
		
		CONST.InitProperty(_diffLevel, _currentIndex);
		UpdateUI();	
		
		Debug.Log(_currentIndex);
		Debug.Log(_isHidden);
	}			
	
	/// <summary>
	/// Checks the lock for the current track at _diffLevel. An unlocked track hides both padlocks.
	/// A locked one shows the career padlock in DRIFT_TYPE1 and the practice padlock in any other
	/// mode, leaving the other padlock as it is.
	/// </summary>
	private void SyncUnlockLock(){						
		_isLocked = _unlockManager.IsLocked(_unlockManager.NameToKey(strPrefix + (_currentIndex+1)), _diffLevel);		
		
		if(_isLocked == false){
			padlockCareer.SendMessage("Hide", true);
			padlockPractice.SendMessage("Hide", true);											
		}else{								
			if(_currentMode == CONST.DRIFT_TYPE1){
				padlockCareer.SendMessage("Hide", false);				
			}else{
				padlockPractice.SendMessage("Hide", false);
			}
		}		
	}		
	
	/// <summary>
	/// Writes the three cup thresholds only in DRIFT_TYPE1.
	/// </summary>
	private void UpdateUI(){
		
		if(_currentMode == CONST.DRIFT_TYPE1){									
			goldenCupText.Text = CONST.GOLDEN_CUP_PTS.ToString() + " pts";			
			silverCupText.Text = CONST.SILVER_CUP_PTS.ToString() + " pts";			
			bronzeCupText.Text = CONST.BRONZE_CUP_PTS.ToString() + " pts";						
		}		
	}
	
	/// <summary>
	/// Returns null when no Texture exists at Images/track_selection/ plus the given name.
	/// </summary>
	Texture LoadTexture (string fileName)
	{			
		print(fileName);
		
		string assetPath = ASSETS_PATH + fileName;
		
		return (Texture)Resources.Load(assetPath, typeof(Texture));		
	}  	

	/// <summary>
	/// The track is remembered only when it is unlocked, so this key never makes the next visit
	/// open on a locked track.
	/// </summary>
	public void OnBack(){		
		if(_isLocked == false){
			PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_TRACK, _currentIndex);	
		}											
		PlaySoundById(UISound.SELECT_SOUND);				
		StartCoroutine(LoadLevelByName(CONST.CAR_SELECTION));		
	}
	
	/// <summary>
	/// If the track is locked, plays the locked sound, then shows an info popup for non-bundle
	/// tracks or a yes/no popup for bundle tracks; the yes/no answer goes to OnPopUpDMCCShop. If it
	/// is unlocked, maps the index to its scene and key, stores them and loads the scene.
	/// </summary>
	public void OnRaceStart(){				
		string lockMsg = null;
		
		if(_isLocked){
						
			lockMsg = GetLockedMsg(_currentIndex);			
			PlaySoundById(UISound.LOCKED_SOUND);
			
			if(IsBundleTrack(_currentIndex) == false){
				PopUpManager.GetInstance().ShowInfoPopUp(lockMsg, gameObject, "OnPopUpClose", PopUpTitleId.PopUp_Title_Locked);				
			}else{				
				PopUpManager.GetInstance().ShowYesNoPopUp(lockMsg, gameObject, "OnPopUpDMCCShop", PopUpTitleId.PopUp_Title_Locked);						
			}			
		}else{		
									
			PlaySoundById(UISound.SELECT_SOUND);			
			string keyTrackName = null;
			string loadedTrackName = null;
			
			// Index i loads scene track_(i+1) with the matching CONST track key. Index 7, and any
			// value outside 0 to 6, falls through to track_8.
			if(_currentIndex == 0){										
				loadedTrackName = "track_1";			
				keyTrackName = CONST.TRACK1;
				
			}else if(_currentIndex == 1){								
				loadedTrackName = "track_2";			
				keyTrackName = CONST.TRACK2;
			}else if(_currentIndex == 2){												
				loadedTrackName = "track_3";			
				keyTrackName = CONST.TRACK3;
			}else if(_currentIndex == 3){								
				loadedTrackName = "track_4";			
				keyTrackName = CONST.TRACK4;
			}else if(_currentIndex == 4){								
				loadedTrackName = "track_5";			
				keyTrackName = CONST.TRACK5;
			}else if(_currentIndex == 5){					
				loadedTrackName = "track_6";						
				keyTrackName = CONST.TRACK6;
			}else if(_currentIndex == 6){
				loadedTrackName = "track_7";			
				keyTrackName = CONST.TRACK7;
			}else {
				loadedTrackName = "track_8";			
				keyTrackName = CONST.TRACK8;
			}												
			
			// Music is stopped and flagged off before the scene changes.
			PlayerPrefs.SetInt("_stop_music", 1);
			UIMusicController.GetInstance().StopAudio();									
																
			int _camLevel = PlayerPrefs.GetInt(CONST.KEY_CAMERA_LEVEL, 0);
			CONST.InitCameraProperty(_camLevel);
			
			// Re-reads the difficulty into a local that shadows the field, then sets the CONST
			// properties for the race.
			int _diffLevel = PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, 0);
			CONST.InitProperty(_diffLevel, _currentIndex);
									
			// The current index is saved as both the last selection and the track index, along
			// with the scene name and track key, before the scene loads.
			PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_TRACK, _currentIndex);			
			PlayerPrefs.SetInt(CONST.KEY_TRACK_INDEX, _currentIndex);
			PlayerPrefs.SetString(CONST.KEY_LOADED_TRACK, loadedTrackName);
			PlayerPrefs.SetString(CONST.KEY_TRACK_NAME, keyTrackName);
								
			StartCoroutine(LoadLevelByName(loadedTrackName));
		}
	}
	
	/// <summary>
	/// Indices 1 to 4 get their own locked text. After that GetBundleIndex decides: index 5 gets
	/// the first bundle's text, and every other index that reaches this point (0, 6 and 7 included)
	/// gets the second bundle's.
	/// </summary>
	string GetLockedMsg(int index){			
		if(index == 1){						
			return PopUpBodyText.LockedTrack02;
		}else if(index == 2){						
			return PopUpBodyText.LockedTrack03;
		}else if(index == 3){						
			return PopUpBodyText.LockedTrack04;	
		}else if(index == 4){						
			return PopUpBodyText.LockedTrack05;	
		}else if(GetBundleIndex(index) == 0){				
			return PopUpBodyText.TrackBundle1Info;	
		}else if(GetBundleIndex(index) == 1){				
			return PopUpBodyText.TrackBundle2Info;	
		}				
		return null;
	}
	
	public void OnChangeTrackLeft(){		
		SendMessage("GoToPrev");		
	}
	
	public void OnChangeTrackRight(){		
		SendMessage("GoToNext");
	}
	
	/// <summary>
	/// Saves the current index under both keys before opening the leaderboard scene.
	/// </summary>
	public void OnBestScore(){				
		PlaySoundById(UISound.SELECT_SOUND);
		
		PlayerPrefs.SetInt(CONST.KEY_TRACK_INDEX, _currentIndex);
		PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_TRACK, _currentIndex);
		StartCoroutine(LoadLevelByName(CONST.LEADER_BOARD));
	}
	#endregion
	
	#region Events
	/// <summary>
	/// Shows the mode's padlock again when a popup closes while the track is still locked.
	/// </summary>
	void OnPopUpClose(PopUpResponse pType){
		print(pType + " Loack State: " + _isLocked);
		if(_isLocked){
			if(_currentMode == CONST.DRIFT_TYPE1){
				padlockCareer.SendMessage("Hide", false);						
			}else{
				padlockPractice.SendMessage("Hide", false);						
			}
		}
	}
	
	/// <summary>
	/// Indices 5, 6 and 7 are the bundle tracks, the ones a locked tap offers to buy.
	/// </summary>
	private bool IsBundleTrack(int trackIndex){
		if(trackIndex == 5 || trackIndex == 6 || trackIndex == 7){
			return true;
		}
		
		return false;		
	}
	
	/// <summary>
	/// Index 5 maps to bundle 0 and any other index to bundle 1. This matches the shop's order of
	/// endurance, then ultimate.
	/// </summary>
	private int GetBundleIndex(int index){
		if(index == 5){
			return 0;
		}else{
			return 1;
		}
	}
	
	/// <summary>
	/// Yes stores the bundle index under CONST.KEY_BUNDEL_ID, which ShopController.Start reads to
	/// open on that bundle, then loads the shop. Any other answer restores the padlock the same way
	/// OnPopUpClose does.
	/// </summary>
	private void OnPopUpDMCCShop(PopUpResponse pType){
		print(pType);
		if(pType == PopUpResponse.PopUp_Yes){
			PlayerPrefs.SetInt(CONST.KEY_BUNDEL_ID, GetBundleIndex(_currentIndex));
			StartCoroutine(LoadLevelByName(CONST.DMC_SHOP));		
		}else{						
			if(_isLocked){
				if(_currentMode == CONST.DRIFT_TYPE1){
					padlockCareer.SendMessage("Hide", false);						
				}else{
					padlockPractice.SendMessage("Hide", false);						
				}
			}			
		}
	}
	#endregion
}
