/*
 * Runs a partner links screen. Awake instantiates a resolution-specific prefab, and Start wires
 * two bottom buttons and five sponsor buttons to handlers on this controller by method name. Each
 * link handler plays a sound, stores a target address in openingURL and opens a yes/no popup that
 * calls OnPopUpCallBack on this GameObject. The callback opens whatever address was stored last,
 * so each handler stores the address before it shows the popup. The back button loads CONST.BONUS.
 */
using UnityEngine;

public class BonusPartnerController : UIController {
	
	private string IPHONE_PREFAB = "BONUS_PARTNERS_480";
	private string RETINA_PREFAB = "BONUS_PARTNERS_960";
	private string IPAD_PREFAB = "BONUS_PARTNERS_1024";
	
	private string ANDROID_PREFAB = "BONUS_PARTNERS_827";
	
	private string OTHERS_PREFAB = "BONUS_PARTNERS_827";
	
	private GameObject uiParentGO;
	
	private UIButton[] btnList = new UIButton[2];
	/// <summary>
	/// Slots 0 to 4 hold the buttons that Start wires to OnDMCC, OnConditions, OnRoyalPurple,
	/// OnAbomination and OnGoodFight, in that order.
	/// </summary>
	private UIButton[] sponsorsList = new UIButton[5];
		
	/// <summary>
	/// Shared by the link handlers and OnPopUpCallBack. It holds only the most recent choice, so a
	/// second link tapped before the popup is answered replaces the first.
	/// </summary>
	private string openingURL;
	
	public override void Awake()
	{
		base.Awake();
		
		// Uses the same prefab selection as the photo screen: Android reads from Prefabs/UINew,
		// and every other case reads from Prefabs/UI.
		if (CONST.GAME_UI == UIType.IPHONE)
		{
			uiParentGO = GameObject.Instantiate(Resources.Load("Prefabs/UI/" + IPHONE_PREFAB)) as GameObject;
		} else if (CONST.GAME_UI == UIType.RETINA)
		{
			uiParentGO = GameObject.Instantiate(Resources.Load("Prefabs/UI/" + RETINA_PREFAB)) as GameObject;
		} else if (CONST.GAME_UI == UIType.IPAD)
		{
			uiParentGO = GameObject.Instantiate(Resources.Load("Prefabs/UI/" + IPAD_PREFAB)) as GameObject;
		}
		else if (CONST.GAME_UI == UIType.ANDROID)
		{
			uiParentGO = GameObject.Instantiate(Resources.Load("Prefabs/UINew/" + ANDROID_PREFAB)) as GameObject;
		}
		else
		{
			uiParentGO = GameObject.Instantiate(Resources.Load("Prefabs/UI/" + OTHERS_PREFAB)) as GameObject;
		}
		
		float deltaRatio = GameUtil.GetDeltaRatio();
		
		// Stretches only the width by the ratio and leaves y and z at 1.
		uiParentGO.transform.localScale =  new Vector3(deltaRatio, 1, 1);
	}
	

