/*
 * Runs the upgrade screen. Awake instantiates the prefab for the current screen size, scales it
 * horizontally and gets the unlock manager. Start wires the right-arrow button to OnUpgrade. The
 * first tap asks in a yes/no popup whether to upgrade: Yes starts a purchase of one bundle through
 * Google Play or Amazon, depending on the target market, and any other answer leaves for the page
 * stored in CONST.NEXT_PAGE. While the controller is enabled, a bundle-unlocked event shows an
 * info popup whose close also leaves.
 */
using UnityEngine;

public class UpgradeController : UIController {
	
	private UIButton btnUpgrade;
	private GameObject uiParentGO;
	private GameObject uiButtons;
	private GameObject featuresGO;
	private GameObject crntBundel;
	private GameObject prevBundel;
	
	//For Purchase
	private UnlockManager           _unlockManager;
	/// <summary>
	/// Set once the user confirms a purchase; after that, the arrow button skips the popup and
	/// navigates away.
	/// </summary>
	private bool 					isPurchasing 	= false;
	
	private string IPHONE_PREFAB	= "UPGRADE_480";
	private string RETINA_PREFAB	= "UPGRADE_960";
	private string IPAD_PREFAB 		= "UPGRADE_1024";
	private string ANDROID_PREFAB 	= "UPGRADE_827";
	private string OTHERS_PREFAB 	= "UPGRADE_827";
	
	public override void Awake()
	{
		base.Awake();		
		if(CONST.GAME_UI == UIType.IPHONE_RETINA)
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/"+IPHONE_PREFAB)) as GameObject;	
		else if(CONST.GAME_UI == UIType.RETINA)
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/"+RETINA_PREFAB)) as GameObject;
		else if(CONST.GAME_UI == UIType.IPAD_RETINA)
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/"+IPAD_PREFAB)) as GameObject;
		else if(CONST.GAME_UI == UIType.ANDROID)
			uiParentGO = Instantiate(Resources.Load("Prefabs/UINew/"+ANDROID_PREFAB)) as GameObject;
		else
			uiParentGO = Instantiate(Resources.Load("Prefabs/UI/"+OTHERS_PREFAB)) as GameObject;
		
		float deltaRatio			   	= GameUtil.GetDeltaRatio();
		uiParentGO.transform.localScale	= new Vector3(deltaRatio, 1f, 1f);	
		
		_unlockManager		   = UnlockManager.GetInstance();		
	}
	
	public override void Start () {
		base.Start();
		GameObject go               = null;		
		uiButtons					= GameUtil.FindChildByName(uiParentGO, "UI_BUTTONS"	);		
		go 			                = GameUtil.FindChildByName(uiButtons, "BUTTON_RIGHTARROW"		);
		btnUpgrade					= go.GetComponent<UIButton>();
		btnUpgrade.scriptWithMethodToInvoke	= this;
		btnUpgrade.methodToInvoke 			= "OnUpgrade"; 		
		Invoke("HideLoadingScreen", 1f);
		UIMusicController.GetInstance().PlayMusic("intro_loop");
	}
	
	private void OnUpgrade() {		
		PlaySoundById(UISound.SELECT_SOUND);
		if(!isPurchasing) {
			PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.UpgradeToFull, gameObject, "OnPopUpUpgrade", PopUpTitleId.PopUp_Title_Tip);
		}
		else {
			// The pending destination is read before CONST.NEXT_PAGE is reset to mainMenu, so it
			// is used once and then falls back to the main menu.
			string nextPage = CONST.NEXT_PAGE;
			CONST.NEXT_PAGE = "mainMenu";
			StartCoroutine(LoadLevelByName(nextPage));
		}
		
	}
	
	/// <summary>
	/// This method is named as a string in the popup call in OnUpgrade, as OnPopUpClose is in
	/// bundleUnlocked, so renaming either breaks its callback.
	/// </summary>
	private void OnPopUpUpgrade(PopUpResponse pType) {
		print(pType.ToString());
		switch(pType) {
			case PopUpResponse.PopUp_Yes:  //OK
				PlaySoundById(UISound.SELECT_SOUND);
				isPurchasing = true;
				// Any market other than Google Play goes through Amazon's purchase request.
				if(CONST.TARGET_MARKET == CONST.AndroidMarket.GooglePlay) {					
					IABAndroid.purchaseProduct(CONST.BUNDEL3);	
				}
				else {
					AmazonIAP.initiatePurchaseRequest(CONST.BUNDEL3);
				}
			break;
			default:
				PlaySoundById(UISound.SELECT_SOUND);
				string nextPage = CONST.NEXT_PAGE;
				CONST.NEXT_PAGE = "mainMenu";
				StartCoroutine(LoadLevelByName(nextPage));
			break;
		}
	}
	
	private void OnPopUpClose(PopUpResponse pType) {
		PlaySoundById(UISound.SELECT_SOUND);
		string nextPage = CONST.NEXT_PAGE;
		CONST.NEXT_PAGE = "mainMenu";
		StartCoroutine(LoadLevelByName(nextPage));		
	}
	
	
	
	private void OnEnable() {
		// Subscribing here and unsubscribing in OnDisable keeps the static event from calling into
		// a disabled or destroyed controller.
		UnlockManager.bundleUnlockedEvent += bundleUnlocked;
	}
	
	private void OnDisable() {
		UnlockManager.bundleUnlockedEvent -= bundleUnlocked;
	}
	
	private void bundleUnlocked(string budndleId) {
		PopUpManager.GetInstance().ShowInfoPopUp(PopUpBodyText.InAppUpgrade, gameObject, "OnPopUpClose", PopUpTitleId.PopUp_Title_Tip);
	}
	
}
