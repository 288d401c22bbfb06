/*
 * Builds the options screen and keeps it in step with the settings stored in PlayerPrefs. Awake
 * loads a layout prefab chosen by CONST.GAME_UI and stretches it horizontally. Start finds each
 * control by child name, binds it to a handler here by method-name string, seeds the sliders and
 * radio buttons from stored values, and opens the tab chosen by defaultTab. Each handler plays a
 * sound and writes one PlayerPrefs key. Erasing the career goes through a PopUpManager yes/no
 * popup, whose reply re-reads every stored setting into the controls.
 */
using UnityEngine;

public class OptionMenuController : UIController
{
    /// <summary>
    /// Chooses which panel Start opens first; the tab handlers also update it while the screen is
    /// open.
    /// </summary>
    public enum OptionControllerTab {
        GameSettings,
        AudioSettings,
    }

    public OptionMenuController.OptionControllerTab defaultTab;

    /// <summary>
    /// Reused while wiring in Start, so after Start it points at the last button wired, the
    /// tutorial button.
    /// </summary>
    private UIButton btn;

    private GameObject uiParentGO;
    private UIStateToggleBtn uiTitle;

    private GameObject audioSettings;
    private GameObject gameSettings;

    private UIRadioBtn camLow;
    private UIRadioBtn camNormal;
    private UIRadioBtn camHigh;
        
    private UIRadioBtn diffEasy;
    private UIRadioBtn diffNormal;
    private UIRadioBtn diffHard;
        
    private UIRadioBtn padelState;
    private UIRadioBtn throttleState;
        
    private UIRadioBtn netOnline;
    private UIRadioBtn netLocal;
        
    private UIRadioBtn crowdEnable;
    private UIRadioBtn crowdDisable;        
    
    private UISliderExtention musicSlider;		
    private UISliderExtention sfxSlider;
    private UISliderExtention steeringSlider;	
    private Rect[] touchRect;

    private UIStateToggleBtn camStabilizer;
	
    /// <summary>
    /// Prefab names under Resources; Awake uses the first three under "Prefabs/UI/" and the last
    /// two under "Prefabs/UINew/", so Android and any other platform load the same prefab.
    /// </summary>
    private string IPHONE_PREFAB = "SETTINGS_480";
    private string RETINA_PREFAB = "SETTINGS_960";
    private string IPAD_PREFAB	 = "SETTINGS_1024";
    private string ANDROID_PREFAB = "SETTINGS_827";
    private string OTHERS_PREFAB = "SETTINGS_827";

    private int oldLibUse;	
    /// <summary>
    /// The old* fields cache the values SyncUI last read from PlayerPrefs, so they track the stored
    /// state as it was when the controls were set.
    /// </summary>
    private int oldDiffValue = 0;
    private int oldCamValue = 0;
    private int oldLeaderBoardValue= 0;

    private int oldCrowdSoundValue = 0;

    private int oldStabilizerValue = 0;
    private int oldGasType = 0;
    
    private int oldCrowdValue = 0;

    private float oldMusicValue = 0.0f;
    private float oldSFXValue = 0.0f;
    private float oldSteeringValue = 0.0f;
        	
	public void Awake(){
	
		// Any UIType not listed falls through to the OTHERS_PREFAB branch.
		if(CONST.GAME_UI == UIType.IPHONE_UI){
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/"+IPHONE_PREFAB)) as GameObject;
		}else if(CONST.GAME_UI == UIType.IPHONE_UI_RETINA){
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/"+RETINA_PREFAB)) as GameObject;
		}else if(CONST.GAME_UI == UIType.IPAD_UI){
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/"+IPAD_PREFAB)) as GameObject;
		}else if(CONST.GAME_UI == UIType.ANDROID){
			uiParentGO = Instantiate(Resources.Load("Prefabs/UINew/"+ANDROID_PREFAB)) as GameObject;
		}else {
			uiParentGO = Instantiate(Resources.Load("Prefabs/UINew/"+OTHERS_PREFAB)) as GameObject;
		}		
		
		// Only the x scale changes, so the layout is widened or narrowed while its height stays as
		// authored.
		float ratio = GameUtil.GetDeltaRatio();		
		
		uiParentGO.transform.localScale = new Vector3(ratio,1.0f,1.0f);

        // Rectangles in the layout's base coordinates; Start multiplies each by CONST.WIDTH_FACTOR
        // and HEIGHT_FACTOR, so until Start has run they are unscaled.
        touchRect = new Rect[3];
        touchRect[0] = new Rect(150f,269f,263f,19f);
        touchRect[1] = new Rect(150f,161f,263f,19f);
        touchRect[2] = new Rect(449f,204f,263f,19f);        
	}	

