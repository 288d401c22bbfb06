/*
 * Persistent loading overlay. Awake keeps the object across scene loads, scales it horizontally,
 * finds the loading animation toggle and picks a random background for the current screen size.
 * Start then toggles the animation state over and over through self-rescheduling Invoke calls for
 * as long as the object lives.
 */
using UnityEngine;

public class loadingScreenManager : MonoBehaviour
{
	public float speed = 4f;
	
	private float animInterval;
	
	private Texture theTexture;
	private string thePath;	
	
	private GameObject loadingAnimGO;
	private UIStateToggleBtn anim;
	
	private string IPHONE_LOADING = "Images/loading_screens/480/"	;
	private string RETINA_LOADING = "Images/loading_screens/960/"	;
	private string IPAD_LOADING	= "Images/loading_screens/1024/";
	private string ANDROID_LOADING	= "Images/loading_screens/827/";
	private string OTHERS_LOADING	= "Images/loading_screens/827/";
	void Awake()
	{		
		DontDestroyOnLoad(this);		
		Random.seed = (int)Time.time;
		float deltaRatio	= GameUtil.GetDeltaRatio();
		gameObject.transform.localScale	= new Vector3(deltaRatio, 1f, 1f);		
		loadingAnimGO 		= GameUtil.FindChildByName(gameObject, "LOADING_ANIM");		
		anim 				= loadingAnimGO.GetComponent<UIStateToggleBtn>();
		showLoader();			
	}	
	
	void Start()
	{		
		// Time.deltaTime here is the current frame's duration, so the interval is speed frames'
		// worth of time: for example, 4 × 1/30 s ≈ 0.13 s at 30 fps.
		animInterval	= speed * Time.deltaTime;		
		WheelAnim();		
	}
	
	
	private void WheelAnim()
	{		
		anim.ToggleState();
		// Each call schedules the next, so the toggle loop runs until the object is destroyed or
		// the invoke is cancelled.
		Invoke("WheelAnim", animInterval);
	}
	
	private void RemoveBlackOut()
	{
		GameObject go = GameObject.Find("BlackFade");
		if (go) Destroy(go);
	}
	
	public void hideAll()
	{
		PlayerPrefs.SetInt("_hide_loading",1);
	}
	
	
	public void showLoader()
	{
		// Integer Range excludes the upper bound, so the index is 1, 2 or 3, choosing
		// LOADING_SCREEN1 to LOADING_SCREEN3 in the size-specific folder.
		int index = Random.Range(1,4);
		Debug.Log(index);
		Texture2D texture;
		if(CONST.GAME_UI == UIType.IPHONE_RETINA)
			texture = Resources.Load(IPHONE_LOADING+"LOADING_SCREEN"+index.ToString()) as Texture2D;
		else if(CONST.GAME_UI == UIType.RETINA)
			texture = Resources.Load(RETINA_LOADING +"LOADING_SCREEN"+index.ToString()) as Texture2D;
		else if(CONST.GAME_UI == UIType.IPAD_RETINA)
			texture = Resources.Load(IPAD_LOADING+"LOADING_SCREEN"+index.ToString()) as Texture2D;
		else if(CONST.GAME_UI == UIType.ANDROID)
			texture = Resources.Load(ANDROID_LOADING+"LOADING_SCREEN"+index.ToString()) as Texture2D;
		else
			texture = Resources.Load(OTHERS_LOADING+"LOADING_SCREEN"+index.ToString()) as Texture2D;
		
		gameObject.renderer.material.mainTexture = texture;
		
	}	
	
	
	
}
