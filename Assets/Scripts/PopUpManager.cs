/*
 * Provides one shared popup that lasts across scene loads and shows either an info message or a
 * yes/no question. A caller passes a body-text state name, a title id, a target object and a
 * method name; the manager shows the matching children, stores the target, and records which kind
 * of popup is up. The button handlers hide the popup and then send the user's answer to the stored
 * method with SendMessage. Only one callback is held at a time, so showing a new popup replaces
 * the pending one.
 */
using UnityEngine;

/// <summary>
/// The string constants are state names for the body-text toggle and are passed to SetToggleState,
/// so each value must match a state defined on that control.
/// </summary>
public struct PopUpBodyText
{
	public static string PositionFail = "PositionFail";
 	public static string RaceNotFinished = "RaceNotFinished";
 	public static string FirstPlace = "FirstPlace";
 	public static string SecondPlace = "SecondPlace";
 	public static string ThirdPlace = "ThirdPlace";
 	public static string UnlockedCar = "UnlockedCar";
 	public static string UnlockedBonusCar = "UnlockedBonusCar";
 	public static string UnlockedTrack = "UnlockedTrack";
 	public static string LockedCar02 = "LockedCar02";
	public static string LockedCar03 = "LockedCar03";
 	public static string LockedCar04 = "LockedCar04";
 	public static string LockedCar05 = "LockedCar05";
 	public static string LockedCar06 = "LockedCar06";
 	public static string LockedCar07 = "LockedCar07";
 	public static string LockedTrack02 = "LockedTrack02";
	public static string LockedTrack03 = "LockedTrack03";
 	public static string LockedTrack04 = "LockedTrack04";
 	public static string LockedTrack05 = "LockedTrack05";
 	public static string SubmitScore = "SubmitScore";
 	public static string SubmitBestCombo = "SubmitBestCombo";
	public static string CancelOpt = "CancelOpt";
 	public static string EraseOpt = "EraseOpt";
 	public static string ExitApp = "ExitApp";
 	public static string ConnectError = "ConnectError";
 	public static string SwitchToLocal = "SwitchToLocal";
 	public static string EventWarning = "EventWarning";
 	public static string LearnToPlay = "LearnToPlay";
 	
	public static string CarsBundle1Info = "CarsBundle1Info";
	public static string CarsBundle2Info = "CarsBundle2Info";
	public static string TrackBundle1Info = "TrackBundle1Info";
	public static string TrackBundle2Info = "TrackBundle2Info";

	public static string UpgradeToFull = "UpgradeToFull";
	public static string InAppBundleEndurance = "InAppBundleEndurance";
	public static string InAppBundleUnlimited = "InAppBundleUnlimited";
	public static string InAppUpgrade = "InAppUpgrade";
}

public class PopUpManager : UIController
{
	
	const string ASSETS_PATH = "Images/popups/";

	static PopUpManager instance = null;
	GameObject itemsRoot, titleGO, panelGO, bodyTextGO, yesBtnGO, noBtnGO, closeBtnGO, yesNoDivGO;
	UIButton btnYes,btnNo, btnClose, btnPanel;	//Buttons	
	UIStateToggleBtn popTitle, popText;
	
	/// <summary>
	/// The target and method name for the current popup's reply; each Show call overwrites both.
	/// </summary>
	GameObject callBackRef;
	string callBackFunc;
	
	/// <summary>
	/// Decides how OnDone behaves: only the info type closes on a panel, text or close-button tap.
	/// </summary>
	PopUpType currentType = PopUpType.PopUp_Type_None;
	
	bool isShowing;