    public override void Start()
    {
        // Runs the shared UIController setup before any control here is wired.
        base.Start();

        GameObject tempGO, uiCategoryContainerRef;
        uiCategoryContainerRef = GameUtil.FindChildByName(uiParentGO, "UI_BUTTONS");
        tempGO = GameUtil.FindChildByName(uiCategoryContainerRef, "BUTTON_LEFTARROW");
        btn = tempGO.GetComponent<UIButton>();
        // Buttons call back by method-name string, so each methodToInvoke value must match a
        // method name in this class exactly.
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "OnContinue";

        tempGO = GameUtil.FindChildByName(uiParentGO, "UI_TITLES");
        uiTitle = tempGO.GetComponent<UIStateToggleBtn>();

        gameSettings = GameUtil.FindChildByName(uiParentGO, "UI_PANEL_GAME_SETTINGS");
        audioSettings = GameUtil.FindChildByName(uiParentGO, "UI_PANEL_AUDIO_SETTINGS");

        UIPanel gamePanel = gameSettings.GetComponent<UIPanel>();
        UIPanel audioPanel = audioSettings.GetComponent<UIPanel>();

        // One manager owns both tab panels, so bringing in one panel is handled alongside the
        // other.
        UIPanelManager panelMan = UIPanelManager.Create("TabManager", Vector3.zero);

        GameObject tabBtnsRef = GameUtil.FindChildByName(uiParentGO, "UI_PANEL_TABS");

        tempGO = GameUtil.FindChildByName(tabBtnsRef, "GAME_SETTINGS");
        UIPanelTab tab = (UIPanelTab)tempGO.GetComponent(typeof(UIPanelTab));
        tab.panel = gamePanel;
        tab.panelManager = panelMan;
        // Only the game tab is flagged as showing at start; the if/else near the end of Start
        // still decides which panel is actually brought in from defaultTab.
        tab.panelShowingAtStart = true;
        tab.scriptWithMethodToInvoke = this;
        tab.methodToInvoke = "OnGameSettingsTab";

        tempGO = GameUtil.FindChildByName(tabBtnsRef, "AUDIO_SETTINGS");
        tab = (UIPanelTab)tempGO.GetComponent(typeof(UIPanelTab));
        tab.panel = audioPanel;
        tab.panelManager = panelMan;
        tab.scriptWithMethodToInvoke = this;
        tab.methodToInvoke = "OnAudioSettingsTab";

        //############# GAME SETTINGS ITEM #############        

        //EARSE CAREER
        tempGO = GameUtil.FindChildByName(gameSettings, "GS_BUTTON_ERASE_CAREER");
        btn = tempGO.GetComponent<UIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "OnEraseCareer";

        //TUTORIAL
        tempGO = GameUtil.FindChildByName(gameSettings, "GS_BUTTON_LEARN_HOW_TO_PLAY");
        btn = tempGO.GetComponent<UIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "OnHowToPlay";

        //ACCERELATION        
        GameObject accereState = GameUtil.FindChildByName(gameSettings, "GS_RADIO_ACCELERATION");

        tempGO = GameUtil.FindChildByName(accereState, "ACCELERATION_PEDAL");
        padelState = tempGO.GetComponent<UIRadioBtn>();
        padelState.scriptWithMethodToInvoke = this;
        padelState.methodToInvoke = "OnPadleOpt";        

        tempGO = GameUtil.FindChildByName(accereState, "ACCELERATION_THROTTLE");
        throttleState = tempGO.GetComponent<UIRadioBtn>();
        throttleState.scriptWithMethodToInvoke = this;
        throttleState.methodToInvoke = "OnThrottleOpt";

        //CAMERA        
        GameObject camState = GameUtil.FindChildByName(gameSettings, "GS_RADIO_CAMERA");

        tempGO = GameUtil.FindChildByName(camState, "CAMERA_HIGH");
        camHigh = tempGO.GetComponent<UIRadioBtn>();
        camHigh.scriptWithMethodToInvoke = this;
        camHigh.methodToInvoke = "OnCameraHighOpt";        

        tempGO = GameUtil.FindChildByName(camState, "CAMERA_LOW");
        camLow = tempGO.GetComponent<UIRadioBtn>();
        camLow.scriptWithMethodToInvoke = this;
        camLow.methodToInvoke = "OnCameraLowOpt";

        tempGO = GameUtil.FindChildByName(camState, "CAMERA_NORMAL");
        camNormal = tempGO.GetComponent<UIRadioBtn>();
        camNormal.scriptWithMethodToInvoke = this;
        camNormal.methodToInvoke = "OnCameraNormalOpt";

        //DIFFICULTY        
        GameObject diffState = GameUtil.FindChildByName(gameSettings, "GS_RADIO_DIFFICULTY");

        tempGO = GameUtil.FindChildByName(diffState, "DIF_EASY");
        diffEasy = tempGO.GetComponent<UIRadioBtn>();
        diffEasy.scriptWithMethodToInvoke = this;
        diffEasy.methodToInvoke = "OnDiffEasyOpt";        

        tempGO = GameUtil.FindChildByName(diffState, "DIF_HARD");
        diffHard = tempGO.GetComponent<UIRadioBtn>();
        diffHard.scriptWithMethodToInvoke = this;
        diffHard.methodToInvoke = "OnDiffHardOpt";

        tempGO = GameUtil.FindChildByName(diffState, "DIF_NORMAL");
        diffNormal = tempGO.GetComponent<UIRadioBtn>();
        diffNormal.scriptWithMethodToInvoke = this;
        diffNormal.methodToInvoke = "OnDiffNormalOpt";

        //LEADER BOARD
        GameObject lbState = GameUtil.FindChildByName(gameSettings, "GS_RADIO_LEADERBOARDS");

        tempGO = GameUtil.FindChildByName(lbState, "LEADERBOARDS_LOCAL");
        netLocal = tempGO.GetComponent<UIRadioBtn>();
        netLocal.scriptWithMethodToInvoke = this;
        netLocal.methodToInvoke = "OnLocalOpt";

        tempGO = GameUtil.FindChildByName(lbState, "LEADERBOARDS_ONLINE");
        netOnline = tempGO.GetComponent<UIRadioBtn>();
        netOnline.scriptWithMethodToInvoke = this;
        netOnline.methodToInvoke = "OnOnlineOpt";

        //STEERING
        tempGO = GameUtil.FindChildByName(gameSettings, "GS_SLIDER_STEERING");
        steeringSlider = tempGO.GetComponent<UISliderExtention>();
        steeringSlider.ScriptTocall = this;
        steeringSlider.CallbackOnRelease = "OnSensetivitySlider";
        // Stored sensitivity is on a 0–10 scale (default 5) and the slider on 0–1, so it is
        // divided by 10: a stored 5.0 gives 0.5, and 7.0 gives 0.7.
        steeringSlider.Slider.defaultValue = SensitivityValue / 10.0f;
        steeringSlider.Slider.Value = SensitivityValue / 10.0f;

        //CAMERA STABILIZER
        tempGO = GameUtil.FindChildByName(gameSettings, "GS_TOGGLE_CAMSTABILISER");
        camStabilizer = tempGO.GetComponent<UIStateToggleBtn>();
        camStabilizer.scriptWithMethodToInvoke = this;
        // The handler reads the toggle's StateNum and stores it as the stabiliser setting.
        camStabilizer.methodToInvoke = "OnStabilizerToggle";

        //############# AUDIO SETTINGS ITEM #############

        //CROWD SOUND
        GameObject crowdState = GameUtil.FindChildByName(audioSettings, "AS_RADIO_CROWDSOUNDS");

        tempGO = GameUtil.FindChildByName(crowdState, "CROWDSOUNDS_ENABLED");
        crowdEnable = tempGO.GetComponent<UIRadioBtn>();
        crowdEnable.scriptWithMethodToInvoke = this;
        crowdEnable.methodToInvoke = "OnCrowdEnabledOpt";

        tempGO = GameUtil.FindChildByName(crowdState, "CROWDSOUNDS_DISABLED");
        crowdDisable = tempGO.GetComponent<UIRadioBtn>();
        crowdDisable.scriptWithMethodToInvoke = this;
        crowdDisable.methodToInvoke = "OnCrowdDisabledOpt";

        //MUSIC
        tempGO = GameUtil.FindChildByName(audioSettings, "AS_SLIDER_MUSIC");		
        musicSlider = tempGO.GetComponent<UISliderExtention>();
        musicSlider.ScriptTocall = this;
        musicSlider.CallbackOnRelease = "OnMusicSlider";
        // Same 0–10 to 0–1 conversion as the steering slider; a fresh install reads the default
        // 5.0 and shows 0.5.
        musicSlider.Slider.defaultValue = MusicVolume / 10.0f;
        musicSlider.Slider.Value = MusicVolume / 10.0f;

        //SFX
        tempGO = GameUtil.FindChildByName(audioSettings, "AS_SLIDER_SOUNDFX");		
        sfxSlider = tempGO.GetComponent<UISliderExtention>();
        sfxSlider.ScriptTocall = this;
        sfxSlider.CallbackOnRelease = "OnSfxSlider";
        sfxSlider.Slider.defaultValue = SoundFxVolume / 10.0f;
        sfxSlider.Slider.Value = SoundFxVolume / 10.0f;        

        // Must run after every radio button and toggle above has been found, because it sets their
        // values directly.
        SyncUI();

        // The panels are started here by hand, after their controls have been set, before
        // deactivateAllOnDismiss and the first BringIn.
        gamePanel.Start();
        audioPanel.Start();

        gamePanel.deactivateAllOnDismiss = true;
        audioPanel.deactivateAllOnDismiss = true;

        // The panel that is not shown is deactivated along with all its children, and the title
        // toggle is switched to the matching state name.
        if(defaultTab == OptionControllerTab.GameSettings) {
            audioSettings.SetActiveRecursively(false);            
            uiTitle.SetToggleState("title_GameSettings");
            panelMan.BringIn(gamePanel);
        }else {
            gameSettings.SetActiveRecursively(false);
            uiTitle.SetToggleState("title_AudioSettings");
            panelMan.BringIn(audioPanel);
        }


        Debug.Log("Internet Connection: " + iPhoneSettings.internetReachability);
        // With no network the leaderboard type is forced to 1; this runs after SyncUI, so the
        // radio buttons keep the value read before it until SyncUI runs again.
        if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.NotReachable) {
            PlayerPrefs.SetInt(CONST.KEY_LEADER_BOARD_TYPE, 1);
        }

