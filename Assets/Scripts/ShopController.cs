/*
 * Runs the shop screen for two purchasable bundles. Awake builds the screen-size-specific UI
 * prefab. Start wires its buttons and shows the bundle whose index is stored under
 * CONST.KEY_BUNDEL_ID, and Update turns horizontal swipes into the same GoToPrev and GoToNext
 * steps the arrow buttons use. Each step hides one bundle panel, shows the other and writes the
 * new index back to that key, which ShopFeatureController reads when the feature pages open.
 * Buying passes the current index to the Google Play or Amazon purchase call. A bundle-unlocked
 * event from UnlockManager, subscribed only while the component is enabled, opens an info popup.
 */
using UnityEngine;
using System.Collections;

public class ShopController : UIController
{
	#region Private members
	
	/// <summary>
	/// Number of bundles. GoToNext and GoToPrev wrap currentIndex modulo this, so it must match the
	/// two names added to bundelList in Start.
	/// </summary>
	private const int TOTAL_BUNDEL = 2;	
	
	private GameObject uiParentGO = null;
	private GameObject uiButtons = null;
	private UIButton[] btnList = new UIButton[5];
	private GameObject featuresGO = null;
	private GameObject crntBundel = null;
	private GameObject prevBundel = null;
	
	private string IPHONE_PREFAB = "SHOP_480";
	private string RETINA_PREFAB = "SHOP_960";
	private string IPAD_PREFAB = "SHOP_1024";	
	private string ANDROID_PREFAB = "SHOP_827";
	private string OTHERS_PREFAB = "SHOP_827";
	private string ASSETS_PATH = "Images/shop_menu/";
	
	private GUITexture _bg = null;
	
	private int currentIndex = 0;
	/// <summary>
	/// Child names under UI_FEATURES, in index order: 0 is the endurance bundle and 1 the ultimate
	/// one. Both currentIndex and the stored bundle id index into this list.
	/// </summary>
	private ArrayList bundelList = new ArrayList();	
	private GUILayer guiLayer = null;
	private bool startedTouch = false;
    private Vector2 touchStartPoint	;			
	private Vector2 touchEndPoint;		
	/// <summary>
	/// Vertical band, in pixels from the screen bottom, where a swipe must begin to count. Start
	/// scales both ends by Screen.height / CONST.BASE_HEIGHT, so with a ratio of 2 the band becomes
	/// 60 to 400.
	/// </summary>
	private int touchMinY = 30;
	private int touchMaxY = 200;
	
	#endregion

	#region implemented abstract members of UIController

	/// <summary>
	/// Android loads its prefab from Prefabs/UINew. Every other UI type, including unknown ones,
	/// loads from Prefabs/UI.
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
		
		// Only the x axis is stretched by the delta ratio; y and z stay at 1.
		float scaleFactor = GameUtil.GetDeltaRatio();
		uiParentGO.transform.localScale = new Vector3(scaleFactor,1,1);
		
