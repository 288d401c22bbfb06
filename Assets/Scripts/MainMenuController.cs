/*
 * Builds and runs the main menu. Awake loads a layout prefab picked by CONST.GAME_UI and stretches
 * it horizontally. Start finds eight named buttons, tells each to call a method of this script by
 * name, collects the background images and schedules the first crossfade. Each button handler
 * plays a select sound, then loads a level, opens a store link or shows a yes/no dialog whose
 * answer comes back through a callback. Update and StartFading form a timed loop that crossfades
 * two backgrounds, and OnEnable's event subscriptions are undone in OnDisable.
 */
using UnityEngine;
public class MainMenuController : UIController {	
	
	/// <summary>
	/// Set by OnViewsOurGame and opened by OnPopUpCallBack only when the user answers yes, so the
	/// dialog must come from that handler for this to hold a value.
	/// </summary>
	string openingURL; 
	
	//For background fading
	UIButton[] backgrounds;
	GameObject uiParentGO;
	/// <summary>
	/// The two backgrounds being crossfaded; after each fade the one that has just faded out is
	/// replaced with the next image.
	/// </summary>
	UIButton imageCanvus1;
	UIButton imageCanvus2;
	public bool doFading;
	public float fadeDuration = 1.0f;
    public float fadeInterval = 1.0f;
    public int totalImage = 5;
    /// <summary>
    /// Counts down from fadeDuration during a fade and drives the alpha in UpdateFading; below zero
    /// the fade ends.
    /// </summary>
    float timeLeft;
    /// <summary>
    /// Its parity picks which canvas fades out: even fades canvas 1 out and canvas 2 in, odd does
    /// the reverse.
    /// </summary>
    int counter = 0;
    /// <summary>
    /// Index in backgrounds of the image most recently put on a canvas; it wraps to 0 at
    /// totalImage.
    /// </summary>
    int lastImageIndex = 0;
    float alpha;
	
	/// <summary>
	/// Slot 1 holds either the practice or the upgrade button, depending on CONST.IS_FULL_VERSION.
	/// </summary>
	UIButton[] btnList = new UIButton[8];
	
	//prefab names per screen type
	string IPHONE_PREFAB = "MAINMENU_480";
	string RETINA_PREFAB = "MAINMENU_960";
	string IPAD_PREFAB = "MAINMENU_1024";
	string ANDROID_PREFAB = "MAINMENU_827";
	/// <summary>
	/// Android and the fallback share this name, but Android loads it from Prefabs/UINew and the
	/// fallback from Prefabs/UI.
	/// </summary>
	string OTHERS_PREFAB = "MAINMENU_827";
	
	//---------------------------------------------------------------
	/// <summary>
	/// Called on Intialization
	/// </summary>
	//---------------------------------------------------------------
	public override void Awake ()
	{
		base.Awake ();
		
		if(CONST.GAME_UI == UIType.IPHONE_UI){
			uiParentGO =  Instantiate(Resources.Load("Prefabs/UI/"+IPHONE_PREFAB)) as GameObject;
		}else if(CONST.GAME_UI == UIType.RETINA_IPHONE_UI){
			uiParentGO =  Instantiate(Resources.Load("Prefabs/UI/"+RETINA_PREFAB)) as GameObject;
		}else if(CONST.GAME_UI == UIType.IPAD_UI){
			uiParentGO =  Instantiate(Resources.Load("Prefabs/UI/"+IPAD_PREFAB)) as GameObject;
		}else if(CONST.GAME_UI == UIType.ANDROID){
			uiParentGO =  Instantiate(Resources.Load("Prefabs/UINew/"+ANDROID_PREFAB)) as GameObject;
		}else{
			uiParentGO =  Instantiate(Resources.Load("Prefabs/UI/"+OTHERS_PREFAB)) as GameObject;
		}
		float scaleX = GameUtil.GetDeltaRatio();
		// Only the X axis is scaled by GameUtil.GetDeltaRatio; Y and Z stay at 1.
		uiParentGO.transform.localScale = new Vector3(scaleX,1.0f,1.0f); 
		
		// Sized here from the Inspector value of totalImage so that Start can fill one entry per
		// background child; Start reads backgrounds[1], so at least two images are needed.
		backgrounds = new UIButton[totalImage];
	}	
	
