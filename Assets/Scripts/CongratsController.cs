/*
 * Shows the congratulations screen. Awake loads the prefab for the current UI type and scales it;
 * Start binds the back and leaderboard buttons, hides the loading screen after a second and resets
 * this difficulty's congrats flag. Each button plays a sound and loads its scene.
 */
using UnityEngine;

public class CongratsController : UIController
{

    private string IPHONE_PREFAB = "CONGRATS_480";
    private string RETINA_PREFAB = "CONGRATS_960";
    private string IPAD_PREFAB = "CONGRATS_1024";
    private string ANDROID_PREFAB = "CONGRATS_827";
    private string OTHERS_PREFAB = "CONGRATS_827";

    private GameObject uiParentGO;
    private UIButton[] btnList = new UIButton[2];

    public override void Awake()
    {
        base.Awake();
        // The Android prefab comes from Prefabs/UINew/ and the others from Prefabs/UI/.
        if (CONST.GAME_UI == UIType.IPHONE)
        {
            uiParentGO = (GameObject)Instantiate(Resources.Load("Prefabs/UI/" + IPHONE_PREFAB));
        }
        else if (CONST.GAME_UI == UIType.IPAD)
        {
            uiParentGO = (GameObject)Instantiate(Resources.Load("Prefabs/UI/" + IPAD_PREFAB));
        }
        else if (CONST.GAME_UI == UIType.RETINA)
        {
            uiParentGO = (GameObject)Instantiate(Resources.Load("Prefabs/UI/" + RETINA_PREFAB));
        }
        else if (CONST.GAME_UI == UIType.ANDROID)
        {
            uiParentGO = (GameObject)Instantiate(Resources.Load("Prefabs/UINew/" + ANDROID_PREFAB));
        }
        else
        {
            uiParentGO = (GameObject)Instantiate(Resources.Load("Prefabs/UI/" + OTHERS_PREFAB));
        }
        // Only the x scale follows the delta ratio.
        float ratio = GameUtil.GetDeltaRatio();
        uiParentGO.transform.localScale = new Vector3(ratio, 1f, 1f);
    }


    public override void Start()
    {
        base.Start();
        GameObject t_button = null;
        GameObject t_parent = GameUtil.FindChildByName(uiParentGO, "UI_BUTTONS");

        t_button = GameUtil.FindChildByName(t_parent, "UI_BUTTON_LEFTARROW");
        btnList[0] = t_button.GetComponent<UIButton>();
        btnList[0].scriptWithMethodToInvoke = this;
        // The method names are strings matched to the public methods below, so a rename must
        // change both.
        btnList[0].methodToInvoke = "OnBack";

        t_button = GameUtil.FindChildByName(t_parent, "UI_BUTTON_HIGHSCORES");
        btnList[1] = t_button.GetComponent<UIButton>();
        btnList[1].scriptWithMethodToInvoke = this;
        btnList[1].methodToInvoke = "OnLeaderBoard";

        Invoke("HideLoadingScreen", 1f);

        //record for not allow goto congrats scene mannually
        int level = PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, 0);
        // The flag key has the difficulty appended: level 2 writes KEY_SHOW_CONGRATS + "2", so
        // each difficulty keeps its own flag.
        PlayerPrefs.SetInt(CONST.KEY_SHOW_CONGRATS + level, 0);//0=no show, 1=show
    }

    public void OnBack()
    {
        PlaySoundById(UISound.SELECT_SOUND);
        StartCoroutine(LoadLevelByName(CONST.MAIN_MENU));
    }

    public void OnLeaderBoard()
    {
        PlaySoundById(UISound.SELECT_SOUND);
        StartCoroutine(LoadLevelByName(CONST.LEADER_BOARD));
    }
}