	public override void Awake() {
		// Set before base.Awake so the base setup sees it.
		playUIMusic = false;
		base.Awake();
		
        // The first instance is kept and survives scene loads; any later copy destroys its own
        // GameObject.
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }else { Destroy(gameObject); }
	}

	public static PopUpManager GetInstance(){
		// Returns null until some instance has run Awake.
		return instance;
	}
	
	public override void Start ()
	{
		base.Start();
		
		float ratio = GameUtil.GetDeltaRatio();
		
		itemsRoot = this.gameObject;
		itemsRoot.transform.localScale = new Vector3(ratio,1.0f,1.0f);
		
		GameObject tempGO, uiCategoryContainerRef;
		uiCategoryContainerRef = GameUtil.FindChildByName(itemsRoot, "UI_BUTTONS");		
		
		//YES
		yesBtnGO = GameUtil.FindChildByName(uiCategoryContainerRef, "BUTTON_YES");		
		btnYes = yesBtnGO.GetComponent<UIButton>();
		btnYes.scriptWithMethodToInvoke = this;
		btnYes.methodToInvoke = "OnYes";
	
		//NO
		noBtnGO = GameUtil.FindChildByName(uiCategoryContainerRef, "BUTTON_NO");		
		btnNo = noBtnGO.GetComponent<UIButton>();
		btnNo.scriptWithMethodToInvoke = this;
		btnNo.methodToInvoke = "OnNo";

		//CLOSE
		closeBtnGO = GameUtil.FindChildByName(uiCategoryContainerRef, "BUTTON_CLOSE");		
		btnClose = closeBtnGO.GetComponent<UIButton>();
		btnClose.scriptWithMethodToInvoke = this;
		btnClose.methodToInvoke = "OnDone";
	
		// PANEL
		panelGO = GameUtil.FindChildByName(itemsRoot, "UI_POPUP_PANEL");		
		btnPanel = panelGO.GetComponent<UIButton>();
		btnPanel.scriptWithMethodToInvoke = this;
		// The close button, the panel background and, in info mode, the body text all route to
		// OnDone.
		btnPanel.methodToInvoke = "OnDone";
		
		//TITLE
		titleGO = GameUtil.FindChildByName(itemsRoot, "UI_TITLES");
		popTitle = titleGO.GetComponent<UIStateToggleBtn>();		
		popTitle.controlIsEnabled = false;
		
		bodyTextGO = GameUtil.FindChildByName(itemsRoot, "UI_TEXTS");
		popText = bodyTextGO.GetComponent<UIStateToggleBtn>();		
		popText.scriptWithMethodToInvoke = this;
		popText.methodToInvoke = "OnDone";
		
		yesNoDivGO = GameUtil.FindChildByName(itemsRoot, "UI_DASH");		
		
		// Starts hidden, so nothing shows until a caller asks for a popup.
		HidePopUp();
	}
	
	public bool IsPopupVisible() {
		return isShowing;
	}
	
	void HidePopUp() {
		isShowing = false;
		// Sends Hide(true) to every child; DontRequireReceiver lets children without a Hide method
		// be skipped.
		itemsRoot.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
	}	
	
	//NORMAL INFO POPUP
	public void ShowInfoPopUp(string bodyText, GameObject callBackRef, string callBackFunc, PopUpTitleId iconId) {
		
		isShowing = true;	
		// Unhides all children first, then hides the yes, no and divider parts, so only the close
		// button remains for replying.
		itemsRoot.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		yesBtnGO.SendMessage("Hide", true);
		noBtnGO.SendMessage("Hide", true);
		yesNoDivGO.SendMessage("Hide", true);
		
		this.callBackRef = callBackRef;
		this.callBackFunc = callBackFunc;
			
		popTitle.SetToggleState(iconId.ToString());
		popText.SetToggleState(bodyText);
		// Tapping the text closes an info popup; the yes/no version turns this off so a reply must
		// come from a button.
		popText.controlIsEnabled = true;
		
		currentType = PopUpType.PopUp_Type_Info;
	}
	
	public void ShowYesNoPopUp(string bodyText, GameObject callBackRef, string callBackFunc, PopUpTitleId iconId) {
		isShowing = true;
		itemsRoot.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		// Everything is unhidden except the close button, leaving yes and no as the only replies.
		closeBtnGO.SendMessage("Hide", true);
		
		this.callBackRef = callBackRef;
		this.callBackFunc = callBackFunc;

		popTitle.SetToggleState(iconId.ToString());
		popText.SetToggleState(bodyText);
		popText.controlIsEnabled = false;
		
		currentType = PopUpType.PopUp_Type_Yes_No;
	}

	//load method for reading a texture from the resources
	Texture LoadTexture(string fileName) {
		// Looks the file name up under Images/popups/ in Resources and returns null if it is
		// missing or not a texture.
		string assetName = ASSETS_PATH + fileName;
		return Resources.Load(assetName, typeof(Texture)) as Texture;
	}
	//#### Events ####
	
	private void OnDone() {
		// In yes/no mode a panel tap does nothing here, so the question stays open until Yes or No
		// is pressed.
		if(currentType == PopUpType.PopUp_Type_Info){
			PlaySoundById(UISound.POPUP_CLOSE);
			
			Debug.Log("OnDone");
			
			HidePopUp();
			callBackRef.SendMessage(callBackFunc, PopUpResponse.PopUp_Done, SendMessageOptions.DontRequireReceiver);
		}
		
		// Resets the close button to its normal state whether or not the popup was closed.
		btnClose.SendMessage("SetControlState", UIButton.CONTROL_STATE.NORMAL,SendMessageOptions.DontRequireReceiver);
	}
	
	private void OnYes() {
		
		PlaySoundById(UISound.SELECT_SOUND);
		
		Debug.Log("OnYes");
					
		// Hides before the callback, so a popup the callback opens is not hidden straight after.
		HidePopUp();
		callBackRef.SendMessage(callBackFunc, PopUpResponse.PopUp_Yes, SendMessageOptions.DontRequireReceiver);
	}
	
	
	private void OnNo() {
		PlaySoundById(UISound.SELECT_SOUND);
		
		Debug.Log("OnNo");		
		
		HidePopUp();	
		callBackRef.SendMessage(callBackFunc, PopUpResponse.PopUp_No, SendMessageOptions.DontRequireReceiver);
	}
}