	//---------------------------------------------------------------
	/// <summary>
	/// Called on First Frame
	/// </summary>
	//---------------------------------------------------------------
	public override void Start(){
		base.Start();
		GameObject buttonMain = null;
		GameObject uiButton = GameUtil.FindChildByName(uiParentGO, "UI_BUTTONS");			
			//carrer button
			buttonMain = GameUtil.FindChildByName(uiButton, "UI_BUTTON_CAREER");
			btnList[0] = buttonMain.GetComponent<UIButton>() ;
			btnList[0].scriptWithMethodToInvoke = this;
			btnList[0].methodToInvoke = "OnDrift";
			//practice button
			if(CONST.IS_FULL_VERSION){
				buttonMain = GameUtil.FindChildByName(uiButton, "UI_BUTTON_UPGRADE");
				buttonMain.SendMessage("Hide", true);
				buttonMain = GameUtil.FindChildByName(uiButton, "UI_BUTTON_PRACTICE");
				btnList[1] = buttonMain.GetComponent<UIButton>() ;
				btnList[1].scriptWithMethodToInvoke = this;
				btnList[1].methodToInvoke = "OnPractice";
			}else{
				buttonMain = GameUtil.FindChildByName(uiButton, "UI_BUTTON_PRACTICE");
				buttonMain.SendMessage("Hide", true);
				buttonMain = GameUtil.FindChildByName(uiButton, "UI_BUTTON_UPGRADE");
				btnList[1] = buttonMain.GetComponent<UIButton>() ;
				btnList[1].scriptWithMethodToInvoke = this;
				btnList[1].methodToInvoke = "OnUpgrade";
			}
			//options button
			buttonMain = GameUtil.FindChildByName(uiButton, "UI_BUTTON_OPTIONS");
			btnList[2] = buttonMain.GetComponent<UIButton>() ;
			btnList[2].scriptWithMethodToInvoke = this;
			btnList[2].methodToInvoke = "OnOptions";
			
			//bonus button
			buttonMain = GameUtil.FindChildByName(uiButton, "UI_BUTTON_BONUS");
			btnList[3] = buttonMain.GetComponent<UIButton>() ;
			btnList[3].scriptWithMethodToInvoke = this;
			btnList[3].methodToInvoke = "OnBonus";
			
			//shop
			buttonMain = GameUtil.FindChildByName(uiButton, "UI_BUTTON_SHOP");
			btnList[4] = buttonMain.GetComponent<UIButton>() ;
			btnList[4].scriptWithMethodToInvoke = this;
			btnList[4].methodToInvoke = "OnShop";
			
			//other games
			buttonMain = GameUtil.FindChildByName(uiButton, "UI_BUTTON_VIEW_GAMES");
			btnList[5] = buttonMain.GetComponent<UIButton>();
			btnList[5].scriptWithMethodToInvoke = this;
			btnList[5].methodToInvoke = "OnViewsOurGame";
		
			//exit button
			buttonMain = GameUtil.FindChildByName(uiButton, "UI_BUTTON_EXIT");
			btnList[6] = buttonMain.GetComponent<UIButton>();
			btnList[6].scriptWithMethodToInvoke = this;
			btnList[6].methodToInvoke = "QuitApp";
			
			//download DMC2  button
			buttonMain = GameUtil.FindChildByName(uiButton, "UI_DOWNLOAD_DMC2");
			btnList[7] = buttonMain.GetComponent<UIButton>();
			btnList[7].scriptWithMethodToInvoke = this;
			btnList[7].methodToInvoke = "OnDownLoadDmc2";
			
			
			//get background references
			GameObject gameObj = null;
			string uiName = "UI_BACKGROUND";
			string objName = null;
			int cnt = 1;
			GameObject uiBackground = GameUtil.FindChildByName(uiParentGO, "BACKGROUNDS");
			for(int i=0;i<backgrounds.Length;i++){
				// Children are numbered from 1, so i = 0 looks up UI_BACKGROUND1 and i = 4 looks
				// up UI_BACKGROUND5.
				cnt = i+1;//since array indexing
				objName = uiName+cnt;
				gameObj = GameUtil.FindChildByName(uiBackground, objName);
				backgrounds[i] = gameObj.GetComponent<UIButton>();
			}
			imageCanvus1 =  backgrounds[0];
			imageCanvus2 =  backgrounds[1];
			// Canvas 1 starts on image 0 and canvas 2 on image 1, so the next image to load is
			// index 2.
			lastImageIndex =  1;
			
			//Start background fade logic
			Invoke("StartFading",fadeInterval);
			
			//play music
			UIMusicController.GetInstance().PlayMusic("intro_loop");
			Invoke("HideLoadingScreen",1.0f);
			
			//update app count
			if (CONST.APP_RUN_COUNT == CONST.SHOW_POP_UP_AFTER)
				CONST.APP_RUN_COUNT += 1;
			
			//license checker
			if(CONST.ENABLE_LVL_CHECKING)
				LicenseChecker.StartChecking();
			
			//initialize plugin
			UnlockManager.GetInstance().InitializePlugin();
			
			// Menu input is blocked for 1.5 seconds after start, half a second longer than the
			// loading screen stays up.
			UIManager.instance.LockInput();
			UIManager.instance.Invoke("UnlockInput",1.50f);
			
	}
	
