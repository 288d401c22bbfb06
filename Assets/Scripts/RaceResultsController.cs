/*
 * Shows the results screen after a race. Awake loads a layout prefab chosen by UI type and reads
 * the race figures from PlayerPrefs, then Start fills either the drift-mode or the practice-mode
 * text group and saves updated totals. In drift mode with time left, Update first counts the
 * remaining time down at ten times real speed. UnlockItems then runs as a step machine on
 * unlockStep: the info popups' callbacks call it again, moving through the cup message, car
 * unlock, bonus car or track unlock, and a leaderboard offer. Accepting that offer sets a flag
 * that FixedUpdate turns into an on-screen keyboard for the player's name.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class RaceResultsController : UIController {
	private const string ASSETS_PATH = "Images/race_results/";
	
	private GameObject uiParentGO;
	
	private UIStateToggleBtn uiTitle;
	private UIStateToggleBtn panelBG;
	private UIStateToggleBtn panelTitle;
	
	/// <summary>
	/// Must be assigned before Awake runs, because Awake scales it and finds the edit and submit
	/// buttons and the name and score texts among its children.
	/// </summary>
	public GameObject leaderBoardPopUp;
	
	private UIButton btnEdit;
	private UIButton btnSubmit;
	
	private SpriteText leaderBoardName;
	private SpriteText leaderBoardScore;
	
	private string _trackName;
	private string _driftType;
	private float _raceScore;
	/// <summary>
	/// Read once in Awake, then reduced each frame by Update during the countdown, where it ends
	/// below zero.
	/// </summary>
	private float _raceTimeLeft;
	private float _raceBestCombo;
	private float _raceTopSpeed;
	private float _raceStartTime;
	private float _raceEndTime;
	private long _careerTotal;
	/// <summary>
	/// Set only in drift mode as score plus 100 per whole second left. In practice mode it stays 0,
	/// so UnlockItems compares 0 against the cup thresholds and Start saves 0 as the race score.
	/// </summary>
	private float _raceTotal;
	private int _diffLevel;
	
	private GameObject dirftModeTexts;
	private GameObject practiceModeTexts;
	
	private SpriteText _bronzeCupText;
	private SpriteText _currentTotalText;
	private SpriteText _goldenCupText;
	private SpriteText _raceTotalText;
	private SpriteText _scoreText;
	private SpriteText _silverCupText;
	private SpriteText _timeLeftText;
	
	private SpriteText _comboText;
	private SpriteText _timeText;
	private SpriteText _topSpeedText;
		
	/// <summary>
	/// While true, Update drains _raceTimeLeft and refreshes the time text; it is cleared once the
	/// time passes below zero.
	/// </summary>
	private bool _doTimerSimulation;
	
	private UnlockManager _unlockManager;
	private GameObject _rollingSound;
	
	/// <summary>
	/// Only indices 0 to 2 are filled in Awake: back, continue and high scores.
	/// </summary>
	private UIButton[] btnList = new UIButton [5];
	/// <summary>
	/// Starts true so the navigation buttons only play the locked sound. It is cleared on the first
	/// UnlockItems call, or in Start when the previous scene was the leaderboard.
	/// </summary>
	private bool _buttonLocked = true;
	
	private string IPHONE_PREFAB 	= "RACE_RESULTS_480";
	private string RETINA_PREFAB 	= "RACE_RESULTS_960";
	private string IPAD_PREFAB 		= "RACE_RESULTS_1024";
	private string ANDROID_PREFAB		= "RACE_RESULTS_827";
	private string OTHERS_PREFAB		= "RACE_RESULTS_827";
	
	private string textInput = "Enter Name";
	/// <summary>
	/// Set by OnPopUpLeaderBoard and OnEdit and cleared by FixedUpdate on its next step, so the
	/// keyboard opens once per request.
	/// </summary>
	private bool openKeyBoard = false;
	private iPhoneKeyboard keyboard;
	
	/// <summary>
	/// Position in the UnlockItems sequence. It is raised before each popup is shown, so the
	/// popup's callback re-enters at the next step; some branches raise it twice to skip a step.
	/// </summary>
	private int unlockStep=0;
	
	override public void Awake(){
		base.Awake();
		
		// The Android layout is loaded from the UINew folder; any other unmatched UI type falls
		// back to the same prefab name under UI.
		if(CONST.GAME_UI == UIType.IPHONE)
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/"+IPHONE_PREFAB)) as GameObject;
		else if(CONST.GAME_UI == UIType.RETINA)
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/"+RETINA_PREFAB)) as GameObject;
		else if(CONST.GAME_UI == UIType.IPAD)
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/"+IPAD_PREFAB)) as GameObject;
		else if(CONST.GAME_UI == UIType.ANDROID)
			uiParentGO = Instantiate(Resources.Load("Prefabs/UINew/"+ANDROID_PREFAB)) as GameObject;
		else
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/"+OTHERS_PREFAB)) as GameObject;
		//adjust in case of tablet
		float ratio = GameUtil.GetDeltaRatio();
		
		// Only the x axis is stretched by the ratio; y and z stay at 1.
		uiParentGO.transform.localScale = new Vector3(ratio, 1, 1);
		leaderBoardPopUp.transform.localScale = new Vector3(ratio, 1, 1);
		
		GameObject uiButtonGO 	= GameUtil.FindChildByName(leaderBoardPopUp, "UI_BUTTONS");
		GameObject btnEditGO 	= null;
		GameObject btnSubmitGO 	= null;
		GameObject	nameText 	= null;
		GameObject	scoreText 	= null;
		
		btnEditGO	= GameUtil.FindChildByName(uiButtonGO, "BUTTON_EDIT");
		btnEdit		= btnEditGO.GetComponent<UIButton>();
		// methodToInvoke names a handler on this class as a string, so renaming OnEdit, OnSubmit
		// or the three touch handlers below requires changing these strings as well.
		btnEdit.scriptWithMethodToInvoke = this;
		btnEdit.methodToInvoke = "OnEdit";
		
		btnSubmitGO	= GameUtil.FindChildByName(uiButtonGO, "BUTTON_SUBMIT");
		btnSubmit		= btnSubmitGO.GetComponent<UIButton>();
		btnSubmit.scriptWithMethodToInvoke = this;
		btnSubmit.methodToInvoke = "OnSubmit";
		
		nameText 	= GameUtil.FindChildByName(leaderBoardPopUp, "LEADERBOARD_NAME");
		leaderBoardName	= nameText.GetComponent<SpriteText>();
		
		scoreText	= GameUtil.FindChildByName(leaderBoardPopUp, "LEADERBOARD_SCORE");
		leaderBoardScore = scoreText.GetComponent<SpriteText>();
		
		
		GameObject buttonGO = null;
				
		GameObject uiParentButtonGO = GameUtil.FindChildByName(uiParentGO, "UI_BUTTONS");
				
		buttonGO = GameUtil.FindChildByName(uiParentButtonGO, "BUTTON_LEFTARROW");
		btnList[0] = buttonGO.GetComponent<UIButton>();
		btnList[0].scriptWithMethodToInvoke = this;
		btnList[0].methodToInvoke = "OnBackButtonTouch";
		
		buttonGO = GameUtil.FindChildByName(uiParentButtonGO, "BUTTON_RIGHTARROW");
		btnList[1] = buttonGO.GetComponent<UIButton>();
		btnList[1].scriptWithMethodToInvoke = this;
		btnList[1].methodToInvoke = "OnContinueButtonTouch";
		
		buttonGO = GameUtil.FindChildByName(uiParentButtonGO, "BUTTON_HIGHSCORES");
		btnList[2] = buttonGO.GetComponent<UIButton>();
		btnList[2].scriptWithMethodToInvoke = this;
		btnList[2].methodToInvoke = "OnLeaderBoardButtonTouch";
		
		//panel
		GameObject uiScorePanelGO = GameUtil.FindChildByName(uiParentGO, "UI_SCORE_PANEL");
		panelBG = uiScorePanelGO.GetComponent<UIStateToggleBtn>();
		// The panel serves only to switch background images by state name in Start, so it is made
		// non-interactive.
		panelBG.controlIsEnabled = false;

		//ui title
		GameObject uiTitleGO = GameUtil.FindChildByName(uiParentGO, "UI_TITLE_RESULTS");
		uiTitle = uiTitleGO.GetComponent<UIStateToggleBtn>();
		
		//panel title		
		GameObject panelTitleGO = GameUtil.FindChildByName(uiScorePanelGO, "PANEL_TITLE");
		panelTitle = panelTitleGO.GetComponent<UIStateToggleBtn>();
		
		dirftModeTexts = GameUtil.FindChildByName(uiScorePanelGO, "TEXT_DRIFT_RESULT");
		practiceModeTexts = GameUtil.FindChildByName(uiScorePanelGO, "TEXT_PRACTICE_RESULT");
		
		// Missing keys fall back to the given defaults, so a scene opened without a finished race
		// shows zeros.
		_trackName 		= PlayerPrefs.GetString(CONST.KEY_TRACK_NAME, CONST.DEFAULT_TRACK);
		_driftType 		= PlayerPrefs.GetString(CONST.KEY_DRIFT_TYPE, CONST.DEFAULT_DRIFT_TYPE);
		_diffLevel		= PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, 0);
		
		_raceScore		= PlayerPrefs.GetFloat(CONST.KEY_RACE_SCORE, 0);
		_raceTimeLeft 	= PlayerPrefs.GetFloat(CONST.KEY_RACE_TIME_LEFT, 0);
		_raceBestCombo	= PlayerPrefs.GetFloat(CONST.KEY_RACE_BEST_COMBO, 0);
		_raceTopSpeed	= PlayerPrefs.GetInt(CONST.KEY_RACE_TOP_SPEED, 0);
		_raceStartTime	= PlayerPrefs.GetFloat(CONST.KEY_RACE_START_TIME, 0);
		_raceEndTime	= PlayerPrefs.GetFloat(CONST.KEY_RACE_END_TIME, 0);
		// The career total is kept per difficulty under the key name followed by the level; for
		// example, level 2 reads the key with "2" appended. It is stored as a float and truncated
		// to long here.
		_careerTotal	= (long)PlayerPrefs.GetFloat(CONST.KEY_CAREER_TOATL + _diffLevel.ToString(), 0);
		
		// Only the group for the current drift type is looked up and the other one is deactivated,
		// so the other group's fields stay null; Start, Update and FixedUpdate must branch on the
		// same drift type test before using them.
		if(_driftType == CONST.DRIFT_TYPE1)
		{
			_bronzeCupText 			= GameUtil.FindChildByName(dirftModeTexts, "bronze_cup_text").GetComponent<SpriteText>();
			_currentTotalText 		= GameUtil.FindChildByName(dirftModeTexts, "current_total_text").GetComponent<SpriteText>();
			_goldenCupText 			= GameUtil.FindChildByName(dirftModeTexts, "golden_cup_text").GetComponent<SpriteText>();
			_raceTotalText 			= GameUtil.FindChildByName(dirftModeTexts, "race_total_text").GetComponent<SpriteText>();
			_scoreText 				= GameUtil.FindChildByName(dirftModeTexts, "score_text").GetComponent<SpriteText>();
			_silverCupText 			= GameUtil.FindChildByName(dirftModeTexts, "silver_cup_text").GetComponent<SpriteText>();
			_timeLeftText 			= GameUtil.FindChildByName(dirftModeTexts, "time_left_text").GetComponent<SpriteText>();
			
			practiceModeTexts.SetActiveRecursively(false);
		}
		else
		{
			_comboText				= GameUtil.FindChildByName(practiceModeTexts, "combo_text").GetComponent<SpriteText>();
			_timeText 				= GameUtil.FindChildByName(practiceModeTexts, "time_text").GetComponent<SpriteText>();
			_topSpeedText 			= GameUtil.FindChildByName(practiceModeTexts, "top_speed_text").GetComponent<SpriteText>();
			
			dirftModeTexts.SetActiveRecursively(false);
		}
		
		_unlockManager = UnlockManager.GetInstance();
	
		// The popup starts hidden. Hide with true hides it and with false shows it, and
		// DontRequireReceiver lets children without a Hide method ignore the message.
		leaderBoardPopUp.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
	}
	
	//update text and images
	override public void Start(){
		base.Start();
		
		UIMusicController.GetInstance().PlayMusic("intro_loop");
		
		Invoke("HideLoadingScreen",1f);
		
		if(!CONST.IS_FULL_VERSION)
			MobclixAndroidAdapter.HideAllAd();
		
		// The toggle states are found by name, so the prefab needs states named "panel_" and
		// "uiTitle_" plus each drift type value, and one panel-title state per track name.
		string panelName = "panel_"+_driftType;
		panelBG.SetToggleState(panelName);
		
		panelName = "uiTitle_"+_driftType;
		uiTitle.SetToggleState(panelName);
		
		panelTitle.SetToggleState(_trackName);
		
		string prev_scene = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, CONST.MAIN_MENU);
		
		if(_driftType == CONST.DRIFT_TYPE1)
		{
			_scoreText.Text	= _raceScore.ToString();
			_timeLeftText.Text = GameUtil.getFormattedTime(_raceTimeLeft, false);
			
			_goldenCupText.Text	= CONST.GOLDEN_CUP_PTS.ToString()+" pts";
			_silverCupText.Text	= CONST.SILVER_CUP_PTS.ToString()+" pts";
			_bronzeCupText.Text	= CONST.BRONZE_CUP_PTS.ToString()+" pts";
			
			// Example: a score of 5000 with 12.7 seconds left gives (int)12.7 = 12, so the total
			// is 5000 + 1200 = 6200. The current total shown on screen adds only the raw score to
			// the career total, while the value saved at the end of Start adds _raceTotal.
			_raceTotal			= _raceScore + ((int)_raceTimeLeft * 100);
			long currentTotal	= (long)(_careerTotal + _raceScore);
			
			if(prev_scene != CONST.LEADER_BOARD)	//come from race
			{
				if(_raceTimeLeft > 0) 
				{
					// The totals stay blank until Update finishes the countdown. The rolling sound
					// object is destroyed there when the time runs out.
					_doTimerSimulation = true;

					_raceTotalText.Text				= string.Empty;
					_currentTotalText.Text				= string.Empty;
					
					_rollingSound = Instantiate(Resources.Load("Prefabs/UI/RollingSoundPref")) as GameObject;
				}
				else					//time up
				{
					_raceTotalText.Text				= _raceTotal.ToString();
					_currentTotalText.Text				= currentTotal.ToString();
					
					// With no time to count down, the totals are shown at once and the unlock
					// sequence starts after two seconds.
					Invoke("UnlockItems",2f);
				}
			}
			else				//come from leaderboard
			{
				// Coming back from the leaderboard, the unlock sequence is not replayed, so
				// buttons are enabled at once; the stored career total already holds this race.
				_buttonLocked = false;
				_raceTotalText.Text				= _raceTotal.ToString();
				_currentTotalText.Text				= _careerTotal.ToString();
			}
		}
		else
		{
			// Practice mode shows the elapsed race time instead of a score breakdown.
			float allTime = _raceEndTime - _raceStartTime;
			
			_comboText.Text = _raceBestCombo.ToString() +" PTS";
			_timeText.Text	= GameUtil.getFormattedTime(allTime, false);
			_topSpeedText.Text	= _raceTopSpeed.ToString()+" MPH";
						
			if(prev_scene != CONST.LEADER_BOARD)	//come from race
			{
				// Practice mode waits four seconds before starting the unlock sequence.
				Invoke("UnlockItems",4f);
			}
			else				//come from leaderboard
			{
				_buttonLocked = false;
			}
		}
		
		// Clearing the time left means a later load of this scene, such as the return from the
		// leaderboard, reads 0 and skips the countdown.
		PlayerPrefs.SetInt(CONST.KEY_SUBMIT_SCORE, 0);
		PlayerPrefs.SetFloat(CONST.KEY_RACE_TIME_LEFT, 0);
		
		if(prev_scene != CONST.LEADER_BOARD)
		{
			// On the return from the leaderboard, this saved total becomes _raceScore; with 0 time
			// left it reproduces the same _raceTotal, for example 6200 again. The career total is
			// only increased on arrival from a race, so it is not added twice.
			PlayerPrefs.SetFloat(CONST.KEY_RACE_SCORE, _raceTotal);
			
			PlayerPrefs.SetFloat(CONST.KEY_CAREER_TOATL + _diffLevel.ToString(), _careerTotal+_raceTotal);
		}
	}
	
	public void FixedUpdate() {
		if (openKeyBoard){
			openKeyBoard = false;
			iPhoneKeyboard.autorotateToLandscapeRight = true;
	    	// The keyboard is pre-filled with the last saved name, or "Enter Name" if there is
	    	// none.
	    	textInput 	= PlayerPrefs.GetString(CONST.KEY_PLAYER_NAME, "Enter Name");
	    	
	    	keyboard 	= iPhoneKeyboard.Open (textInput, iPhoneKeyboardType.ASCIICapable);
    	}
    	
    	if (keyboard != null && keyboard.done){

            textInput = keyboard.text;
            print ("Keyboard Text: "+textInput);
            
            leaderBoardPopUp.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
            
            string nameStr = string.Empty;
            // Splitting on runs of non-word characters and joining the pieces strips spaces and
            // punctuation: "ab cd!" becomes "ab", "cd" and an empty string, giving "abcd". Input
            // made only of such characters leaves nameStr empty, so "Not_Valid_Name" is used
            // instead.
            string[] textSegments = Regex.Split( textInput, @"\W+" );
			foreach( string aString in textSegments ) {
				
				print(aString);
				if(aString.Length > 0)
				{
					nameStr += aString;
				}
			}
			
			if(nameStr.Length > 0)
			{
				textInput = nameStr;
			}
			else
			{
				textInput = "Not_Valid_Name";
			}
            
            leaderBoardName.Text = textInput;
            
            // The leaderboard entry shows the drift total in drift mode and the best combo in
            // practice mode.
            if(_driftType == CONST.DRIFT_TYPE1)
				leaderBoardScore.Text = _raceTotal.ToString();
			else
				leaderBoardScore.Text = _raceBestCombo.ToString();
            
            // Saved so the next keyboard opening starts with this name.
            PlayerPrefs.SetString(CONST.KEY_PLAYER_NAME, textInput);
            
            // Dropping the keyboard reference stops its done state from being handled again on the
            // next step.
            keyboard = null;
        }
    }
	
	override public void Update() {
		if(_doTimerSimulation)
		{
			// The countdown runs at ten times real time: 12.7 seconds left takes about 1.27 real
			// seconds.
			_raceTimeLeft = _raceTimeLeft - (Time.deltaTime*10);
			
			// The text is refreshed only while the value is non-negative, so the last value shown
			// is the last non-negative one and no negative time appears.
			if(_raceTimeLeft >=0 )
			{
				_timeLeftText.Text = GameUtil.getFormattedTime(_raceTimeLeft, false);
			}
			else
			{	
				// These totals match Start's time-up branch, so both paths show the same figures
				// before the unlock sequence starts.
				long currentTotal	= (long)(_careerTotal + _raceScore);
				_raceTotalText.Text				= _raceTotal.ToString();
				_currentTotalText.Text				= currentTotal.ToString();
				
				_doTimerSimulation = false;
				
				Invoke("UnlockItems",2f);
				Destroy(_rollingSound);
				
			}
		}
	}

	private void UnlockItems(){
		
		_buttonLocked = false;
		
		// When "wifi" is 1, only the buttons are unlocked; every cup popup, unlock and leaderboard
		// offer is skipped.
		if(PlayerPrefs.GetInt("wifi",0) == 1)
		{
			return;
		}
		
		//Congrats Gold cup Picture
		if(_raceTotal >= CONST.GOLDEN_CUP_PTS)
		{
			// Gold steps are: 0 first-place message, 1 car unlock, 2 bonus car or track unlock, 3
			// leaderboard offer. At step 4 or above no branch matches and a call only unlocks the
			// buttons.
			if(unlockStep == 0)
			{
				unlockStep++;
				PopUpManager.GetInstance().ShowInfoPopUp(PopUpBodyText.FirstPlace, gameObject, "OnPopUpDone", PopUpTitleId.PopUp_Title_Position);
			}
			else if(unlockStep == 1)
			{
				unlockStep++;
				
				// In the lite build's end state, the step is raised a second time, so the re-entry
				// after UnlockCar goes to step 3 and skips the bonus car and track step.
				if(IsLiteGameOver())
				{
					PlayerPrefs.SetInt(CONST.KEY_SHOW_CONGRATS+_diffLevel, 1);
					unlockStep++;
					UnlockCar();
				}
				else
				{
					UnlockCar();
				}
				
			}
			else if(unlockStep == 2)
			{
				unlockStep++;
				
				// The bonus-car popup's callback re-enters at step 3. UnlockTrack instead either
				// shows its own popup or calls UnlockItems directly, which also lands on step 3.
				if(CanUnlockBonusCar())
				{
					PlayerPrefs.SetInt(CONST.KEY_SHOW_CONGRATS+_diffLevel, 1);
					_unlockManager.UnlockItem(UnlockKey.Unlock_Car7, _diffLevel);
					PopUpManager.GetInstance().ShowInfoPopUp(PopUpBodyText.UnlockedBonusCar,gameObject, "OnPopUpDoneForGameEnd", PopUpTitleId.PopUp_Title_Unlocked);
				}
				else
				{
					UnlockTrack();
				}
			}
			else if(unlockStep == 3)
			{
				unlockStep++;
				PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.SubmitScore, gameObject, "OnPopUpLeaderBoard", PopUpTitleId.PopUp_Title_LeaderBoard);
			}
		}
		else if(_raceTotal >= CONST.SILVER_CUP_PTS || _raceTotal >= CONST.BRONZE_CUP_PTS)
		{
			//Congrats Silver or Bronze cup Picture
			if(unlockStep == 0)
			{
				unlockStep++;
				if(_raceTotal < CONST.SILVER_CUP_PTS)
				{
					PopUpManager.GetInstance().ShowInfoPopUp(PopUpBodyText.ThirdPlace, gameObject, "OnPopUpDone", PopUpTitleId.PopUp_Title_Position);
				}
				else
				{
					PopUpManager.GetInstance().ShowInfoPopUp(PopUpBodyText.SecondPlace, gameObject, "OnPopUpDone", PopUpTitleId.PopUp_Title_Position);
				}
			}
			else if(unlockStep == 1)
			{
				unlockStep++;
				// For track 2 in the lite build, the step is raised twice and the leaderboard
				// offer is shown at once. Its callback does not call UnlockItems, so the sequence
				// ends there.
				if(_trackName == CONST.TRACK2 && !CONST.IS_FULL_VERSION)
				{
					unlockStep++;
					PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.SubmitScore, gameObject, "OnPopUpLeaderBoard", PopUpTitleId.PopUp_Title_LeaderBoard);
				}
				else
				{
					UnlockTrack();
				}
			}
			else if(unlockStep == 2)
			{
				unlockStep++;
				PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.SubmitScore, gameObject, "OnPopUpLeaderBoard", PopUpTitleId.PopUp_Title_LeaderBoard);
			}
		}
		else	//Not Finished
		{
			// Finish type 0 means the time ran out. In drift mode that offers a retry; in practice
			// mode the best combo can still be submitted.
			int raceFinishType = PlayerPrefs.GetInt(CONST.KEY_RACE_FINISH_TYPE, 0);
			if(raceFinishType == 0) //because time is up
			{
				if(_driftType == CONST.DRIFT_TYPE1)
				{
					PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.RaceNotFinished, gameObject, "OnPopUpTryAgain", PopUpTitleId.PopUp_Title_Position);
				}
				else
				{
					PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.SubmitBestCombo, gameObject, "OnPopUpLeaderBoard", PopUpTitleId.PopUp_Title_LeaderBoard);
				}
			}
			else
			{
				PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.PositionFail, gameObject, "OnPopUpTryAgain", PopUpTitleId.PopUp_Title_Position);
			}
			
		}
		
	}
	
	/// <summary>
	/// True only when the "_1" flag, which UnlockCar sets per track and difficulty, is 1 for all
	/// five tracks and car 7 is still locked at this difficulty.
	/// </summary>
	private bool CanUnlockBonusCar(){
		
		if(PlayerPrefs.GetInt(CONST.TRACK1+_diffLevel+"_1", 0) == 1 &&
			PlayerPrefs.GetInt(CONST.TRACK2+_diffLevel+"_1", 0) == 1 &&
			PlayerPrefs.GetInt(CONST.TRACK3+_diffLevel+"_1", 0) == 1 &&
			PlayerPrefs.GetInt(CONST.TRACK4+_diffLevel+"_1", 0) == 1 &&
			PlayerPrefs.GetInt(CONST.TRACK5+_diffLevel+"_1", 0) == 1 &&
			_unlockManager.IsLocked(UnlockKey.Unlock_Car7, _diffLevel))
		{
		
			return true;
			
		}
		
		return false;
	}
	
	/// <summary>
	/// Can be true only in the lite build: track 1 has earned its car, car 2 is unlocked and car 3
	/// is still locked.
	/// </summary>
	private bool IsLiteGameOver(){
		
		//Check if lite version game is over
		if(PlayerPrefs.GetInt(CONST.TRACK1+_diffLevel+"_1", 0) == 1 &&
			!_unlockManager.IsLocked(UnlockKey.Unlock_Car2, _diffLevel) &&
			_unlockManager.IsLocked(UnlockKey.Unlock_Car3, _diffLevel) && !CONST.IS_FULL_VERSION)
		{
			
			return true;
			
		}
		
		return false;
	}
	
	/// <summary>
	/// Each track unlocks its own car while that car is still locked; tracks 3 to 5 do so only in
	/// the full version. When nothing is unlocked, UnlockItems is called directly and continues
	/// from the step already raised by the caller.
	/// </summary>
	private void UnlockCar(){
		
		bool unlockedFlag = false;
		
		if(_trackName == CONST.TRACK1
			&& _unlockManager.IsLocked(UnlockKey.Unlock_Car2,_diffLevel))
		{
			unlockedFlag = true;
			_unlockManager.UnlockItem(UnlockKey.Unlock_Car2, _diffLevel);
			PlayerPrefs.SetInt(CONST.TRACK1+_diffLevel+"_1", 1);
		}
		
		if(_trackName == CONST.TRACK2
			&& _unlockManager.IsLocked(UnlockKey.Unlock_Car3, _diffLevel))
		{
			unlockedFlag = true;
			_unlockManager.UnlockItem(UnlockKey.Unlock_Car3, _diffLevel);
			PlayerPrefs.SetInt(CONST.TRACK2+_diffLevel+"_1", 1);
		}
		
		if(CONST.IS_FULL_VERSION && (_trackName == CONST.TRACK3) 
			&& _unlockManager.IsLocked(UnlockKey.Unlock_Car4, _diffLevel))
		{
			unlockedFlag = true;
			_unlockManager.UnlockItem(UnlockKey.Unlock_Car4, _diffLevel);
			PlayerPrefs.SetInt(CONST.TRACK3+_diffLevel+"_1", 1);
		}
		
		if(CONST.IS_FULL_VERSION && (_trackName == CONST.TRACK4) 
			&& _unlockManager.IsLocked(UnlockKey.Unlock_Car5, _diffLevel))
		{
			unlockedFlag = true;
			_unlockManager.UnlockItem(UnlockKey.Unlock_Car5, _diffLevel);
			PlayerPrefs.SetInt(CONST.TRACK4+_diffLevel+"_1", 1);
		}
		
		if(CONST.IS_FULL_VERSION && (_trackName == CONST.TRACK5) 
			&& _unlockManager.IsLocked(UnlockKey.Unlock_Car6, _diffLevel))
		{
			unlockedFlag = true;
			_unlockManager.UnlockItem(UnlockKey.Unlock_Car6, _diffLevel);
			PlayerPrefs.SetInt(CONST.TRACK5+_diffLevel+"_1", 1);
		}
		
		if(unlockedFlag)
		{
			PopUpManager.GetInstance().ShowInfoPopUp(PopUpBodyText.UnlockedCar, gameObject, "OnPopUpDone", PopUpTitleId.PopUp_Title_Unlocked);
		}
		else
		{
			UnlockItems();
		}
	}
	
	/// <summary>
	/// Finishing track n unlocks track n+1 and saves n under KEY_UNLOCKED_TRACK; tracks 3 to 5 are
	/// unlocked only in the full version. Track 5 has no successor, so it always falls through to
	/// UnlockItems.
	/// </summary>
	private void UnlockTrack(){
		
		bool unlockedFlag = false;
		
		if(_trackName == CONST.TRACK1 && _unlockManager.IsLocked(UnlockKey.Unlock_Track2,_diffLevel))
		{
			unlockedFlag = true;
			PlayerPrefs.SetInt(CONST.KEY_UNLOCKED_TRACK, 1);
			_unlockManager.UnlockItem(UnlockKey.Unlock_Track2, _diffLevel);
		}
		
		if(CONST.IS_FULL_VERSION && _trackName == CONST.TRACK2 && _unlockManager.IsLocked(UnlockKey.Unlock_Track3,_diffLevel))
		{
			unlockedFlag = true;
			PlayerPrefs.SetInt(CONST.KEY_UNLOCKED_TRACK, 2);
			_unlockManager.UnlockItem(UnlockKey.Unlock_Track3, _diffLevel);
		}
		
		if(CONST.IS_FULL_VERSION && _trackName == CONST.TRACK3 && _unlockManager.IsLocked(UnlockKey.Unlock_Track4,_diffLevel))
		{
			unlockedFlag = true;
			PlayerPrefs.SetInt(CONST.KEY_UNLOCKED_TRACK, 3);
			_unlockManager.UnlockItem(UnlockKey.Unlock_Track4, _diffLevel);
		}
		
		if(CONST.IS_FULL_VERSION && _trackName == CONST.TRACK4 && _unlockManager.IsLocked(UnlockKey.Unlock_Track5,_diffLevel))
		{
			unlockedFlag = true;
			PlayerPrefs.SetInt(CONST.KEY_UNLOCKED_TRACK, 4);
			_unlockManager.UnlockItem(UnlockKey.Unlock_Track5, _diffLevel);
		}
		
		if(unlockedFlag)
		{
			PopUpManager.GetInstance().ShowInfoPopUp(PopUpBodyText.UnlockedTrack, gameObject, "OnPopUpDone",PopUpTitleId.PopUp_Title_Unlocked);
		}
		else
		{
			UnlockItems();
		}
	}
	
	/// <summary>
	/// Each navigation handler refuses with the locked sound until _buttonLocked is cleared.
	/// </summary>
	private void OnBackButtonTouch() {
		
		if(_buttonLocked)
		{
			PlaySoundById(UISound.LOCKED_SOUND);
			return;
		}
		
		PlaySoundById(UISound.SELECT_SOUND);
		StartCoroutine(LoadLevelByName(CONST.MAIN_MENU));
	}
	
	private void OnContinueButtonTouch() {
		
		if(_buttonLocked)
		{
			PlaySoundById(UISound.LOCKED_SOUND);
			return;
		}
		
		PlaySoundById(UISound.SELECT_SOUND);
		StartCoroutine(LoadLevelByName(CONST.TRACK_SELECTION));
	}
	
	private void OnLeaderBoardButtonTouch() {
		
		if(_buttonLocked)
		{
			PlaySoundById(UISound.LOCKED_SOUND);
			return;
		}
		
		PlaySoundById(UISound.SELECT_SOUND);	
		StartCoroutine(LoadLevelByName(CONST.LEADER_BOARD));
	}
	
	/// <summary>
	/// The response is ignored; closing the popup only moves the sequence to its next step.
	/// </summary>
	private void OnPopUpDone(PopUpResponse pType) {
		
		print(pType);
        UnlockItems();
    }
    
    private void OnPopUpDoneForGameEnd(PopUpResponse pType) {
		
		print(pType);
        UnlockItems();
    }

    /// <summary>
    /// Yes reloads the track named under KEY_LOADED_TRACK, after stopping the music and setting
    /// "_stop_music". No offers the leaderboard only when the race did not end by time running out;
    /// otherwise nothing further happens.
    /// </summary>
    private void OnPopUpTryAgain(PopUpResponse pType) {
		
		print(pType);
        if(pType == PopUpResponse.PopUp_Yes)
        {
        	PlayerPrefs.SetInt("_stop_music", 1);
        	UIMusicController.GetInstance().StopAudio();
	    	string loaded_track = PlayerPrefs.GetString(CONST.KEY_LOADED_TRACK);
	    	StartCoroutine(LoadLevelByName(loaded_track));
	    }
	    else
	    {
	    	//must show leaderboard
	    	int raceFinishType = PlayerPrefs.GetInt(CONST.KEY_RACE_FINISH_TYPE, 0);
	    	if(raceFinishType != 0)
	    	{
				PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.SubmitScore, gameObject, "OnPopUpLeaderBoard", PopUpTitleId.PopUp_Title_LeaderBoard);
			}
	    }
	    
    }
    
    /// <summary>
    /// Yes asks FixedUpdate to open the name keyboard. No moves to the congratulations scene only
    /// when UnlockItems set the congrats flag for this difficulty, through the lite-build end or
    /// the bonus car.
    /// </summary>
    private void OnPopUpLeaderBoard(PopUpResponse pType) {
		
		print(pType);
        if(pType == PopUpResponse.PopUp_Yes)
        {
        	openKeyBoard = true;
        }
        else
        {
        	int show = PlayerPrefs.GetInt(CONST.KEY_SHOW_CONGRATS+_diffLevel, 0);
	    	if(show == 1)
	    	{
		    	StartCoroutine(LoadLevelByName(CONST.CONGRATS_PAGE));
		    }
        }
	    
    }
    
    /// <summary>
    /// Hides the entry popup while the keyboard is open; FixedUpdate shows it again once typing is
    /// done.
    /// </summary>
    private void OnEdit(){
    	
    	PlaySoundById(UISound.SELECT_SOUND);
    	
	    leaderBoardPopUp.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
	    openKeyBoard = true;
    }
    
    /// <summary>
    /// The submit flag set here for the leaderboard scene is reset to 0 by Start every time this
    /// scene loads.
    /// </summary>
    private void OnSubmit(){
    	
    	PlaySoundById(UISound.SELECT_SOUND);
	    
	    PlayerPrefs.SetInt(CONST.KEY_SUBMIT_SCORE, 1);
    	StartCoroutine(LoadLevelByName(CONST.LEADER_BOARD));
    }
    
    
}