        // Converts each rectangle from base layout units to screen units in place; for example x =
        // 150 with a WIDTH_FACTOR of 2 becomes 300, so this must run exactly once.
        touchRect[0] = new Rect(touchRect[0].x*CONST.WIDTH_FACTOR,touchRect[0].y*CONST.HEIGHT_FACTOR,touchRect[0].width*CONST.WIDTH_FACTOR,touchRect[0].height*CONST.HEIGHT_FACTOR);
        touchRect[1] = new Rect(touchRect[1].x*CONST.WIDTH_FACTOR,touchRect[1].y*CONST.HEIGHT_FACTOR,touchRect[1].width*CONST.WIDTH_FACTOR,touchRect[1].height*CONST.HEIGHT_FACTOR);
        touchRect[2] = new Rect(touchRect[2].x*CONST.WIDTH_FACTOR,touchRect[2].y*CONST.HEIGHT_FACTOR,touchRect[2].width*CONST.WIDTH_FACTOR,touchRect[2].height*CONST.HEIGHT_FACTOR);

        // Delays hiding the loading screen by one second so the screen appears only after the
        // setup above is done.
        Invoke("HideLoadingScreen", 1.0f);
    }

    /// <summary>
    /// Reads each stored setting with its default and sets one radio button in its group, so the UI
    /// matches PlayerPrefs; Start and the erase-career reply both call it.
    /// </summary>
    private void SyncUI()
    {
        //CROWD SOUND
        oldCrowdSoundValue = PlayerPrefs.GetInt(CONST.KEY_CROWD_SOUND_STATE, 1);
        // Crowd sound defaults to 1, shown as enabled; any stored value other than 1 shows
        // disabled.
        if (oldCrowdSoundValue == 1) {
            crowdEnable.Value = true;
        } else {
            crowdDisable.Value = true;
        }

        //CAMERA STABILIZER
        oldStabilizerValue = PlayerPrefs.GetInt(CONST.KEY_CAMERA_STABILIZER_STATE, 1);
        // The stored integer is passed straight through as the toggle's state index.
        camStabilizer.SetToggleState(oldStabilizerValue);

        //DIFFICULTY
        oldDiffValue = PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, (int)DifficultyLevel.Normal);
        // Easy and Normal are matched exactly; any other stored value, including one outside the
        // enum, shows Hard.
        if (oldDiffValue == (int)DifficultyLevel.Easy) {
            diffEasy.Value = true;
        } else if (oldDiffValue == (int)DifficultyLevel.Normal) {
            diffNormal.Value = true;
        } else {
            diffHard.Value = true;
        }

        //CAMERA        
        oldCamValue = PlayerPrefs.GetInt(CONST.KEY_CAMERA_LEVEL, 1);
        Debug.Log("oldCamValue Value: " + oldCamValue);

        if (oldCamValue == (int)CONST.CamLevels.LOW) {
            camLow.Value = true;
        } else if (oldCamValue == (int)CONST.CamLevels.NORMAL) {
            camNormal.Value = true;
        } else {
            camHigh.Value = true;
        }

        //LEADER BOARD
        oldLeaderBoardValue = PlayerPrefs.GetInt(CONST.KEY_LEADER_BOARD_TYPE, 0);
        // 0 shows Online and any other value shows Local, which matches the 1 that Start stores
        // when there is no network.
        if (oldLeaderBoardValue == 0) {
            netOnline.Value = true;
        } else {
            netLocal.Value = true;
        }

        //GAS TYPE
        oldGasType = PlayerPrefs.GetInt(CONST.KEY_GAS_SOURCE, 1);
        // Defaults to 1, which shows throttle; only a stored 0 selects the pedal button.
        if (oldGasType == 0) {
            padelState.Value = true;
        } else {
            throttleState.Value = true;
        }
    }

    // ############# SETTINGS MENU #############

    private void SetDifficulty(int index)
    {
        Debug.Log("New Value: " + index);
        PlayerPrefs.SetInt(CONST.KEY_DIFFICULTY_LEVEL, index);
    }

    private void SetCameraLevel(int index)
    {
        // Applies the camera properties for the new level before storing it, so the change takes
        // effect without re-reading PlayerPrefs.
        CONST.InitCameraProperty(index);
        PlayerPrefs.SetInt(CONST.KEY_CAMERA_LEVEL, index);
    }
        
    private void SetLeaderBoardType(int index)
    {
        PlayerPrefs.SetInt(CONST.KEY_LEADER_BOARD_TYPE, index);
    }

    private void SetGasType(int index)
    {
        PlayerPrefs.SetInt(CONST.KEY_GAS_SOURCE, index);
    }

    private void SetCrowdSound(int index)
    {
        PlayerPrefs.SetInt(CONST.KEY_CROWD_SOUND_STATE, index);
    }

    private void SetStabilizer(int index)
    {
        PlayerPrefs.SetInt(CONST.KEY_CAMERA_STABILIZER_STATE, index);
    }

    //########## EVENTS ##########	

    private void OnErasePopup(PopUpResponse pType)
    {
        // Only a Yes reply acts; No and any other response leave everything as it was.
        if (pType == PopUpResponse.PopUp_Yes)
        {
            // SendMessage runs the receiver immediately, so the career reset has finished writing
            // its values before SyncUI re-reads them into the controls.
            UnlockManager.GetInstance().SendMessage("SyncForFreshCareer");
            SyncUI();
        }
    }

    private void OnEraseCareer()
    {
        PlaySoundById(UISound.LOCKED_SOUND);
        // The popup calls OnErasePopup on this object by name with the user's answer; this screen
        // takes no further action until that reply arrives.
        PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.EraseOpt, base.gameObject, "OnErasePopup", PopUpTitleId.PopUp_Title_Erase);
    }

    private void OnContinue()
    {        
        PlaySoundById(UISound.SELECT_SOUND);
        // Loads the main menu through the base class coroutine after the select sound starts.
        StartCoroutine(LoadLevelByName(CONST.MAIN_MENU));
    }

    private void OnHowToPlay()
    {
        PlaySoundById(UISound.SELECT_SOUND);
        StartCoroutine(LoadLevelByName(CONST.TUTORIAL));
    }

    private void OnDiffEasyOpt()
    {        
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        SetDifficulty((int)DifficultyLevel.Easy);        
    }

    private void OnDiffNormalOpt()
    {        
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        SetDifficulty((int)DifficultyLevel.Normal);        
    }

    private void OnDiffHardOpt()
    {        
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        SetDifficulty((int)DifficultyLevel.Hard);        
    }

    private void OnCameraLowOpt()
    {        
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        SetCameraLevel((int)CONST.CamLevels.LOW);        
    }

    private void OnCameraNormalOpt()
    {        
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        SetCameraLevel((int)CONST.CamLevels.NORMAL);        
    }

    private void OnCameraHighOpt()
    {        
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        SetCameraLevel((int)CONST.CamLevels.HIGH);        
    }

    private void OnSfxSlider(float value)
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        // Slider values below 0.1 snap to zero, so a release at 0.05 stores 0 while one at 0.7
        // stores 7.0 through the setter.
        SoundFxVolume = (value < 0.1f) ? 0 : value;
    }

    private void OnMusicSlider(float value)
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        MusicVolume = (value < 0.1f) ? 0 : value;
        // The volume is written first, so the music controller's SetVolume runs after the new
        // value is stored.
        UIMusicController.GetInstance().SetVolume();
    }

    private void OnGameSettingsTab()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        
        uiTitle.SetToggleState("title_GameSettings");
        // Records the active tab in the public field, so the last tab chosen is visible from
        // outside this screen.
        defaultTab = OptionControllerTab.GameSettings;
    }

    private void OnAudioSettingsTab()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);

        uiTitle.SetToggleState("title_AudioSettings");
        defaultTab = OptionControllerTab.AudioSettings;
    }

    private void OnPadleOpt()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        SetGasType((int)CarConfig.GasType.Padel);
    }

    private void OnThrottleOpt()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        SetGasType((int)CarConfig.GasType.Throttle);
    }

    private void OnOnlineOpt()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        SetLeaderBoardType((int)LeadervoardMeta.LeaderboardType.Online);
    }

    private void OnLocalOpt()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        SetLeaderBoardType((int)LeadervoardMeta.LeaderboardType.Local);
    }

    /// <summary>
    /// Only logs the response it receives.
    /// </summary>
    void OnPopUpDone(PopUpResponse pType)
    {
        Debug.Log(pType);
    }

    void OnSensetivitySlider(float value)
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        // Same snapping as the audio sliders: under 0.1 becomes 0, otherwise the setter multiplies
        // by 10.
        SensitivityValue = (value < 0.1f)?0:value;
    }

    void OnCrowdEnabledOpt()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        SetCrowdSound((int)CrowdBehaviour.CrowdSoundState.ENABLED);
    }

    void OnCrowdDisabledOpt()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        SetCrowdSound((int)CrowdBehaviour.CrowdSoundState.DISABLED);
    }

    void OnStabilizerToggle()
    {
        Debug.Log(camStabilizer.StateNum);
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        // The toggle's current state index is stored as the stabiliser value, the same number
        // SyncUI later passes back to SetToggleState.
        SetStabilizer(camStabilizer.StateNum);
    }

    /// <summary>
    /// The getter returns the stored 0–10 value (default 5), while the setter takes a 0–1 slider
    /// fraction and multiplies it by 10 before storing; callers must use the matching scale on each
    /// side.
    /// </summary>
    public static float SoundFxVolume
    {
        get { return PlayerPrefs.GetFloat(CONST.KEY_SFX_VOLUME_LEVEL, 5.0f); }
        set { PlayerPrefs.SetFloat(CONST.KEY_SFX_VOLUME_LEVEL, value * 10.0f); }
    }

    public static float MusicVolume
    {
        get { return PlayerPrefs.GetFloat(CONST.KEY_MUSIC_VOLUME_LEVEL, 5.0f); }
        set { PlayerPrefs.SetFloat(CONST.KEY_MUSIC_VOLUME_LEVEL, value * 10.0f); }
    }

    /// <summary>
    /// Uses the same split scale as the volume properties: reads come back in 0–10 and writes
    /// expect 0–1.
    /// </summary>
    public static float SensitivityValue
    {
        get { return PlayerPrefs.GetFloat(CONST.KEY_STEERING_SENSITIVITY, 5.0f); }
        set { PlayerPrefs.SetFloat(CONST.KEY_STEERING_SENSITIVITY, value * 10.0f); }
    }
}