	#region Button Events
	//Handles the button event
	//invoked on career button press
    public  void OnDrift(){
    	PlaySoundById(UISound.SELECT_SOUND);
		// The drift type is stored in PlayerPrefs before the car selection level loads, so it
		// outlives the scene change; practice stores DRIFT_TYPE2 instead.
		PlayerPrefs.SetString(CONST.KEY_DRIFT_TYPE, CONST.DRIFT_TYPE1);
		StartCoroutine(LoadLevelByName(CONST.CAR_SELECTION));
    }
    
    public  void OnPractice(){
    	PlaySoundById(UISound.SELECT_SOUND);
		PlayerPrefs.SetString(CONST.KEY_DRIFT_TYPE, CONST.DRIFT_TYPE2);
		StartCoroutine(LoadLevelByName(CONST.CAR_SELECTION));
    }
    
    //invoked on option button press
    public  void OnOptions(){
    	PlaySoundById(UISound.SELECT_SOUND);
		StartCoroutine(LoadLevelByName(CONST.OPTIONS));
    }
    
    //invoked on bonus button press
    public  void OnBonus(){
    	PlaySoundById(UISound.SELECT_SOUND);
		StartCoroutine(LoadLevelByName(CONST.BONUS));
    }
    
    //invoked on leaderBoard button press
    public  void OnLeaderBoard(){
    	PlaySoundById(UISound.SELECT_SOUND);
		StartCoroutine(LoadLevelByName(CONST.LEADER_BOARD));
    }
    
    //invoked on shop button press
    public  void OnShop(){
    	PlaySoundById(UISound.SELECT_SOUND);
		StartCoroutine(LoadLevelByName(CONST.DMC_SHOP));
    }
    
    public  void OnUpgrade(){
    	PlaySoundById(UISound.SELECT_SOUND);
    	StartCoroutine(LoadLevelByName(CONST.UPGRADE));
    }
    