		// Cached here because Update hit-tests every touch against this layer each frame.
		guiLayer = Camera.main.GetComponent("GUILayer") as GUILayer;
	}

	public override void Start ()
	{
		base.Start ();
		
		GameObject tmpGO = null;
		
		uiButtons = GameUtil.FindChildByName(uiParentGO, "UI_BUTTONS");		
		
		tmpGO = GameUtil.FindChildByName(uiButtons, "BUTTON_LEFTARROW");		
		btnList[0] = tmpGO.GetComponent<UIButton>();
		btnList[0].scriptWithMethodToInvoke = this;
		btnList[0].methodToInvoke = "OnBack";
		
		tmpGO = GameUtil.FindChildByName(uiButtons, "BUTTON_PURCHASE");		
		btnList[1] = tmpGO.GetComponent<UIButton>();
		btnList[1].scriptWithMethodToInvoke = this;
		btnList[1].methodToInvoke = "OnBuyNow";
		
		tmpGO = GameUtil.FindChildByName(uiButtons, "BUTTON_MAIN_LEFTARROW");
		btnList[2] = tmpGO.GetComponent<UIButton>();
		btnList[2].scriptWithMethodToInvoke = this;
		btnList[2].methodToInvoke = "OnChangeTrackLeft";
		btnList[2].touchScaleFactor = new Vector3(1.5f,1,1.5f);
		
		tmpGO = GameUtil.FindChildByName(uiButtons, "BUTTON_MAIN_RIGHTARROW");
		btnList[3] = tmpGO.GetComponent<UIButton>();
		btnList[3].scriptWithMethodToInvoke = this;
		btnList[3].methodToInvoke = "OnChangeTrackRight";
		btnList[3].touchScaleFactor = new Vector3(1.5f,1,1.5f);		
				
		featuresGO = GameUtil.FindChildByName(uiParentGO, "UI_FEATURES");			
		// All bundle panels start hidden, so only the stored one is shown below.
		featuresGO.BroadcastMessage("Hide", true);	
		
		bundelList.Add("FEATURES_ENDURANCE");
		bundelList.Add("FEATURES_ULTIMATE");
		
		// A tap on the bundle shown opens its feature pages.
		foreach(string bundel in bundelList){
			UIButton bundelBtn = GameUtil.FindChildByName(featuresGO, bundel).GetComponent<UIButton>();
			bundelBtn.scriptWithMethodToInvoke = this;
			bundelBtn.methodToInvoke = "OnFeatures";
		}
		
		// The stored id indexes bundelList directly, so it must be 0 or 1. A missing key gives 0,
		// the endurance bundle.
		currentIndex = PlayerPrefs.GetInt(CONST.KEY_BUNDEL_ID, 0);
		crntBundel = GameUtil.FindChildByName(featuresGO, (string)bundelList[currentIndex]);
		crntBundel.SendMessage("Hide", false);	
		
		//save dmc index elected by user
		PlayerPrefs.SetInt(CONST.KEY_BUNDEL_ID, currentIndex);
			
		// The loading screen is dismissed one second after setup.
		Invoke("HideLoadingScreen", 1.0f);			
		
		float heightRatio = Screen.height/CONST.BASE_HEIGHT;
		touchMinY = (int)(touchMinY * heightRatio);
		touchMaxY = (int)(touchMaxY * heightRatio);					
	}

	public override void Update ()
	{
		for(int i = 0; i < iPhoneInput.touches.Length; ++i){											
			iPhoneTouch touch = iPhoneInput.touches[i];						
			GUIElement guiE = guiLayer.HitTest(touch.position);			
			// A touch over a GUI element on layer 17 stops all swipe handling for this frame,
			// including any touches after it.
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
				// An Ended touch only counts when the touch began inside the scaled band.
				if(touchStartPoint.y < touchMaxY && touchStartPoint.y >  touchMinY){			
					touchEndPoint = touch.position;				
					if(startedTouch){
						// Zeroing both y values makes the distance below purely horizontal.
						// Example: a start of (100, 80) and an end of (200, 150) give a distance
						// of 100, which is over 30, and since the finger moved right the previous
						// bundle is shown.
						touchStartPoint.y = 0;
						touchEndPoint.y = 0;
						
						if(Vector2.Distance(touchStartPoint, touchEndPoint) > 30){
							if(touchStartPoint.x < touchEndPoint.x){
								SendMessage("GoToPrev");	
							}else if(touchStartPoint.x > touchEndPoint.x){
								SendMessage("GoToNext");
							}
							// Once one swipe fires, the remaining touches of this frame are
							// skipped.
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
		
		int prevIndex = currentIndex;
		// Pre-increment, then wrap: from 1, ++ gives 2 and 2 % 2 gives 0.
		currentIndex = (++currentIndex)%TOTAL_BUNDEL;		
		
		// The new panel is shown before the old one is hidden. With exactly two bundles the two
		// indices always differ here.
		crntBundel = GameUtil.FindChildByName(featuresGO, (string)bundelList[currentIndex]);
		crntBundel.SendMessage("Hide", false);	
		
		prevBundel = GameUtil.FindChildByName(featuresGO, (string)bundelList[prevIndex]);
		prevBundel.SendMessage("Hide", true);	
		
		// Saving on every step keeps the feature scene, and a later return to the shop, on the
		// bundle last shown.
		PlayerPrefs.SetInt(CONST.KEY_BUNDEL_ID, currentIndex);			
	}
	
	private void GoToPrev(){
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
				
		int prevIndex = currentIndex;
		// Adding TOTAL_BUNDEL before the modulo keeps the result non-negative: from 0, -1 + 2 = 1
		// and 1 % 2 = 1.
		currentIndex = (--currentIndex + TOTAL_BUNDEL)%TOTAL_BUNDEL;		
		
		crntBundel = GameUtil.FindChildByName(featuresGO, (string)bundelList[currentIndex]);
		crntBundel.SendMessage("Hide", false);	
		
		prevBundel = GameUtil.FindChildByName(featuresGO, (string)bundelList[prevIndex]);
		prevBundel.SendMessage("Hide", true);	
		
		PlayerPrefs.SetInt(CONST.KEY_BUNDEL_ID, currentIndex);
	}
	
	/// <summary>
	/// The arrow buttons go through SendMessage, so they run the same private step methods a swipe
	/// does.
	/// </summary>
	public void OnChangeTrackLeft(){		
		SendMessage("GoToPrev");		
	}
	
	public void OnChangeTrackRight(){		
		SendMessage("GoToNext");
	}
	
	/// <summary>
	/// Returns null when no Texture exists at Images/shop_menu/ plus the given name.
	/// </summary>
	Texture LoadTexture (string fileName)
	{			
		print(fileName);
		
		string assetPath = ASSETS_PATH + fileName;
		
		return (Texture)Resources.Load(assetPath, typeof(Texture));		
	}  
	
	public void OnBuyNow(){		
		PlaySoundById(UISound.SELECT_SOUND);
		BuyCurrentBundle();
	}
	
	/// <summary>
	/// Index 0 buys pack 0; any other index buys pack 1.
	/// </summary>
	void BuyCurrentBundle(){		
		if(currentIndex == 0){					
			BuyPackage(0);									
		}else{					
			BuyPackage(1);			
		}
	}
	
	/// <summary>
	/// Does nothing when billing is unsupported. Otherwise CONST.TARGET_MARKET chooses the store,
	/// pack 0 maps to CONST.BUNDEL1 and any other pack to CONST.BUNDEL2. A market other than Google
	/// Play or Amazon only logs a message.
	/// </summary>
	void BuyPackage(int packId){		
		if(CONST.IS_BILLING_SUPPORTED){	
			if(CONST.TARGET_MARKET == CONST.AndroidMarket.GooglePlay){								
				if (packId == 0) {
					IABAndroid.purchaseProduct(CONST.BUNDEL1);
				}				
	  			else {
	    			IABAndroid.purchaseProduct(CONST.BUNDEL2);				
	  			} 	
			}else if(CONST.TARGET_MARKET == CONST.AndroidMarket.Amazon){
				Debug.Log("AmazonIAP packId: " + packId);
				if (packId == 0) {
					AmazonIAP.initiatePurchaseRequest(CONST.BUNDEL1);
				}				
	  			else {
	    			AmazonIAP.initiatePurchaseRequest(CONST.BUNDEL2);				
	  			}  				
			}else{
				Debug.Log("IAB Platfrom not found!");
			}			
		}
	}	
	
	/// <summary>
	/// Returns every button under UI_BUTTONS to its normal state and sets the _hide_loading
	/// preference to 1.
	/// </summary>
	void DoCleanup(){
		uiButtons.BroadcastMessage("SetControlState", UIButton.CONTROL_STATE.NORMAL);		
		PlayerPrefs.SetInt("_hide_loading", 1);							
	}		
	
	/// <summary>
	/// Opens the feature pages for the bundle whose index is already stored under
	/// CONST.KEY_BUNDEL_ID.
	/// </summary>
	public void OnFeatures(){
		PlaySoundById(UISound.SELECT_SOUND);
		StartCoroutine(LoadLevelByName(CONST.SHOP_FEATUERS));
	}
	
	public void OnBack(){		
		PlaySoundById(UISound.SELECT_SOUND);
				
		// Returns to the scene name stored under CONST.KEY_PREV_SCENE, or to the main menu when
		// none is stored.
		string _nextScene = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, CONST.MAIN_MENU);
		StartCoroutine(LoadLevelByName(_nextScene));		
	}
	
	#endregion
	
	#region Events
	
	void OnEnable(){
		// Subscribing here and unsubscribing in OnDisable limits the handler to the time the
		// component is enabled. This keeps the static event from calling a disabled or destroyed
		// shop.
		UnlockManager.bundleUnlockedEvent += bundleUnlocked;
	}
	
	void OnDisable(){				
		UnlockManager.bundleUnlockedEvent -= bundleUnlocked;
	} 
	
	//must listening ONE BUNDLE UNLOCKED
	void bundleUnlocked(string budndleId){		
		
		string message = string.Empty;
		
		// Only CONST.BUNDEL1 gets the endurance text. Every other id, unknown ones included, gets
		// the unlimited text.
		if(budndleId == CONST.BUNDEL1){
			message = PopUpBodyText.InAppBundleEndurance ;
		}else{
			 message = PopUpBodyText.InAppBundleUnlimited ;
		}					
		
		// The popup is given this GameObject and the name OnPopUpClose as its close callback.
		PopUpManager.GetInstance().ShowInfoPopUp(message, gameObject, "OnPopUpClose", PopUpTitleId.PopUp_Title_Tip);		
	}
	
	void OnPopUpClose(PopUpResponse pType){		
		PlaySoundById(UISound.SELECT_SOUND);		
	}
	
	#endregion
}
