/*
 * Shows a six-page tutorial. Awake instantiates the prefab for the current screen size and
 * stretches it horizontally. Start finds the six page buttons, routes each to OnNext and hides all
 * but the first. Each tap then reveals the next page, and after the last page the scene returns to
 * car selection or options, depending on the saved previous scene.
 */
using UnityEngine;

public class TutorialController : UIController {
	
	private GameObject uiParentGO;
	private UIButton[] tutList = new UIButton[6];		
	private GameObject[] goTut = new GameObject[6];	
	
	private string IPHONE_PREFAB	= "TUTORIAL_480";
	private string RETINA_PREFAB	= "TUTORIAL_960";
	private string IPAD_PREFAB 		= "TUTORIAL_1024";
	private string ANDROID_PREFAB 	= "TUTORIAL_827";
	private string OTHERS_PREFAB 	= "TUTORIAL_827";
	/// <summary>
	/// Index of the page the next tap reveals. Page 0 starts visible, so taps with index 1 to 5
	/// step through the pages and the tap at index 6 leaves the scene.
	/// </summary>
	private int index = 1;
	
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
		
		float deltaRatio			= GameUtil.GetDeltaRatio();
		uiParentGO.transform.localScale	= new Vector3(deltaRatio, 1f, 1f);
	}
	public override void Start () {
		base.Start();
		for(int i=0; i < tutList.Length; i++) {
			goTut[i]	                 = GameUtil.FindChildByName(uiParentGO, "UI_TUTORIAL"+(i+1));			
			tutList[i]                   = goTut[i].GetComponent<UIButton>();
			tutList[i].scriptWithMethodToInvoke = this;
			tutList[i].methodToInvoke           = "OnNext";			
			if(i > 0) goTut[i].active = false;
		}
		Invoke("HideLoadingScreen", 1f);
	}
	
	
	private void OnNext() {
		Debug.Log(index);
		if(index > 5) {
			PlaySoundById(UISound.SELECT_SOUND);
			// Any saved previous scene other than car selection, including the default when
			// nothing is saved, returns to options.
			string prevScene = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, CONST.OPTIONS);
			if(prevScene == CONST.CAR_SELECTION) {
				StartCoroutine(LoadLevelByName(CONST.CAR_SELECTION));
			} else {
				StartCoroutine(LoadLevelByName(CONST.OPTIONS));
			}
		} else {
			goTut[index].active = true;
			goTut[index - 1].active = false;	
			PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		}
		index++;
	}
	
	
}