    //open link to view our games
    private void OnViewsOurGame(){
    	PlaySoundById(UISound.SELECT_SOUND);
		openingURL = "http://games.example/dmc2_sponsors/panel_android/";
		// The dialog's answer arrives in OnPopUpCallBack on this GameObject, which opens
		// openingURL on yes.
		PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.ExitApp,gameObject,"OnPopUpCallBack",PopUpTitleId.PopUp_Title_Exit);
    }
    
    
    private void OnDownLoadDmc2(){
    	PlaySoundById(UISound.SELECT_SOUND);
		// Google Play builds open the Google store link; every other market gets the Amazon link.
		if (CONST.TARGET_MARKET == CONST.AndroidMarket.GooglePlay)//android
			Application.OpenURL(CONST.DMC2_GOOGLE_URL);
		else//amazon
			Application.OpenURL(CONST.DMC2_AMAZON_URL);
    }  
    
    //handles exit button
    private void QuitApp() {
    	PlaySoundById(UISound.SELECT_SOUND);
    	// The dialog only asks; the answer comes back through alertButtonClickedEvent, which ends
    	// the process on yes.
    	EtceteraAndroid.showAlert("\t\t\t\t\t\t\t\tEXIT GAME", "\t\t\t\t\t\t\tAre you sure?", "Yes", "No");
	}
	#endregion 
	
	#region update loop
	/// <summary>
	/// Called once per frame
	/// </summary>
	void Update () {
		if(doFading){
			timeLeft -= Time.deltaTime;
			// While timeLeft is still zero or above, both canvases get an alpha for this frame;
			// otherwise the fade is finished and the next one is set up.
			if (timeLeft >= 0)
            {
				//flip every 2nd time
				if(counter % 2 == 0){
					UpdateFading(imageCanvus1, FadeDirection.FadeOut); 
		        	UpdateFading(imageCanvus2, FadeDirection.FadeIn); 
				}else{
					UpdateFading(imageCanvus1, FadeDirection.FadeIn); 
		        	UpdateFading(imageCanvus2, FadeDirection.FadeOut); 
				}
				
            } else {
				// Bumping counter swaps which canvas fades in next time, and doFading stays false
				// until the scheduled StartFading runs.
				counter= counter + 1;
				doFading = false;
				//loop the iteration
				lastImageIndex = lastImageIndex + 1;
				// With totalImage = 5 the index runs 2, 3, 4, 0, 1, so the images cycle forever.
				lastImageIndex = lastImageIndex >= totalImage?0:lastImageIndex;
				//set background
				if(counter % 2 == 0){
					imageCanvus2 =  backgrounds[lastImageIndex];
				}else{
					imageCanvus1 =  backgrounds[lastImageIndex];
				}
				//call fade at every inverval
				Invoke("StartFading",fadeInterval);
			}
		}
		
	}
	
	private void UpdateFading(UIButton canvus, FadeDirection fadeDir) {
	  	if (fadeDir == FadeDirection.FadeOut) {
	    	// Alpha falls from 1 to 0 as timeLeft counts down; with fadeDuration 1, at timeLeft
	    	// 0.25 fade-out is 0.25 and fade-in is 0.75. Clamp01 guards against fadeDuration being
	    	// changed mid-fade.
	    	alpha = timeLeft / fadeDuration;
	    	alpha = Mathf.Clamp01(alpha);
			canvus.SetColor ( new Color (1.0f, 1.0f, 1.0f, alpha) );
		  } else {
		    alpha = timeLeft / fadeDuration;
		    alpha = Mathf.Clamp01(alpha);
			canvus.SetColor( new Color (1.0f, 1.0f, 1.0f, 1.0f-alpha) )  ;
	  		}
	}
	
	private void StartFading() {
	  	doFading = true;
    	// Restarting timeLeft at fadeDuration makes each fade begin at full alpha for the outgoing
    	// canvas.
    	timeLeft = fadeDuration;
	}
	#endregion
		
	#region POP_UP CALLBACK
  	private void OnPopUpCallBack(PopUpResponse pType){
  		print(pType.ToString());
  		// Any answer other than yes just closes the dialog.
  		if(pType == PopUpResponse.PopUp_Yes)
  			Application.OpenURL(openingURL);
  	}
  	#endregion
  	
  	
  	#region plugin callback
  	private void restorationDoneEvent(){
		GameObject buttonMain = null;
		GameObject uiButton = GameUtil.FindChildByName(uiParentGO, "UI_BUTTONS");			
		//practice button
		if(CONST.IS_FULL_VERSION){
			buttonMain = GameUtil.FindChildByName(uiButton, "UI_BUTTON_UPGRADE");
			buttonMain.SendMessage("Hide", true,SendMessageOptions.DontRequireReceiver);
			buttonMain = GameUtil.FindChildByName(uiButton, "UI_BUTTON_PRACTICE");
			buttonMain.SendMessage("Hide", false,SendMessageOptions.DontRequireReceiver);
			btnList[1] = buttonMain.GetComponent<UIButton>() ;
			btnList[1].scriptWithMethodToInvoke = this;
			btnList[1].methodToInvoke = "OnPractice";
		}else{
			buttonMain = GameUtil.FindChildByName(uiButton, "UI_BUTTON_PRACTICE");
			buttonMain.SendMessage("Hide", true,SendMessageOptions.DontRequireReceiver);
			buttonMain = GameUtil.FindChildByName(uiButton, "UI_BUTTON_UPGRADE");
			buttonMain.SendMessage("Hide", false,SendMessageOptions.DontRequireReceiver);
			btnList[1] = buttonMain.GetComponent<UIButton>() ;
			btnList[1].scriptWithMethodToInvoke = this;
			btnList[1].methodToInvoke = "OnUpgrade";
		}	  		
  	}
  	
  	//----- lvl:
  	void OnEnable(){
  		// Subscribing here and removing the same handlers in OnDisable keeps the static events
  		// from calling this menu once it is disabled or destroyed.
  		UnlockManager.restorationDone += restorationDoneEvent;
  		CheckLVL.licenseCheckedSuccessfulEvent += licenseCheckedSuccessfully;
  		
  		//for alert
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
  	}
  	
  	void OnDisable(){
  		UnlockManager.restorationDone -= restorationDoneEvent;
  		CheckLVL.licenseCheckedSuccessfulEvent -= licenseCheckedSuccessfully;
  		
  		//for alert
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
  	}
  	
  	void licenseCheckedSuccessfully(string result){
  		Debug.Log("restoreTransactions");
  	}
  	
  	
  	///Alert event
  	void alertButtonClickedEvent( string positiveButton ){
  		Debug.Log( "alertButtonClickedEvent: " + positiveButton );
  		// The label is compared in lower case, so the "Yes" button passed in QuitApp matches; any
  		// other label leaves the game running.
  		if(positiveButton.ToLower() == "yes"){
  			System.Diagnostics.Process.GetCurrentProcess().Kill();
  		}
  	}
  	
  	#endregion
}
