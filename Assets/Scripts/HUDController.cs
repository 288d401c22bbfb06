/*
 * Runs the in-race heads-up display for touch screens. Awake loads the prefab for the screen type
 * and finds its texts and pause menu. Start binds the control buttons and calls InitiPhoneData to
 * set the per-track mini-map and scale the touch areas, then hides everything until ShowHUD. Each
 * frame in countdown, running and finished states, CheckTouchInput hit-tests raw touches against
 * touchRect, records which finger owns each control in the finger index fields, and turns presses,
 * slides and lifts into the On...Touch handlers that drive the player through GameController. The
 * gasType setting picks between the dragged throttle bar and the gas pedal, and messages,
 * countdown and the map marker are updated through the public methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class HUDController : MonoBehaviour, DMC1UIManager 
{
	/// <summary>
	/// Set by the first Awake to run and returned by GetInstance; any later HUDController destroys
	/// its own GameObject.
	/// </summary>
	private static HUDController instance = null;  
	
    /// <summary>
    /// Screen-space hit areas indexed like buttonSprite: 0 throttle bar, 1 e-brake, 2 reverse, 3
    /// pause, 4 gas pedal. Awake fills them in base-layout units and InitiPhoneData multiplies them
    /// in place by the width and height factors, so that must run exactly once before
    /// CheckTouchInput reads them.
    /// </summary>
    private Rect[] touchRect;
	/// <summary>
	/// Seven stacked bands of the throttle column, bottom to top in touch coordinates (base y 0-50,
	/// 50-115, 115-185, 185-255, 255-325, 325-395, 395-465); the index of the band under the finger
	/// is the throttle stage.
	/// </summary>
	private Rect[] throttleTouchRect;
	
	//used to avoid ui overlap between multi fingers
	private int breakFingerIndex = -1;
	/// <summary>
	/// Each holds the fingerId that owns that control, or -1 when none does; a control is released
	/// when its finger ends, slides onto another free control, or the game resumes.
	/// </summary>
	private int throttleFingerIndex = -1;
	private int reverseFingerIndex = -1;
	private int paueFingerIndex = -1;
	private int gasPadelFingerIndex = -1;
	
	
	
	private GameObject uiParentGO;
	
	
	/*
	 * ui elements
	 */
    private string IPHONE_PREFAB = "HUD_480";
    private string RETINA_PREFAB = "HUD_960";
    private string IPAD_PREFAB = "HUD_1024";
    /// <summary>
    /// Android and every other UI type share one prefab name, but Awake loads these two from
    /// Prefabs/UINew rather than Prefabs/UI.
    /// </summary>
    private string ANDROID_PREFAB = "HUD_827";
    private string OTHERS_PREFAB = "HUD_827";
    
    private GameObject positionMarker;
	private GameObject carAngleIndicator;
	
	private UIStateToggleBtn eBreak;
	private UIStateToggleBtn gasPadel;
	private UIStateToggleBtn throttleBar;
	private UIStateToggleBtn gasPadelRev;
	private UIStateToggleBtn throttleRev;
	
	private UIButton pauseBtn;
	
	private UIStateToggleBtn hudMessages;
	
	private UIStateToggleBtn miniMap;
	
	private SpriteText scoreText;
	private SpriteText driftText;
	private SpriteText speedText;
	private SpriteText timerText;
	private SpriteText lapText;
	private SpriteText currentScoreText;
	private SpriteText totalScoreText;
	
	private GameObject hudTextsGO;
	private GameObject replayGO;
	private PauseMenuController pauseMenuController;
	
	/*******************************/
	
	
	/*
	 * hud states and variables
	 */
	private string currentMsgKey;
	
	/// <summary>
	/// Next countdown step: 3 to 1 show count_down3 to count_down1, 0 shows the go prefab, and -1
	/// starts the race.
	/// </summary>
	private int countDownIndex = 3;
	
	private int currentLevelIndex;
	
	private int uiScaleFactor = 1;
	
	/// <summary>
	/// False from HideAll until ShowHUD finishes; while false, ShowMessage only hides.
	/// </summary>
	private bool hudIsVisible;
	
	/// <summary>
	/// Control buttons: 0-4 line up with touchRect, 5 is the throttle reverse arrow, used in place
	/// of 2 when gasType is not 0. Filled in Start, so touch handlers must not run before it.
	/// </summary>
	private UIStateToggleBtn[] buttonSprite;
	
	/// <summary>
	/// Mini-map transform from world x/z to marker position; InitiPhoneData overwrites all four for
	/// the track before any use.
	/// </summary>
	float mapScaleX = 0.157f;
	float mapScaleY = 0.16f;
	float mapXOffSet = -203.0f;
	float mapYOffSet;
	
	private string spriteLoc;
	
	/// <summary>
	/// Read from PlayerPrefs in Awake with 1 as default; 0 selects the gas pedal layout, and the
	/// throttle touch paths test for exactly 1.
	/// </summary>
	private int gasType = 1; // 0 gas padel , 1 drag
	
	/********************/
	
	public HUDController()
	{
		
	}
	
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
		
		// The UI type picks one prefab, and the instance becomes the root that every
		// FindChildByName lookup here and in Start searches.
		if(CONST.GAME_UI == UIType.IPHONE)
		{
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/"+ IPHONE_PREFAB)) as GameObject;
		}
		else if(CONST.GAME_UI == UIType.RETINA)
		{
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/"+ RETINA_PREFAB)) as GameObject;
		}
		else if(CONST.GAME_UI == UIType.IPAD)
		{
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/"+ IPAD_PREFAB)) as GameObject;
		}
		else if(CONST.GAME_UI == UIType.ANDROID)
		{
			uiParentGO = Instantiate(Resources.Load("Prefabs/UINew/"+ ANDROID_PREFAB)) as GameObject;
		}
		else
		{
			uiParentGO = Instantiate(Resources.Load("Prefabs/UINew/"+ OTHERS_PREFAB)) as GameObject;
		}
		
		
		float hudTargetRatio = GameUtil.GetDeltaRatio();
		
		// Only x is stretched by the screen ratio, so the HUD widens or narrows without changing
		// height.
		uiParentGO.transform.localScale = new Vector3(hudTargetRatio , 1 , 1);
		
		replayGO = GameUtil.FindChildByName(uiParentGO,"HUD_HIGHLIGHTS_TOPBAR");
		
		hudTextsGO = GameUtil.FindChildByName(uiParentGO , "HUD_TEXTS");
		
		scoreText = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_COMBO_POINTS").GetComponent("SpriteText");
		driftText = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_DRIFT").GetComponent("SpriteText");
		 
		speedText = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_SPEED").GetComponent("SpriteText");
		timerText = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_TIMER").GetComponent("SpriteText");
		lapText = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_LAP_COUNT").GetComponent("SpriteText");
		currentScoreText = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_CURRENT_SCORE").GetComponent("SpriteText");
		totalScoreText = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_TOTAL_SCORE").GetComponent("SpriteText");
		
		// The pause menu is found while still active and switched off at once; OnPauseTouch and
		// OnGameResume toggle it later.
		pauseMenuController = (PauseMenuController)FindObjectOfType(typeof(PauseMenuController));
		pauseMenuController.gameObject.SetActiveRecursively(false);
		
		buttonSprite = new UIStateToggleBtn[6];
		
		gasType = PlayerPrefs.GetInt(CONST.KEY_GAS_SOURCE,1);
		
		touchRect = new Rect[5];
		
		// Both layouts share the throttle, brake, pause and gas pedal areas; only reverse moves:
		// with the gas pedal (0) it sits at base y 300-400, otherwise it is the 0-50 strip below
		// the throttle area, level with throttle band 0.
		if(gasType == 0)
		{
			touchRect[0] = new Rect(667, 50, 160, 415); //Throttle
			touchRect[1] = new Rect(0, 0, 150, 150); //E Break
			touchRect[2] = new Rect(667, 300, 160, 100); //Reverse
			touchRect[3] = new Rect(368, 420, 130, 60);	//Pause
			touchRect[4] = new Rect(667, 0, 160, 150); //GasPadel
		}
		else
		{
			touchRect[0] = new Rect(667, 50, 160, 415); //Throttle
			touchRect[1] = new Rect(0, 0, 150, 150); //E Break
			touchRect[2] = new Rect(667, 0, 160, 50); //Reverse
			touchRect[3] = new Rect(368, 420, 130, 60);	//Pause
			touchRect[4] = new Rect(667, 0, 160, 150); //GasPadel
			
		}
		
		
	}
	
	public static HUDController GetInstance()  
	{  
		return instance;  
	}
	
 	void Start () 
 	{
 		
 		
		// Reset here only, so StartCountDown runs its full 3-2-1-go sequence once per Start.
		countDownIndex = 3;
		currentLevelIndex = PlayerPrefs.GetInt(CONST.KEY_TRACK_INDEX,0);
		
		throttleTouchRect = new Rect[7];
		
		
		
		GameObject ui;
		
		// Each control is found by child name and disabled as a control; hit-testing happens in
		// CheckTouchInput against touchRect instead.
		ui = GameUtil.FindChildByName(uiParentGO,"HUD_THROTTLE");
		buttonSprite[0] = ui.GetComponent<UIStateToggleBtn>();
		buttonSprite[0].controlIsEnabled = false;
		
		
		ui = GameUtil.FindChildByName(uiParentGO,"HUD_EBRAKE");
		buttonSprite[1] = ui.GetComponent<UIStateToggleBtn>();
		buttonSprite[1].controlIsEnabled = false;
		
		
		ui = GameUtil.FindChildByName(uiParentGO,"HUD_GASPEDAL_REVERSE_ARROW");
		buttonSprite[2] = ui.GetComponent<UIStateToggleBtn>();
		buttonSprite[2].controlIsEnabled = false;
		
		
		ui = GameUtil.FindChildByName(uiParentGO,"HUD_PAUSE");
		buttonSprite[3] = ui.GetComponent<UIStateToggleBtn>();
		buttonSprite[3].controlIsEnabled = false;
		
		ui = GameUtil.FindChildByName(uiParentGO,"HUD_GASPEDAL");
		buttonSprite[4] = ui.GetComponent<UIStateToggleBtn>();
		buttonSprite[4].controlIsEnabled = false;
		
		
		ui = GameUtil.FindChildByName(uiParentGO,"HUD_THROTTLE_REVERSE_ARROW");
		buttonSprite[5] = ui.GetComponent<UIStateToggleBtn>();
		buttonSprite[5].controlIsEnabled = false;
		
 		
 		ui =  GameUtil.FindChildByName(uiParentGO,"HUD_MESSAGES");
		hudMessages = ui.GetComponent<UIStateToggleBtn>();
		hudMessages.controlIsEnabled = false;
 		hudMessages.Hide(true);
 		
 		ui =  GameUtil.FindChildByName(uiParentGO,"HUD_MINI_MAP");
		miniMap = ui.GetComponent<UIStateToggleBtn>();
		miniMap.controlIsEnabled = false;
 		
  		positionMarker = GameUtil.FindChildByName(uiParentGO,"HUD_MINIMAP_POSITION_MARKER");
  		carAngleIndicator = GameUtil.FindChildByName(uiParentGO,"HUD_CARANGLE_INDICATOR");
 		
 		
 		// InitiPhoneData must come before HideAll, since HideAll places the mini-map marker with
 		// the offsets and scales set there.
 		InitiPhoneData();
 		HideAll();
	}
 	
 	
 	private void InitiPhoneData()
 	{
 		Sprite sprite = null;
 		
 		SpriteButton btn;
 		
 		float correctX = 0f;
 		float correctY = 0f;
 		
 		// The stored track index picks offset, scale and map image: index n uses track_(n+1), and
 		// 0 or any value outside 1-7 falls through to track_1.
 		if(currentLevelIndex == 7)
 		{
	 		// Only the x offset is scaled by the screen width ratio; y offsets and both scales are
	 		// fixed per track.
	 		mapXOffSet = -14.35f * CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
 			mapYOffSet = 8.15f;
			mapScaleX = 0.006818182f;
			mapScaleY = 0.006818182f;
			miniMap.SetToggleState("track_8");
 		}
 		else if(currentLevelIndex == 6)
 		{
	 		mapXOffSet = -14.6f * CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
 			mapYOffSet = 8.2f;
			mapScaleX = 0.0073380917f;
			mapScaleY = 0.0073208497f;
			miniMap.SetToggleState("track_7");
 		}
 		else if(currentLevelIndex == 5)
 		{
	 		mapXOffSet = -14.65f * CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
 			mapYOffSet = 8.135f; 
			mapScaleX = 0.007456578f;
			mapScaleY = 0.007523355f;
			miniMap.SetToggleState("track_6");
 		}
 		else if(currentLevelIndex == 4)
 		{
	 		mapXOffSet = -14.8f * CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
 			mapYOffSet = 8f;
			mapScaleX = 0.0063449363f;
			mapScaleY = 0.0064431904f;
			miniMap.SetToggleState("track_5");
 		}
 		else if(currentLevelIndex == 3)
 		{
	 		mapXOffSet = -14.7f * CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
 			mapYOffSet = 8.05f;
			mapScaleX = 0.0074461335f;
			mapScaleY = 0.0074461824f;
			miniMap.SetToggleState("track_4");
 		}
 		else if(currentLevelIndex == 2)
 		{
	 		mapXOffSet = -14.7f * CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
 			mapYOffSet = 8.15f;
			mapScaleX = 0.008418501f;
			mapScaleY = 0.008479611f;
			miniMap.SetToggleState("track_3");
 		}
 		else if(currentLevelIndex == 1)
 		{
	 		mapXOffSet = -14.5f * CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
 			mapYOffSet = 8.15f;
          	mapScaleX = 0.008338757f;
			mapScaleY = 0.008338759f;
			miniMap.SetToggleState("track_2");
 		}
 		else
 		{
	 		mapXOffSet = -14.8f * CONST.SCREEN_WIDTH_DIFFERENCE_RATIO;
 			mapYOffSet = 8.28f;
			mapScaleX = 0.009194721f;
			mapScaleY = 0.009194717f;
			miniMap.SetToggleState("track_1");
 		}
 		
 		print("currentLevelIndex: " + currentLevelIndex);
 		
		// The touchRect entries below are multiplied in place, so a second call would scale them
		// twice; throttleTouchRect is built straight from base values instead.
		int width = Screen.width;
		int height = Screen.height;
		
		float r = Screen.width /  CONST.BASE_WIDTH;
		
		
		//throttle
		touchRect[0] = new Rect(touchRect[0].x * CONST.WIDTH_FACTOR,touchRect[0].y * CONST.HEIGHT_FACTOR, touchRect[0].width  * CONST.WIDTH_FACTOR,touchRect[0].height * CONST.HEIGHT_FACTOR);
		//break
		touchRect[1] = new Rect(touchRect[1].x * CONST.WIDTH_FACTOR,touchRect[1].y * CONST.HEIGHT_FACTOR, touchRect[1].width  * CONST.WIDTH_FACTOR,touchRect[1].height * CONST.HEIGHT_FACTOR);
		//reverse
		touchRect[2] = new Rect(touchRect[2].x * CONST.WIDTH_FACTOR,touchRect[2].y * CONST.HEIGHT_FACTOR, touchRect[2].width  * CONST.WIDTH_FACTOR,touchRect[2].height * CONST.HEIGHT_FACTOR);
		//pause
		touchRect[3] = new Rect(touchRect[3].x * CONST.WIDTH_FACTOR,touchRect[3].y * CONST.HEIGHT_FACTOR, touchRect[3].width  * CONST.WIDTH_FACTOR,touchRect[3].height * CONST.HEIGHT_FACTOR);
		//gaspadel
		touchRect[4] = new Rect(touchRect[4].x * CONST.WIDTH_FACTOR,touchRect[4].y * CONST.HEIGHT_FACTOR, touchRect[4].width  * CONST.WIDTH_FACTOR,touchRect[4].height * CONST.HEIGHT_FACTOR);
		
		print("GasPadel touch: " + touchRect[4].ToString());
		//drag gasPadel
		
		throttleTouchRect[0].x = 667 * CONST.WIDTH_FACTOR;
		// Band 0 (base y 0-50) lies below the throttle touch area, so a held finger never lands in
		// it; stage 0 comes from a release or from a point in no band.
		throttleTouchRect[0].y = 0 * CONST.HEIGHT_FACTOR;
		
		throttleTouchRect[0].width = 160 * CONST.WIDTH_FACTOR;
		throttleTouchRect[0].height = 50 * CONST.HEIGHT_FACTOR;
		
		throttleTouchRect[1].x = 667 * CONST.WIDTH_FACTOR;
		throttleTouchRect[1].y = 50 * CONST.HEIGHT_FACTOR;
		
		throttleTouchRect[1].width = 160 * CONST.WIDTH_FACTOR;
		throttleTouchRect[1].height = 65 * CONST.HEIGHT_FACTOR;
		
		
		throttleTouchRect[2].x = 667 * CONST.WIDTH_FACTOR;
		throttleTouchRect[2].y = 115 * CONST.HEIGHT_FACTOR;
		
		throttleTouchRect[2].width = 160 * CONST.WIDTH_FACTOR;
		throttleTouchRect[2].height = 70 * CONST.HEIGHT_FACTOR;
		
		throttleTouchRect[3].x = 667 * CONST.WIDTH_FACTOR;
		throttleTouchRect[3].y = 185 * CONST.HEIGHT_FACTOR;
		
		throttleTouchRect[3].width = 160 * CONST.WIDTH_FACTOR;
		throttleTouchRect[3].height = 70 * CONST.HEIGHT_FACTOR;
		
		
		throttleTouchRect[4].x = 667 * CONST.WIDTH_FACTOR;
		throttleTouchRect[4].y = 255 * CONST.HEIGHT_FACTOR;

		throttleTouchRect[4].width = 160 * CONST.WIDTH_FACTOR;
		throttleTouchRect[4].height = 70 * CONST.HEIGHT_FACTOR;
		
		throttleTouchRect[5].x = 667 * CONST.WIDTH_FACTOR;
		throttleTouchRect[5].y = 325 * CONST.HEIGHT_FACTOR;
		
		throttleTouchRect[5].width = 160 * CONST.WIDTH_FACTOR;
		throttleTouchRect[5].height = 70 * CONST.HEIGHT_FACTOR;
		
		
		throttleTouchRect[6].x = 667 * CONST.WIDTH_FACTOR;
		throttleTouchRect[6].y = 395 * CONST.HEIGHT_FACTOR;
		
		throttleTouchRect[6].width = 160 * CONST.WIDTH_FACTOR;
		throttleTouchRect[6].height = 70 * CONST.HEIGHT_FACTOR;
 	}
 	public SpriteText SpeedoText
 	{
 		get{return speedText;}
 	}
 	public SpriteText TimerText
 	{
 		get{return timerText;}
 	}
 	public SpriteText LapCountText
 	{
 		get{return lapText ;}
 	}
 	public SpriteText CurrentScoreText
 	{
 		get{return currentScoreText ;}
 	}
 	public SpriteText TotalScoreText
 	{
 		get{return totalScoreText;}
 	}
 	public SpriteText DriftText
 	{
 		get{return driftText;}
 	}
 	public SpriteText ScoreText
 	{
 		get{return scoreText;}
 	}
 	
 	public GameObject ReplayUI
 	{
 		get{return replayGO;}
 	}
 	
 	
 	/// <summary>
 	/// Eases the needle toward ang + 270 degrees about z, the same 270 that ShowHUD sets for an
 	/// angle of 0. Slerp clamps t at 1, so at 60 fps t is about 0.83 per frame, and at 50 fps or
 	/// slower (deltaTime 0.02 or more) the needle snaps straight to the target.
 	/// </summary>
 	public void UpdateAngleMeter(float ang)
 	{
 		Transform indicatorTransform = carAngleIndicator.transform;
 		Quaternion targetRotation = Quaternion.Euler(0,0,ang + 270.0f);
 		indicatorTransform.rotation = Quaternion.Slerp(indicatorTransform.rotation, targetRotation , Time.deltaTime  * 50.0f );
 	}

	
     //Update player position on map
	public void updatePlayer(float rotate ,Vector3 pos) 
	{
		//position
		rotateSprite(positionMarker, -rotate + 270.0f);
		
		// Scales world x and z on the caller's copied vector; y is never used. On track_1 (scale
		// 0.009194721) world x 100 becomes 0.919, and positionSprite places the marker at the x
		// offset minus 0.919.
		pos.x *= mapScaleX;
		pos.z *= mapScaleY;
		
		positionSprite(positionMarker, pos);
	}
	
	private void rotateSprite(GameObject sprite , float rotator) 
	{
		sprite.transform.rotation = Quaternion.Euler(0.0f,0.0f,rotator);

	}
	
	private void positionSprite(GameObject sprite , Vector3 vPos) 
	{
		// Both axes are negated, so larger world x moves the marker left of the offset and larger
		// world z moves it down; depth is fixed at -5.
		sprite.transform.position = new Vector3(mapXOffSet + -vPos.x,mapYOffSet + -vPos.z ,-5);
	}
	
	
	public void ShowTimeUpMessage()
	{
		// Bypasses the hudIsVisible check and leaves currentMsgKey null, so a later ShowMessage
		// with any key swaps the state without hiding first.
		this.HideCurrentMessage();
		this.hudMessages.SetToggleState(HUDMessages.TimesUp);
		this.hudMessages.Hide(false);
	}
	
	public void ShowGameFinished()
	{
		// Same pattern as ShowTimeUpMessage with the race-finished state.
		HideCurrentMessage();
		hudMessages.SetToggleState(HUDMessages.RaceFinished);
		hudMessages.Hide(false);
	}
	
	public void ShowMessage(string key)
	{
		// While the HUD is hidden a request only clears the current message, so the key has to be
		// sent again after ShowHUD.
		if(!hudIsVisible)
		{
			HideCurrentMessage();
			return;
		}
		
		// A repeat of the current key only reapplies the toggle state and does not call
		// Hide(false).
		if(key == this.currentMsgKey && currentMsgKey != null)
		{
			this.hudMessages.SetToggleState(this.currentMsgKey);
		}
		else
		{
			// Switching keys hides the old message first; a null key ends with nothing shown and
			// currentMsgKey cleared.
			if(currentMsgKey != null)
			{
				hudMessages.Hide(true);
			}
			
			currentMsgKey = key;
			
			if(currentMsgKey != null)
			{
				hudMessages.SetToggleState(currentMsgKey);
				print(currentMsgKey);
				hudMessages.Hide(false);
			}
		}
		return;
	}
	
	public void HideCurrentMessage()
	{
		// Hides only when a key is set, so messages from ShowTimeUpMessage or ShowGameFinished
		// stay shown through this call.
		if(currentMsgKey != null)
		{
			hudMessages.Hide(true);
		}
		currentMsgKey = null;
	}
 	 	
	public void HideAll()
	{
		hudIsVisible = false;
        // DontRequireReceiver lets the broadcast reach every child, including ones with no Hide
        // method, without raising errors.
        uiParentGO.BroadcastMessage("Hide",true, SendMessageOptions.DontRequireReceiver);
        
	 	// Parks the marker far off the map: with track_1 scale, world x -100000 gives a marker x
	 	// near the offset plus 919; the y argument is ignored.
	 	updatePlayer(0.0f , new Vector3(-100000.0f,-10000.0f,-100000.0f));
	 	
	    
	    
	}
 	
 	public void StartCountDown()
 	{
		CountDownGame();   		
 	}
 	
 	

	
 	public void ShowHUD()
 	{
 		// Starts from everything hidden, then reveals a fixed list; hudMessages, the replay bar
 		// and the unused control set are not revealed here.
 		HideAll();
 	
 		GameUtil.FindChildByName(uiParentGO, "HUD_EBRAKE").SendMessage("Hide", false);
		GameUtil.FindChildByName(uiParentGO, "HUD_PAUSE").SendMessage("Hide", false);
		GameUtil.FindChildByName(uiParentGO, "HUD_CARANGLE_INDICATOR").SendMessage("Hide", false);
		GameUtil.FindChildByName(uiParentGO, "HUD_CURRENT_SCORE").SendMessage("Hide", false);
		GameUtil.FindChildByName(uiParentGO, "HUD_MINI_MAP").SendMessage("Hide", false);
		GameUtil.FindChildByName(uiParentGO, "HUD_MINIMAP_POSITION_MARKER").SendMessage("Hide", false);
		GameUtil.FindChildByName(uiParentGO, "HUD_SPEEDPANEL").SendMessage("Hide", false);
		GameUtil.FindChildByName(uiParentGO, "HUD_TIMERPANEL").SendMessage("Hide", false);
		GameUtil.FindChildByName(uiParentGO, "HUD_TOTAL_SCORE").SendMessage("Hide", false);
 
 		
 		// Only the controls of the chosen gas type are shown, matching the touch areas
 		// CheckTouchInput answers for that type.
 		if(gasType == 0)
 		{
 			GameUtil.FindChildByName(uiParentGO, "HUD_GASPEDAL").SendMessage("Hide", false);
			GameUtil.FindChildByName(uiParentGO, "HUD_GASPEDAL_REVERSE_ARROW").SendMessage("Hide", false);
 		}
 		else
 		{
 			GameUtil.FindChildByName(uiParentGO, "HUD_THROTTLE").SendMessage("Hide", false);
			GameUtil.FindChildByName(uiParentGO, "HUD_THROTTLE_REVERSE_ARROW").SendMessage("Hide", false);
 		}
 		
 		
		hudTextsGO.BroadcastMessage("Hide",false, SendMessageOptions.DontRequireReceiver);
		
 		carAngleIndicator.transform.rotation = Quaternion.Euler(0,0,270);
 		
 		hudIsVisible = true;
 	}
	
 	
 	/// <summary>
 	/// Called first by StartCountDown and then by Invoke every 2 seconds: steps 3, 2 and 1 spawn
 	/// countDownPrefab, step 0 spawns goPrefab, each showing count_down plus the step; the fifth
 	/// call, at -1 and 8 seconds after the first, hides the message and sends OnGameStart to
 	/// GameController.
 	/// </summary>
 	private void CountDownGame()
 	{
		if(countDownIndex < 0)
		{
			hudMessages.Hide(true);
			GameController.GetInstance().SendMessage("OnGameStart" , new GameEvent(GameEvent.START_GAME));
			buttonSprite[0].PlayAnim(0,4);
		}
		else
		{
			if(countDownIndex == 0)
			{
				Instantiate(Resources.Load("Prefabs/InGame/goPrefab"));
			}
			else
			{
				Instantiate(Resources.Load("Prefabs/InGame/countDownPrefab"));
			}
			hudMessages.Hide(false);
			string msg = "count_down" + countDownIndex;
			hudMessages.SetToggleState(msg);
			countDownIndex--;
			
			// Invoke finds the method by its name string, so renaming CountDownGame ends the
			// chain.
			Invoke("CountDownGame" , 2.0f);
		}
 	}
 	
 	private void OnGameStart(RREvent evt)
 	{
 	}
 	
 	private void OnGameEnd(RREvent evt)
 	{
 		HideAll();
 	}
 	
 	private void OnGameResume(RREvent evt)
 	{
 		pauseMenuController.gameObject.SetActiveRecursively(false);
 		
 		// A finger lifted while paused was never seen, so every held control is let go here; a
 		// finger still down takes its control again on its next frame.
 		Dictionary<string,object> data = new Dictionary<string, object>();
 		// A default Touch is enough: OnThrottleTouch reads no position on MOUSE_UP, so it shows
 		// stage 0 and calls updateMotor(0, true). Every handler gets buttonSprite[0] as target,
 		// but only OnThrottleTouch reads it; the others set their own buttons.
 		data.Add("touch" , new Touch());
 		data.Add("target" , buttonSprite[0]);
 		MouseEvent release = new MouseEvent(MouseEvent.MOUSE_UP , data);
 		if(throttleFingerIndex != -1)
 		{
 			throttleFingerIndex = -1;
 			OnThrottleTouch(release);
 		}
 		if(breakFingerIndex != -1)
 		{
 			breakFingerIndex = -1;
 			OnBreakTouchEnd(release);
 		}
 		if(reverseFingerIndex != -1)
 		{
 			reverseFingerIndex = -1;
 			OnReverseTouchEnd(release);
 		}
 		if(gasPadelFingerIndex != -1)
 		{
 			gasPadelFingerIndex = -1;
 			OnGasPadelTouchEnd(release);
 		}
 		// Pause has no release handler, so its owner is just cleared.
 		paueFingerIndex = -1;
 	}
 	
 	void Update()
 	{
 		
 		if(GameController.GetInstance() == null)
 		{
 			return;
 		}
 		
 		// Other states, such as paused, skip hit-testing entirely.
 		if(GameController.GetInstance().GameCurrentState == GameState.GameCountDown || GameController.GetInstance().GameCurrentState == GameState.GameRunning || GameController.GetInstance().GameCurrentState == GameState.GameFinished)
 		{
 			CheckTouchInput();
 		}
 	}
 	
 	private void CheckTouchInput()
 	{
		for(int i = 0 ; i < Input.touchCount ; i++)
		{
			Vector2 _input = Vector2.zero;
			Touch touch = Input.GetTouch(i);
			_input = touch.position;
				
			// One dictionary per touch; the target entry is added per hit and removed right after,
			// because Dictionary.Add throws on a key that is already present.
			Dictionary<string,object> data = new Dictionary<string, object>();
			data.Add("touch" , touch);
			
			bool bHit = (touch.phase == TouchPhase.Ended)  || (touch.phase == TouchPhase.Canceled);
			
			// Began claims every control whose area holds the point, overwriting any finger
			// already recorded for it. With gasType 1 the gas pedal area (j 4) is ignored and with
			// 0 the throttle area (j 0), so the overlapping gas pedal and throttle or reverse
			// areas never fire together.
			if(touch.phase == TouchPhase.Began)
			{
				for(int j = 0 ; j < touchRect.Length; j++)
				{
					Rect _rect = touchRect[j];
						
					if(_rect.Contains(_input))
					{
						data.Add("target" , buttonSprite[j]);
						if(j == 0 && gasType == 1)
						{
							throttleFingerIndex = touch.fingerId;
							print("throttleFingerIndex Start: " + throttleFingerIndex);
							OnThrottleTouch(new MouseEvent(MouseEvent.MOUSE_DOWN , data));
						}
						else if(j == 1 )
						{
							breakFingerIndex = touch.fingerId;
							print("breakFingerIndex: " + breakFingerIndex);
							OnBreakTouch(new MouseEvent(MouseEvent.MOUSE_DOWN , data));
						}
						else if(j == 2 )
						{
							print("reverseFingerIndex: " + touch.fingerId);
							reverseFingerIndex = touch.fingerId;
							OnReverseTouch(new MouseEvent(MouseEvent.MOUSE_DOWN , data));
						}
						else if(j == 3 )
						{
							paueFingerIndex = touch.fingerId;
							OnPauseTouch(new MouseEvent(MouseEvent.MOUSE_DOWN , data));
							print("paueFingerIndex: " + touch.fingerId);
						}
						else if(j == 4 &&  gasType == 0)
						{
							print("gasPadelFingerIndex");
							gasPadelFingerIndex = touch.fingerId;
							OnGasPadelTouch(new MouseEvent(MouseEvent.MOUSE_DOWN , data));
						}
						data.Remove("target");
					}
				}
			}
			else if(touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
			{
				// Moved or Stationary: the owning throttle finger updates its stage each frame it
				// stays inside the throttle area. A finger entering a free throttle, brake,
				// reverse or gas pedal area first drops what it held via ClearTouch, then claims
				// that control, so sliding hands over. Pause is never claimed by sliding, and
				// leaving an area without entering another keeps the control held.
				for(int j = 0 ; j < touchRect.Length; j++)
				{
					Rect _rect = touchRect[j];
						
					if(_rect.Contains(_input))
					{
						data.Add("target" , buttonSprite[j]);
						//adjusting the gas pressure
						if(j == 0 && throttleFingerIndex == touch.fingerId && gasType == 1)
						{
							OnThrottleTouch(new MouseEvent(MouseEvent.MOUSE_MOVE , data));
						}
						else if(j == 0 && throttleFingerIndex == -1 && gasType == 1)
						{
							ClearTouch(touch);
							
							throttleFingerIndex = touch.fingerId;
							print("throttleFingerIndex: " + throttleFingerIndex);
							OnThrottleTouch(new MouseEvent(MouseEvent.MOUSE_DOWN , data));
						}
						else if(j == 1 && breakFingerIndex == -1)
						{
							ClearTouch(touch);
							breakFingerIndex = touch.fingerId;
							print("breakFingerIndex: " + breakFingerIndex);
							OnBreakTouch(new MouseEvent(MouseEvent.MOUSE_DOWN , data));
						}
						else if(j == 2 && reverseFingerIndex == -1)
						{
							ClearTouch(touch);
							reverseFingerIndex = touch.fingerId;
							OnReverseTouch(new MouseEvent(MouseEvent.MOUSE_DOWN , data));
						}
						else if(j == 4  && gasPadelFingerIndex == -1 && gasType == 0)
						{
							ClearTouch(touch);
							gasPadelFingerIndex = touch.fingerId;
							OnGasPadelTouch(new MouseEvent(MouseEvent.MOUSE_DOWN , data));
						}
						data.Remove("target");
					}
				}
			}
			else 
			{
				// Ended or Canceled: the five passes release every control this finger owns, each
				// index reset before its handler so nothing is released twice. Only the throttle
				// branch is tied to j 0, which keeps its target at buttonSprite[0]; the other
				// handlers ignore the target.
				for(int j = 0 ; j < touchRect.Length; j++)
				{
					Rect _rect = touchRect[j];
					data.Add("target" , buttonSprite[j]);
					if(j == 0 && throttleFingerIndex == touch.fingerId )
					{
						throttleFingerIndex = -1;
						OnThrottleTouch(new MouseEvent(MouseEvent.MOUSE_UP , data));
					}
					else if(breakFingerIndex == touch.fingerId)
					{
						breakFingerIndex = -1;
						OnBreakTouchEnd(new MouseEvent(MouseEvent.MOUSE_UP , data));
					}
					else if(reverseFingerIndex == touch.fingerId)
					{
						reverseFingerIndex = -1;
						OnReverseTouchEnd(new MouseEvent(MouseEvent.MOUSE_UP , data));
					}
					else if(paueFingerIndex == touch.fingerId)
					{
						paueFingerIndex = -1;
					}
					
					else if(gasPadelFingerIndex == touch.fingerId)
					{
						gasPadelFingerIndex = -1;
						OnGasPadelTouchEnd(new MouseEvent(MouseEvent.MOUSE_UP , data));
					}
					
					data.Remove("target");
				}
			}
		}
 	}
 	
 	
 	
 	/// <summary>
 	/// Releases only the first control this finger owns, in order throttle, brake, reverse, pause,
 	/// gas pedal, before a slide claims a new control.
 	/// </summary>
 	private void ClearTouch(Touch touch)
 	{
 		Dictionary<string,object> data = new Dictionary<string, object>();
 		data.Add("touch" , touch);
		if(throttleFingerIndex == touch.fingerId )
		{
			data.Add("target" , buttonSprite[0]);
			throttleFingerIndex = -1;
			OnThrottleTouch(new MouseEvent(MouseEvent.MOUSE_UP , data));
		}
		else if(breakFingerIndex == touch.fingerId)
		{
			data.Add("target" , buttonSprite[1]);
			breakFingerIndex = -1;
			OnBreakTouchEnd(new MouseEvent(MouseEvent.MOUSE_UP , data));
		}
		else if(reverseFingerIndex == touch.fingerId)
		{
			data.Add("target" , buttonSprite[2]);
			reverseFingerIndex = -1;
			OnReverseTouchEnd(new MouseEvent(MouseEvent.MOUSE_UP , data));
		}
		else if(paueFingerIndex == touch.fingerId)
		{
			paueFingerIndex = -1;
		}
		else if(gasPadelFingerIndex == touch.fingerId)
		{
			data.Add("target" , buttonSprite[4]);
			gasPadelFingerIndex = -1;
			OnGasPadelTouchEnd(new MouseEvent(MouseEvent.MOUSE_UP , data));
		}
		data.Remove("target");
 	}
 	
 	//player events
 	public void OnThrottleTouch(RREvent evt)
 	{
 		
 		Vector2 _input = Vector2.zero;
 		// Expects evt.Data to be a dictionary with target and touch entries, as CheckTouchInput,
 		// ClearTouch and OnGameResume build it.
 		Dictionary<string,object> data = evt.Data as Dictionary<string,object>;
 		UIStateToggleBtn button = data["target"] as UIStateToggleBtn;
 		Touch touch = (Touch)data["touch"];
 		
		if(evt.Type != MouseEvent.MOUSE_EXIT)
		{
			 _input = touch.position;
 		}
 		
 		
 		int targetNum = 0;
 		
 		
 		
		// Down and move pick the first band holding the point; up, or a point in no band, keeps
		// stage 0.
		if(evt.Type == MouseEvent.MOUSE_DOWN || evt.Type == MouseEvent.MOUSE_MOVE)
		{
			for(int i = 0 ; i < throttleTouchRect.Length ; i++)
			{
 				Rect _rect = throttleTouchRect[i];
				if(_rect.Contains(_input)){
				
					targetNum = i;
					break;
				}
			}
		}
		
		button.SetToggleState("throttle_stage_"+targetNum);
		
		bool gasRelease = false;
		
		if(evt.Type == MouseEvent.MOUSE_UP)
		{
			gasRelease = true;
		}
		
		GameController gc= GameController.GetInstance();
		
		if(gc.GetPlayer() != null)
		{
			// Motor input is stage / 7 (0.14285715 is 1/7): a finger at base y 200 lies in band 3
			// (185-255), shows throttle_stage_3 and sends 3/7, about 0.43; the top band gives 6/7,
			// about 0.86, and a release sends 0 with gasRelease true.
			gc.GetPlayer().updateMotor(0.14285715f*targetNum,gasRelease);
		}
		
		
 	}
 	
 	public void OnBreakTouch(RREvent evt)
 	{

 		buttonSprite[1].SetToggleState("ebrake_active");
		
 		GameController _ctrl = GameController.GetInstance();
		_ctrl.GetPlayer().updateBreak(true);
 	}
 	
 	public void OnBreakTouchEnd(RREvent evt)
 	{
 		buttonSprite[1].SetToggleState("ebrake_normal");
 		GameController _ctrl = GameController.GetInstance();
		_ctrl.GetPlayer().updateBreak(false);
 	}
 	
 	public void OnReverseTouch(RREvent evt)
 	{
 		// Reverse art follows the layout: the gas pedal reverse arrow (slot 2) for gasType 0, the
 		// throttle reverse arrow (slot 5) otherwise.
 		if(gasType == 0)
 		{
 			buttonSprite[2].SetToggleState("gaspedal_rev_active");
 		}
 		else
 		{
 			buttonSprite[5].SetToggleState("throttlel_rev_active");
 		}
 		
		GameController _ctrl = GameController.GetInstance();
		
		// Auto gear is stopped before the fixed -0.4 motor input is applied.
		_ctrl.GetPlayer().stopAutoGear();
		
		_ctrl.GetPlayer().updateMotor(-0.4f, false);
		
 	}

 	public void OnReverseTouchEnd(RREvent evt)
 {
 		if(gasType == 0)
 		{
 			buttonSprite[2].SetToggleState("gaspedal_rev_normal");
 		}
 		else
 		{
 			buttonSprite[5].SetToggleState("throttlel_rev_normal");
 		}
 		
		
		GameController _ctrl = GameController.GetInstance();
		
		_ctrl.GetPlayer().stopAutoGear();
		
		// Sets the motor to 0 even while the throttle is held; that finger's next Moved or
		// Stationary frame inside the throttle area restores its stage.
		_ctrl.GetPlayer().updateMotor(0.0f, false);
 	}
 	
 	public void OnGasPadelTouch(RREvent evt)
 	{
 		buttonSprite[4].SetToggleState("gaspedal_active");
 		GameController _ctrl = GameController.GetInstance();
 		// UpGear stays set and the player's automatic motor update runs until OnGasPadelTouchEnd
 		// clears both.
 		_ctrl.GetPlayer().UpGear = true;
 		_ctrl.GetPlayer().startAutoMotorUpdate();
 	}
 	
 	public void OnGasPadelTouchEnd(RREvent evt)
 	{
 		buttonSprite[4].SetToggleState("gaspedal_normal");
 		
 		GameController _ctrl = GameController.GetInstance();
 		
 		_ctrl.GetPlayer().UpGear = false;
 		_ctrl.GetPlayer().stopAutoMotorUpdate();
 	}
 	
 	public void OnPauseTouch(RREvent evt)
 	{
 		// Pause only acts while running; during countdown or after the finish a tap still records
 		// paueFingerIndex but shows nothing.
 		if(GameController.GetInstance().GameCurrentState == GameState.GameRunning)
 		{
			pauseMenuController.gameObject.SetActiveRecursively(true);
			
			GameController.GetInstance().SendMessage("OnGamePause" , new GameEvent(GameEvent.PAUSE_GAME));
 		}
		
 		
 	}
 	
 	
 	//UI AutoSprite events
	public void OnMouseDown(Sprite sprite, Vector2 pos)
	{
	}
 	
	public void OnMouseUp(Sprite sprite, Vector2 pos)
	{
	}
 	
	public void OnMouseMoved(Sprite sprite, Vector2 pos)
	{
	}
 	
	public void OnMouseExit(Sprite sprite)
	{
	}
	
	public virtual void OnTouchDown(Sprite sprite, Vector2 pos, int touch)
	{
		// Only touch values above 0 are forwarded, to the empty mouse handlers; 0 and negative
		// values are dropped.
		if (touch > 0)
		{
			OnMouseDown(sprite, pos);
		}
	}
 	
	public virtual void OnTouchUp(Sprite sprite, Vector2 pos, int touch)
	{
		if (touch > 0)
		{
			OnMouseUp(sprite, pos);
		}
	}
 	
	public virtual void OnTouchMoved(Sprite sprite, Vector2 pos, int touch)
	{
		if (touch > 0)
		{
			OnMouseMoved(sprite, pos);
		}
	}
 	
	public virtual void OnTouchExit(Sprite sprite, int touch)
	{
		if (touch > 0)
		{
			OnMouseExit(sprite);
		}
	} 	
}