	// Use this for initialization
	public override void Start () {
	
		base.Start();
		
		GameObject goTemp;
		GameObject bottomGO = GameUtil.FindChildByName(uiParentGO, "UI_BUTTONS");
		GameObject sponsorsGO = GameUtil.FindChildByName(uiParentGO, "UI_SPONSORS");
		
		goTemp = GameUtil.FindChildByName(bottomGO, "UI_BUTTON_LEFTARROW");
		btnList[0] = goTemp.GetComponent<UIButton>();
		btnList[0].scriptWithMethodToInvoke = this;
		btnList[0].methodToInvoke = "OnBack";
		
		// Each methodToInvoke string set here matches, by exact name, a handler declared further
		// down.
		goTemp = GameUtil.FindChildByName(bottomGO, "UI_BUTTON_VIEW_GAMES");
		btnList[1] = goTemp.GetComponent<UIButton>();
		btnList[1].scriptWithMethodToInvoke = this;
		btnList[1].methodToInvoke = "OnViewsOurGame";		
		
		
		goTemp = GameUtil.FindChildByName(sponsorsGO, "UI_SPONSORS_DMCC");
		sponsorsList[0] = goTemp.GetComponent<UIButton>();
		sponsorsList[0].scriptWithMethodToInvoke = this;
		sponsorsList[0].methodToInvoke = "OnDMCC";
				
		
		goTemp = GameUtil.FindChildByName(sponsorsGO, "UI_SPONSORS_CONDITIONS");
		sponsorsList[1] = goTemp.GetComponent<UIButton>();
		sponsorsList[1].scriptWithMethodToInvoke = this;
		sponsorsList[1].methodToInvoke = "OnConditions";	
		
		
		goTemp = GameUtil.FindChildByName(sponsorsGO, "UI_SPONSORS_ROYAL");
		sponsorsList[2] = goTemp.GetComponent<UIButton>();
		sponsorsList[2].scriptWithMethodToInvoke = this;
		sponsorsList[2].methodToInvoke = "OnRoyalPurple";
		
	
		goTemp = GameUtil.FindChildByName(sponsorsGO, "UI_SPONSORS_IAA");
		sponsorsList[3] = goTemp.GetComponent<UIButton>();
		sponsorsList[3].scriptWithMethodToInvoke = this;
		sponsorsList[3].methodToInvoke = "OnAbomination";
		
		
		goTemp = GameUtil.FindChildByName(sponsorsGO, "UI_SPONSORS_GOODFIGHT");
		sponsorsList[4] = goTemp.GetComponent<UIButton>();
		sponsorsList[4].scriptWithMethodToInvoke = this;
		sponsorsList[4].methodToInvoke = "OnGoodFight";
		
		// Hides the loading screen by name one second after wiring finishes.
		Invoke("HideLoadingScreen", 1f);
	}
	
	private void OnBack()
	{
		PlaySoundById(UISound.SELECT_SOUND);
		StartCoroutine(LoadLevelByName(CONST.BONUS));
	}
	
	private void OnDMCC()
	{
		PlaySoundById(UISound.SELECT_SOUND);
		openingURL = "http://www.sponsor-one.example/";
		// The address is stored before the popup opens so the callback can read it. The popup is
		// told to answer by calling OnPopUpCallBack on this object.
		PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.ExitApp,this.gameObject, "OnPopUpCallBack", PopUpTitleId.PopUp_Title_Exit);
	}
	
	private void OnOnderGround()
	{
		PlaySoundById(UISound.SELECT_SOUND);
		openingURL = "http://www.sponsor-two.example/";
		PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.ExitApp,this.gameObject, "OnPopUpCallBack", PopUpTitleId.PopUp_Title_Exit);
	}
	
	private void OnGoodFight()
	{
		PlaySoundById(UISound.SELECT_SOUND);
		openingURL = "http://www.sponsor-three.example/";
		PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.ExitApp,this.gameObject, "OnPopUpCallBack", PopUpTitleId.PopUp_Title_Exit);
	}
	
	private void  OnAbomination()
	{
		PlaySoundById(UISound.SELECT_SOUND);
		openingURL = "http://www.myspace.com/exampleband1";
		PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.ExitApp,this.gameObject, "OnPopUpCallBack", PopUpTitleId.PopUp_Title_Exit);
	}
	
	private void OnConditions()
	{
		PlaySoundById(UISound.SELECT_SOUND);
		openingURL = "http://www.myspace.com/exampleband2";
		PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.ExitApp,this.gameObject, "OnPopUpCallBack", PopUpTitleId.PopUp_Title_Exit);
	}
	
	private void OnRoyalPurple()
	{
		PlaySoundById(UISound.SELECT_SOUND);		
		openingURL = "http://sponsor-four.example";
		PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.ExitApp,this.gameObject, "OnPopUpCallBack", PopUpTitleId.PopUp_Title_Exit);
	}
	
	private void OnViewsOurGame()
	{
		PlaySoundById(UISound.SELECT_SOUND);		
		openingURL = "https://market.android.com/details?id=com.obrito.driftmania";
		PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.ExitApp,this.gameObject, "OnPopUpCallBack", PopUpTitleId.PopUp_Title_Exit);
	}
	
	/// <summary>
	/// Logs the response, then opens the stored address only on PopUp_Yes. Any other response does
	/// nothing further, and openingURL keeps its value until the next link tap overwrites it.
	/// </summary>
	private void OnPopUpCallBack(PopUpResponse pType)
	{
		print(pType.ToString());
		if (pType == PopUpResponse.PopUp_Yes)
		{
			Application.OpenURL( openingURL);
		}
		
	}
	
}
