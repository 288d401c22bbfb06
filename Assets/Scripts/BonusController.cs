/*
 * Builds a bonus photo gallery screen. Awake instantiates a UI prefab chosen by CONST.GAME_UI.
 * Start finds the prefab's buttons by child name, points each UIButton at a handler on this
 * controller by method name, and hides the four full-screen photos. Tapping thumbnail N shows
 * full-screen photo N, and tapping that photo hides it again. Start depends on uiParentGO, which
 * Unity sets up by running Awake first.
 */
using UnityEngine;

public class BonusController : UIController {
	
	private GameObject goThumb;
	
	private GameObject uiParentGO;
	
	private string IPHONE_PREFAB = "BONUS_PHOTOS_480";
	private string RETINA_PREFAB = "BONUS_PHOTOS_960";
	private string IPAD_PREFAB = "BONUS_PHOTOS_1024";
	
	private string ANDROID_PREFAB = "BONUS_PHOTOS_827";
	
	private string OTHERS_PREFAB = "BONUS_PHOTOS_827";
	
	private UIButton[] btnList = new UIButton[2];
	/// <summary>
	/// The thumbnail and full-screen arrays share one index: slot i holds picture i+1, so these
	/// arrays and goFull must stay at length four to line up with the OnThumbN and OnFullScreenN
	/// handlers.
	/// </summary>
	private UIButton[] photoTmbList = new UIButton[4];
	private UIButton[] photoFullList = new UIButton[4];
	
	private GameObject[] goFull = new GameObject[4];
	
	public override void Awake()
	{
		base.Awake();
		
		// Android loads from the Prefabs/UINew folder and every other branch from Prefabs/UI.
		// Unmatched UI types fall back to OTHERS_PREFAB, which has the Android prefab's name but
		// lives in the other folder.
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
		
		// Only the x scale takes the ratio, so the UI is stretched horizontally while its height
		// stays as authored; a ratio of 1.25 makes the layout 25% wider.
		uiParentGO.transform.localScale =  new Vector3(deltaRatio, 1, 1);
	}


	// Use this for initialization	
	public override void Start () {
		
		base.Start();
		
		
		GameObject goTemp = null;
		
		GameObject bottomGO = GameUtil.FindChildByName(uiParentGO, "UI_BUTTONS");
		
		GameObject thumbGO = GameUtil.FindChildByName(uiParentGO, "UI_PHOTOS_THUMB");
		
		GameObject fullScreenGO = GameUtil.FindChildByName(uiParentGO, "UI_PHOTOS_FULLSCREEN");
		
		goTemp = GameUtil.FindChildByName(bottomGO, "UI_BUTTON_LEFTARROW");
		btnList[0] = goTemp.GetComponent<UIButton>();
		btnList[0].scriptWithMethodToInvoke = this;
		btnList[0].methodToInvoke = "OnBack";
		
		
		goTemp = GameUtil.FindChildByName(bottomGO, "UI_BUTTON_VIEW_PARTNERS");
		btnList[1] = goTemp.GetComponent<UIButton>();
		btnList[1].scriptWithMethodToInvoke = this;
		btnList[1].methodToInvoke = "OnViewPartners";
		
		
		//Create Photo thumbs for 4 pictures
		for (int i = 0; i < photoTmbList.Length; i++)
		{
			// For i = 0 this looks up UI_PHOTO_THUMB1 and wires it to OnThumb1, so child names in
			// the prefab must use this one-based numbering.
			goThumb	= GameUtil.FindChildByName(thumbGO, "UI_PHOTO_THUMB" + (i+1) );
			photoTmbList[i] = goThumb.GetComponent<UIButton>();
			photoTmbList[i].scriptWithMethodToInvoke = this;
			photoTmbList[i].methodToInvoke = "OnThumb" + (i+1);
		}
		
		//Create Photo fullscreen for 4 pictures
		for (int i = 0; i < photoFullList.Length; i++)
		{
			goFull[i]	= GameUtil.FindChildByName(fullScreenGO, "UI_PHOTO_FULLSCREEN" + (i+1) );
			photoFullList[i] = goFull[i].GetComponent<UIButton>();
			photoFullList[i].scriptWithMethodToInvoke = this;
			photoFullList[i].methodToInvoke = "OnFullScreen" + (i+1);
			// Full-screen photos start hidden and become visible only through the matching
			// thumbnail handler.
			goFull[i].active = false;
		}
		
		// Runs HideLoadingScreen by name one second after every button is wired.
		Invoke("HideLoadingScreen", 1f);
	}
	
	private void OnBack()
	{
		PlaySoundById(UISound.SELECT_SOUND);
		StartCoroutine(LoadLevelByName(CONST.MAIN_MENU));
	}
	
	private void OnViewPartners()
	{
		PlaySoundById(UISound.SELECT_SOUND);
		StartCoroutine(LoadLevelByName(CONST.BONUS_PARTNER));
	}
	
	private void OnThumb1()
	{
		// Shows the first full-screen photo, which stays active until OnFullScreen1 hides it.
		goFull[0].active = true;
		
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
	}
	
	private void OnThumb2()
	{
		goFull[1].active = true;
		
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
	}
	
	private void OnThumb3()
	{
		goFull[2].active = true;
		
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
	}
	
	private void OnThumb4()
	{
		goFull[3].active = true;
		
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
	}
	
	private void OnFullScreen1()
	{
		goFull[0].active = false;
		
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
	}
	
	private void OnFullScreen2()
	{
		goFull[1].active = false;
		
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
	}
	
	private void OnFullScreen3()
	{
		goFull[2].active = false;
		
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
	}
	
	private void OnFullScreen4()
	{
		goFull[3].active = false;
		
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
	}

}
