/*
 * Runs the leaderboard screen: Awake instantiates a device-specific prefab and picks the server
 * endpoints from the stored board type, then Start wires the buttons and display widgets and reads
 * difficulty, scores and track from PlayerPrefs before calling SetLeaderBoardName.
 * SetLeaderBoardName sets the panel titles and always ends in PullData, which either fills
 * scoreList from local PlayerPrefs slots or posts a form to one of three endpoints. A server reply
 * arrives in Callback, while a 20-second timer falls back to SwitchToLocal; both paths end by
 * rebuilding scoreList, computing totalPage and showing page 0. Paging, whether from the arrow
 * buttons or vertical swipes in Update, changes currentPage modulo totalPage and redraws five rows
 * at a time. The members share scoreList, currentPage, totalPage, hasUpdateData and currentIndex.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Leader board controller. Implements all interactions for leader board page.
/// </summary>
public class LeaderBoardController : UIController
{
    private const string ASSETS_PATH = "Images/race_results/";
    /// <summary>
    /// Number of boards cycled by OnChangeCircuit: indices 0 to 7 are tracks, 8 is career stats and
    /// 9 is best combos.
    /// </summary>
    private const int TOTAL_INDEX = 10;
    
    private GameObject uiParentGO;
    private GameObject panelGO;
    /// <summary>
    /// Five buttons, filled in Start in this order: change circuit, back, continue, previous page,
    /// next page.
    /// </summary>
    private UIButton[] btnList = new UIButton[5];

    private UIStateToggleBtn difficultyMode;
    private UIStateToggleBtn pageCountText;
    private UIStateToggleBtn panelTitle;
    private UIStateToggleBtn panelType;
    /// <summary>
    /// Zero-based page shown; UpdateRowInfo also uses it to compute the rank number of each row.
    /// </summary>
    private int currentPage = 0;
    /// <summary>
    /// One page holds five entries, so every page calculation in this class uses 5.
    /// </summary>
    private GameObject[] panelTextRows = new GameObject[5];

    /// <summary>
    /// Used in Update so that touches landing on GUI elements in layer 17 are not treated as
    /// swipes.
    /// </summary>
    private GUILayer guiLayer;

    // Tracking which circuit to be shown
    private string _trackName;
    private string _driftType;
    /// <summary>
    /// Selects the board (0 to 9); it also feeds the local PlayerPrefs keys and the track field
    /// sent to the server.
    /// </summary>
    private int currentIndex = 0;

    // UI track description parameters
    private string _userName;
    private float _careerScore;
    private string _diffLevel;
    private float _score;
    private float _bestComboScore;

    /// <summary>
    /// Read from KEY_LEADER_BOARD_TYPE in Awake; the value 2 switches the endpoints and the Local
    /// enum value makes PullData skip the network.
    /// </summary>
    private int _leaderBoardState = 0;

    // Change different device UI
    private string IPHONE_PREFAB     = "LADERBOARD_480";
    private string RETINA_PREFAB     = "LADERBOARD_960";
    private string IPAD_PREFAB       = "LADERBOARD_1024";
    private string ANDROID_PREFAB    = "LADERBOARD_827";
    private string OTHERS_PREFAB     = "LADERBOARD_827";

    /// <summary>
    /// Holds ScoreInfo entries; the server order is kept as received, while local data is sorted
    /// with GameScoreSorter.
    /// </summary>
    private System.Collections.ArrayList scoreList = new System.Collections.ArrayList();
    private string scoreURL = "http://www.scoreboard.example/scoreboard/viewscore.php";
    private string careerScoreURL = "http://www.scoreboard.example/scoreboard/view_careerscore.php";
    private string comboURL = "http://www.scoreboard.example/scoreboard/viewcombo.php";
    /// <summary>
    /// Appended after difficulty and score before hashing in PullData.
    /// </summary>
    private static string hashKey = "HASH_KEY_PLACEHOLDER";
    /// <summary>
    /// Page count used as the modulus in GoToNext and GoToPrev; after data loads it is at most 3.
    /// </summary>
    private int totalPage = 3;
    /// <summary>
    /// Paging requests are ignored until data has loaded at least once.
    /// </summary>
    private bool hasUpdateData = false;
    /// <summary>
    /// Track index of the last race, sent as the track for the combo board (index 9).
    /// </summary>
    private int lastPlayedTrack = 0;

    #region Touch Swipe variables
    /// <summary>
    /// A swipe counts only if it starts strictly between touchMinY and touchMaxY; Start scales both
    /// values to the screen height.
    /// </summary>
    private int touchMinY = 30;
    private int touchMaxY = 200;
    private bool startedTouch = false;
    private Vector2 touchStartPoint;
    private Vector2 touchEndPoint;
    #endregion

    /// <summary>
    /// Override Awake to loading prefab
    /// </summary>
    public override void Awake()
    {
        // Base setup runs before the prefab is created, so the UI root exists before Start looks
        // up its children.
        base.Awake();
        #region Loading resources to different device
        // The prefab matches the UI type in CONST.GAME_UI, and any unlisted type gets the same
        // prefab as Android.
        if (CONST.GAME_UI == UIType.IPHONE_SD)
        {
            uiParentGO = Instantiate(Resources.Load("Prefabs/UI/" + IPHONE_PREFAB)) as GameObject;
        }
        else if (CONST.GAME_UI == UIType.IPHONE_HD)
        {
            uiParentGO = Instantiate(Resources.Load("Prefabs/UI/" + RETINA_PREFAB)) as GameObject;
        }
        else if (CONST.GAME_UI == UIType.IPAD)
        {
            uiParentGO = Instantiate(Resources.Load("Prefabs/UI/" + IPAD_PREFAB)) as GameObject;
        }
        else if (CONST.GAME_UI == UIType.ANDROID)
        {
            // Android loads from the UINew folder, while every other type uses the UI folder.
            uiParentGO = Instantiate(Resources.Load("Prefabs/UINew/" + ANDROID_PREFAB)) as GameObject;
        }
        else
        {
            uiParentGO = Instantiate(Resources.Load("Prefabs/UI/" + OTHERS_PREFAB)) as GameObject;
        }
        // Only the x axis is scaled by the delta ratio; y and z stay at 1.
        float ratio = GameUtil.GetDeltaRatio();
        uiParentGO.transform.localScale = new Vector3(ratio, 1f, 1f); 
        #endregion
        // The board type is read here because it decides the endpoints before Start triggers the
        // first PullData.
        _leaderBoardState = PlayerPrefs.GetInt(CONST.KEY_LEADER_BOARD_TYPE, 0);
        if (_leaderBoardState == 2)
        {
            // Board type 2 keeps the same script names but points at the event paths on the
            // server.
            scoreURL = "http://www.scoreboard.example/scoreboard_events/viewscore.php";
            careerScoreURL = "http://www.scoreboard.example/scoreboard_events/view_careerscore.php";
            comboURL = "http://www.scoreboard.example/scoreboard_events/viewcombo.php";
        }
    }

    /// <summary>
    /// Override void Start() to binding all interaction object.
    /// </summary>
    public override void Start()
    {
        base.Start();
        GameObject go = null; 

        // Buttons
        GameObject buttonsGO = GameUtil.FindChildByName(uiParentGO, "UI_BUTTONS");
        // Each button is found by child name and bound by method-name string, so renaming
        // OnChangeCircuit, OnBack, OnContinue, OnPrevPage or OnNextPage breaks these bindings.
        go = GameUtil.FindChildByName(buttonsGO, "BUTTON_CHANGE_CIRCUIT");
        btnList[0] = go.GetComponent<UIButton>(); 
        btnList[0].scriptWithMethodToInvoke = this;
        btnList[0].methodToInvoke = "OnChangeCircuit";

        go = GameUtil.FindChildByName(buttonsGO, "BUTTON_LEFTARROW");
        btnList[1] = go.GetComponent<UIButton>();
        btnList[1].scriptWithMethodToInvoke = this;
        btnList[1].methodToInvoke = "OnBack";

        go = GameUtil.FindChildByName(buttonsGO, "BUTTON_RIGHTARROW");
        btnList[2] = go.GetComponent<UIButton>();
        btnList[2].scriptWithMethodToInvoke = this;
        btnList[2].methodToInvoke = "OnContinue";

        // < Main Leader board buttons
        go = GameUtil.FindChildByName(buttonsGO, "BUTTON_MAIN_LEFTARROW");
        btnList[3] = go.GetComponent<UIButton>();
        btnList[3].scriptWithMethodToInvoke = this;
        btnList[3].methodToInvoke = "OnPrevPage";
        // Enlarges the touch scale on the page arrows, on x and z only.
        btnList[3].touchScaleFactor = new Vector3(1.5f, 1.0f, 1.5f);
        
        go = GameUtil.FindChildByName(buttonsGO, "BUTTON_MAIN_RIGHTARROW");
        btnList[4] = go.GetComponent<UIButton>();
        btnList[4].scriptWithMethodToInvoke = this;
        btnList[4].methodToInvoke = "OnNextPage";
        btnList[4].touchScaleFactor = new Vector3(1.5f, 1.0f, 1.5f);
        // End of Main buttons/>

        // Panel stuff
        panelGO = GameUtil.FindChildByName(uiParentGO, "UI_PANEL");

        // UI Row panel elements
        go = GameUtil.FindChildByName(panelGO, "PANEL_DIFF_MODE");
        difficultyMode = go.GetComponent<UIStateToggleBtn>();
        // The panel toggles are used only as displays, switched by state name, so input on them is
        // disabled.
        difficultyMode.controlIsEnabled = false;

        go = GameUtil.FindChildByName(panelGO, "PANEL_PAGE_COUNT");
        pageCountText = go.GetComponent<UIStateToggleBtn>();
        pageCountText.controlIsEnabled = false;

        go = GameUtil.FindChildByName(panelGO, "PANEL_TITLE");
        panelTitle = go.GetComponent<UIStateToggleBtn>();
        panelTitle.controlIsEnabled = false;

        go = GameUtil.FindChildByName(panelGO, "PANEL_TYPE");
        panelType = go.GetComponent<UIStateToggleBtn>();
        panelType.controlIsEnabled = false;

        // Row objects ROW1 to ROW5 map to indices 0 to 4 of panelTextRows, which UpdateRowInfo
        // indexes.
        GameObject textsGO = GameUtil.FindChildByName(panelGO, "PANEL_TEXTS");

        panelTextRows[0] = GameUtil.FindChildByName(textsGO, "ROW1");
        panelTextRows[1] = GameUtil.FindChildByName(textsGO, "ROW2");
        panelTextRows[2] = GameUtil.FindChildByName(textsGO, "ROW3");
        panelTextRows[3] = GameUtil.FindChildByName(textsGO, "ROW4");
        panelTextRows[4] = GameUtil.FindChildByName(textsGO, "ROW5");

        #region Retriving difficutly level and best races
        // Difficulty index 0 is easy, 1 is normal and any other value is treated as hard.
        int diffLevelIndex = PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, 0);
        _score = 0f;
        _careerScore = 0f;
        _score = PlayerPrefs.GetFloat(CONST.KEY_RACE_SCORE, 0f);
        // The career total is stored per difficulty, for example the key suffixed with "2" for
        // hard.
        _careerScore = PlayerPrefs.GetFloat(CONST.KEY_CAREER_TOATL + diffLevelIndex.ToString(), 0f);
        string modeText = "mode_easy";
        if (diffLevelIndex == 0)
        {
            modeText = "mode_easy";
        }
        else if (diffLevelIndex == 1)
        {
            modeText = "mode_normal";
        }
        else
        {
            modeText = "mode_hard";
        }
        #endregion

        difficultyMode.SetToggleState(modeText);
        // The GUILayer is looked up on the main camera; Update depends on it being present.
        guiLayer = Camera.main.GetComponent("GUILayer") as GUILayer;

        _trackName = PlayerPrefs.GetString(CONST.KEY_TRACK_NAME, CONST.DEFAULT_TRACK);
        _driftType = PlayerPrefs.GetString(CONST.KEY_DRIFT_TYPE, CONST.DEFAULT_DRIFT_TYPE);

        // The first drift type restores the saved track board; any other drift type opens the
        // best-combo board (index 9).
        if (_driftType == CONST.DRIFT_TYPE1)
        {
            currentIndex = PlayerPrefs.GetInt(CONST.KEY_TRACK_INDEX, 0);
        }
        else
        {
            currentIndex = 9;
        }

        // Computed from the track name and used only for the combo board request.
        lastPlayedTrack = CONST.GetTrackIndex(_trackName);
        
        // Rows are blanked before SetLeaderBoardName starts the first data load.
        ClearBoard();
        SetLeaderBoardName();
        Debug.Log("Track Index: " + lastPlayedTrack.ToString() + " name:" + _trackName);

        // Calculate the adjusted touchMin and Max according to screen resolutions
        float wRatio = Screen.height / CONST.BASE_HEIGHT;
        // Both limits are multiplied by wRatio, so a ratio of 2 turns 30 and 200 into 60 and 400.
        touchMinY = (Int32)(touchMinY * wRatio);
        touchMaxY = (Int32)(touchMaxY * wRatio);

        // The loading screen is hidden after one second no matter whether data has arrived.
        Invoke("HideLoadingScreen", 1.0f);
    }

    public override void Update()
    {
        // Checks each touch this frame, tracking one swipe through Began, Canceled and Ended.
        for (int i = 0; i < iPhoneInput.touches.Length; i++)
        {
            iPhoneTouch touch = iPhoneInput.touches[i];

            // GUI Hit Test
            GUIElement gHit = guiLayer.HitTest(touch.position);
            // A touch on a layer-17 GUI element returns from Update, so the remaining touches this
            // frame are not checked.
            if (gHit != null && gHit.gameObject.layer == 17)
            {
                // Do nothing, just return
                return;
            }

            if (touch.phase == iPhoneTouchPhase.Began)
            {
                startedTouch = true;
                touchStartPoint = touch.position;
            }

            if (touch.phase == iPhoneTouchPhase.Canceled)
            {
                startedTouch = false;
            }

            // Ended counts only when the stored start point lies inside the vertical band; the
            // start point comes from the last Began.
            if (touch.phase == iPhoneTouchPhase.Ended && touchStartPoint.y < touchMaxY && touchStartPoint.y > touchMinY)
            {
                touchEndPoint = touch.position;
                
                if (startedTouch)
                {
                    // Zeroing x makes the distance purely vertical: a start y of 100 and an end y
                    // of 160 give 60, which passes the 30-pixel test and, being upward, calls
                    // GoToNext.
                    touchStartPoint.x = 0f;
                    touchEndPoint.x = 0f;
                    float dist = Vector2.Distance(touchStartPoint, touchEndPoint);

                    // Trigger the swipe if distance is more than 30 pixels
                    if (dist > 30f)
                    {
                        // A finger moving down the screen (start y above end y) goes to the
                        // previous page.
                        if (touchStartPoint.y > touchEndPoint.y)
                        {
                            SendMessage("GoToPrev");
                        }
                        else if (touchStartPoint.y < touchEndPoint.y)
                        {
                            SendMessage("GoToNext");
                        }
                        // Once a swipe fires, the rest of this frame's touches are not checked.
                        break;
                    }
                }

                // Reached when an Ended touch did not produce a swipe, so the next swipe needs a
                // fresh Began.
                startedTouch = false;
            }
        }
    }

    void GoToNext()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        if (hasUpdateData)
        {
            // Wraps past the last page, so with totalPage 3 page 2 goes to 0.
            currentPage = (currentPage + 1) % totalPage;
            ShowScoreByPage(currentPage);
        }
    }

    void GoToPrev()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        if (hasUpdateData)
        {
            // Adding totalPage keeps the value non-negative, so page 0 goes to (0 - 1 + 3) % 3 =
            // 2.
            currentPage = (currentPage - 1 + totalPage) % totalPage;
            ShowScoreByPage(currentPage);
        }
    }

    /// <summary>
    /// Maps currentIndex to the title and column states: 0 to 7 are tracks, 8 shows career stats
    /// with a position column, 9 shows best combos, and anything else falls back to the track name.
    /// It always ends with PullData, so every board change reloads the data.
    /// </summary>
    void SetLeaderBoardName()
    {
        if (currentIndex == 0)
        {
            panelTitle.SetToggleState(CONST.TRACK1);
            panelType.SetToggleState("best_scores");
        }
        else if (currentIndex == 1)
        {
            panelTitle.SetToggleState(CONST.TRACK2);
            panelType.SetToggleState("best_scores");
        }
        else if (currentIndex == 2)
        {
            panelTitle.SetToggleState(CONST.TRACK3);
            panelType.SetToggleState("best_scores");
        }
        else if (currentIndex == 3)
        {
            panelTitle.SetToggleState(CONST.TRACK4);
            panelType.SetToggleState("best_scores");
        }
        else if (currentIndex == 4)
        {
            panelTitle.SetToggleState(CONST.TRACK5);
            panelType.SetToggleState("best_scores");
        }
        else if (currentIndex == 5)
        {
            panelTitle.SetToggleState(CONST.TRACK6);
            panelType.SetToggleState("best_scores");
        }
        else if (currentIndex == 6)
        {
            panelTitle.SetToggleState(CONST.TRACK7);
            panelType.SetToggleState("best_scores");
        }
        else if (currentIndex == 7)
        {
            panelTitle.SetToggleState(CONST.TRACK8);
            panelType.SetToggleState("best_scores");
        }
        else if (currentIndex == 8)
        {
            panelTitle.SetToggleState("career_stats");
            panelType.SetToggleState("position");
        }
        else if (currentIndex == 9)
        {
            panelTitle.SetToggleState("best_combos");
            panelType.SetToggleState("best_scores");
        }
        else
        {
            panelTitle.SetToggleState(_trackName);
            panelType.SetToggleState("best_scores");
        }

        PullData();
    }

    /// <summary>
    /// Updates the row info.
    /// </summary>
    /// <param name='rowIndex'>
    /// Index, starts from 0
    /// </param>
    /// <param name='nameStr'>
    /// Name
    /// </param>
    /// <param name='scoreStr'>
    /// Score
    /// </param>
    void UpdateRowInfo(Int32 rowIndex, String nameStr, String scoreStr)
    {
        print("row index : " + rowIndex);
        // rowIndex must be 0 to 4, because it indexes the five-element panelTextRows.
        GameObject row = panelTextRows[rowIndex];
        GameObject nameText = GameUtil.FindChildByName(row, "TEXT_NAME");
        GameObject rankText = GameUtil.FindChildByName(row, "TEXT_ROW_INDEX");
        GameObject scoreText = GameUtil.FindChildByName(row, "TEXT_SCORE");

        // Rank is currentPage * 5 + rowIndex + 1, so row 2 on page 1 shows 8; ClearBoard also goes
        // through here, so empty rows still show their rank.
        rankText.GetComponent<SpriteText>().Text = (currentPage * 5 + (rowIndex + 1)).ToString();
        nameText.GetComponent<SpriteText>().Text = nameStr;
        scoreText.GetComponent<SpriteText>().Text = scoreStr;
    }

    void RestScoreBoard()
    {
        // Every fresh data load starts again from the first page.
        ShowScoreByPage(0);
    }

    void ShowScoreByPage(int pageIndex)
    {
        // Clearing first keeps the rows blank past the end of the data on a short last page.
        ClearBoard();
        currentPage = pageIndex;
        pageCountText.SetToggleState("page_" + (pageIndex + 1).ToString());

        int startIndex = 5 * currentPage;
        int endIndex = startIndex + 5;

        // The end is capped at the list size: with 12 entries, page 2 runs from 10 to min(12, 15)
        // = 12 and fills rows 0 and 1.
        endIndex = scoreList.Count < endIndex ? scoreList.Count : endIndex;

        print("Page Count:" + currentPage + " StartIndex:" + startIndex + " EndIndex: " + endIndex + " Total Ele:" + scoreList.Count);
        for (Int32 i = startIndex; i < endIndex; i++)
        {
            ScoreInfo currInfo = (ScoreInfo)scoreList[i];
            // i % 5 turns the list position into a row slot on the current page.
            UpdateRowInfo(i % 5, currInfo.userName, currInfo.userScore.ToString());
        }
    }

    void ClearBoard()
    {
        // Writes empty name and score to all five rows, leaving only the rank numbers.
        for (Int32 i = 0; i < 5; i++)
        {
            UpdateRowInfo(i, string.Empty, string.Empty);
        }
    }

    void PullData()
    {
        // if we are local mode, dont trigger request.
        if (_leaderBoardState == (int)LeadervoardMeta.LeaderboardType.Local)
        {
            // In local mode no request is made, and paging is enabled right away.
            hasUpdateData = true;
            PopulateLoaclData();
            return;
        }

        // The loading screen is driven by PlayerPrefs flags; Callback and SwitchToLocal set the
        // matching _hide_loading flag.
        PlayerPrefs.SetInt("_show_loading", 1);
        // Every board change calls PullData, so any pending request is cancelled before a new one
        // starts.
        NetController.GetInstance().CancelRequest();

        int diffLevelIndex = PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, 0);
        if (diffLevelIndex == 0)
        {
            _diffLevel = "easy";
        }
        else if (diffLevelIndex == 1)
        {
            _diffLevel = "normal";
        }
        else
        {
            _diffLevel = "hard";
        }

        #region Get Score Value
        // A nonzero KEY_SUBMIT_SCORE means a new race result is waiting to be sent; when it is
        // zero, all score fields go out as 0 and the request only fetches the board.
        int shouldSubmitScore = PlayerPrefs.GetInt(CONST.KEY_SUBMIT_SCORE, 0);

        _bestComboScore = PlayerPrefs.GetFloat(CONST.KEY_RACE_BEST_COMBO, 0f);
        // For the second drift type the score field carries the best combo and no career score is
        // sent.
        if (_driftType == CONST.DRIFT_TYPE2)
        {
            _score = _bestComboScore;
            _careerScore = 0f;
        }

        if (shouldSubmitScore == 0)
        {
            _score = 0f;
            _careerScore = 0f;
            _bestComboScore = 0f;
        }
        #endregion

        _userName = PlayerPrefs.GetString(CONST.KEY_PLAYER_NAME, "No Name");
        print("Score: " + _score + " Career Total: " + _careerScore + " Best Combo:" + _bestComboScore);

        string selectedURL = null;
        string unHashString;

        // Hash value
        unHashString = string.Empty + _diffLevel.ToString() + _score.ToString() + hashKey;
        string hash = Encription.Md5Sum(unHashString);
        print(hash);

        WWWForm form = new WWWForm();
        // Track boards 0 to 7 send the full score form with track = currentIndex + 1; the career
        // board sends only uuid, source and level; the combo board sends lastPlayedTrack + 1 as
        // its track.
        if (currentIndex < 8)
        {
            form.AddField("uuid", iPhoneSettings.uniqueIdentifier);
            form.AddField("name", _userName);
            form.AddField("track", (currentIndex + 1).ToString());
            form.AddField("level", _diffLevel);
            form.AddField("score", _score.ToString());
            form.AddField("from", "iphone");
            form.AddField("career_score", _careerScore.ToString());
            form.AddField("combo_score", _bestComboScore.ToString());
            form.AddField("hash", hash);
            selectedURL = scoreURL;
        }
        else if (currentIndex == 8)
        {
            form.AddField("uuid", iPhoneSettings.uniqueIdentifier);
            form.AddField("from", "iphone");
            form.AddField("level", _diffLevel);
            selectedURL = careerScoreURL;
        }
        else
        {
            print("Last Played Track: " + lastPlayedTrack);
            form.AddField("uuid", iPhoneSettings.uniqueIdentifier);
            form.AddField("name", _userName);
            form.AddField("track", (lastPlayedTrack + 1).ToString());
            form.AddField("level", _diffLevel);
            form.AddField("from", "iphone");
            form.AddField("combo_score", _score.ToString());
            form.AddField("hash", hash);
            selectedURL = comboURL;
        }
        
        print("Base URL: " + selectedURL);

        WWW www = new WWW(selectedURL, form);
        // NetController runs the request as a coroutine and passes the finished WWW to Callback.
        StartCoroutine(NetController.GetInstance().Call(www, new NetController.Callback(Callback)));

        // Timeout: if Callback has not run within 20 seconds, SwitchToLocal offers the local
        // board.
        Invoke("SwitchToLocal", 20.0f);
    }

    void Callback(WWW www)
    {
        // A response, good or bad, stops the timeout from also firing.
        CancelInvoke("SwitchToLocal");

        PlayerPrefs.SetInt("_hide_loading", 1);
        if (www.error == null)
        {
            scoreList.Clear();
            try
            {
                // Entries are split on ';' and fields on ','; field 1 is the name and field 2 the
                // score, parsed as a float and truncated, so "a,X,1234.7;" gives X with 1234, and
                // empty or comma-less pieces are skipped.
                string[] codeLst = www.data.Split(";"[0]);
                foreach (string code in codeLst)
                {
                    int commaIndex = code.IndexOf(',');
                    if (code.Length > 0 && commaIndex != -1)
                    {
                        string[] eleArray = code.Split(',');

                        float numScore = float.Parse(eleArray[2]);
                        long longScore = (long)numScore;
                        ScoreInfo info = new ScoreInfo(eleArray[1], longScore);
                        scoreList.Add(info);
                    }
                }

                // Pages are count / 5 (integer division, so RoundToInt changes nothing) plus one
                // for any remainder, capped at 3: 7 entries give 2, 12 give 3 and 20 give 3. With
                // no entries totalPage stays 1 and hasUpdateData is not set here.
                currentPage = 0;
                totalPage = 1;
                if (scoreList.Count > 0)
                {
                    hasUpdateData = true;
                    totalPage = Mathf.RoundToInt(scoreList.Count / 5);
                    totalPage += (scoreList.Count % 5) == 0 ? 0 : 1;
                    totalPage = Mathf.Clamp(totalPage, 0, 3);
                }

                RestScoreBoard();
                // The pending score is cleared only after the reply parses; a parse exception is
                // logged and leaves the flag set.
                PlayerPrefs.SetInt(CONST.KEY_SUBMIT_SCORE, 0);
            }
            catch(System.Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        else
        {
            print(www.error);
            // On a network error with no pending score the local board is shown directly; with a
            // pending score the player is asked first.
            hasUpdateData = true;

            int shouldSubmitScore = PlayerPrefs.GetInt(CONST.KEY_SUBMIT_SCORE, 0);
            if (shouldSubmitScore == 0)
            {
                PopulateLoaclData();
            }
            else
            {
                PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.SwitchToLocal, base.gameObject, "OnLocalScore", PopUpTitleId.PopUp_Title_LeaderBoard);
            }
        }
    }

    void SwitchToLocal()
    {
        // Fires from the 20-second timer; it cancels the request so a late reply cannot overwrite
        // the board, then asks the player.
        PlayerPrefs.SetInt("_hide_loading", 1);
        // Cancel the past NetController request
        NetController.GetInstance().CancelRequest();

        PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.SwitchToLocal, base.gameObject, "OnLocalScore", PopUpTitleId.PopUp_Title_LeaderBoard);
    }

    /// <summary>
    /// Populates the loacl data.
    /// </summary>
    void PopulateLoaclData(){
        // Local boards keep 15 slots per board and difficulty, with keys built from slot, board
        // and difficulty, so slot 3 of board 0 on hard is "Loc_Name302".
        int diffLevelIndex = PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, 0);
        ArrayList scoreContents = scoreList;
        scoreContents.Clear();

        ScoreInfo info = null;
        string defaultName = "Empty";
        
        #region Check editor track and career
        // The career and combo boards default to "Not Available", which also stops the check below
        // from saving a new local score for them.
        if (currentIndex == 8 || currentIndex == 9)
        {
            defaultName = "Not Available";
        }
        #endregion

        int validIndex = -1;
        string actualName = string.Empty;
        string actualKey = string.Empty;
        long actualScore = 0;

        for (Int32 i = 0; i < 15; i++)
        {
            actualKey = "Loc_Name" + i.ToString() + currentIndex.ToString() + diffLevelIndex.ToString();
            actualName = PlayerPrefs.GetString(actualKey, defaultName);
            actualKey = "Loc_Score" + i.ToString() + currentIndex.ToString() + diffLevelIndex.ToString();
            actualScore = PlayerPrefs.GetInt(actualKey, 0);

            // Remembers the first slot still holding the default "Empty"; the new score is saved
            // there.
            if (actualName == "Empty" && validIndex == -1)
            {
                validIndex = i;
                print ("Index: " + validIndex);
            }

            info = new ScoreInfo(actualName, actualScore);
            scoreContents.Add(info);
            print("Loc_Name: " + actualName);
        }

        long scoreLong = 0;
        int shouldSubmitScore = PlayerPrefs.GetInt(CONST.KEY_SUBMIT_SCORE, 0);
        // A score is saved only when one is pending and the board is a track board.
        if (shouldSubmitScore != 0 && defaultName == "Empty")
        {
            _userName = PlayerPrefs.GetString(CONST.KEY_PLAYER_NAME, "No_Name");
            if (_driftType == CONST.DRIFT_TYPE2)
            {
                // The saved value matches the drift type: best combo for the second type, race
                // score otherwise.
                scoreLong = (Int64)PlayerPrefs.GetFloat(CONST.KEY_RACE_BEST_COMBO, 0f);
            }
            else
            {
                scoreLong = (Int64)PlayerPrefs.GetFloat(CONST.KEY_RACE_SCORE, 0f);
            }
            if (validIndex == -1)
            {
                // A full board keeps its best 15: the new score takes the slot of the lowest one,
                // if it beats it.
                int lowestIndex = 0;
                // With no empty slot, this scans for the lowest stored score.
                for (Int32 i = 1; i < 15; i++)
                {
                    if (((ScoreInfo)scoreContents[i]).userScore < ((ScoreInfo)scoreContents[lowestIndex]).userScore)
                    {
                        lowestIndex = i;
                    }
                }
                if (scoreLong > ((ScoreInfo)scoreContents[lowestIndex]).userScore)
                {
                    validIndex = lowestIndex;
                }
            }
            // The player's entry is appended before sorting, so the list can hold 16 entries,
            // though the 3-page cap shows at most the top 15.
            info = new ScoreInfo(_userName, scoreLong);
            scoreContents.Add(info);

            // GameScoreSorter orders the entries from highest to lowest score.
            scoreContents.Sort(new GameScoreSorter());

            actualKey = "Loc_Name" + validIndex.ToString() + currentIndex.ToString() + diffLevelIndex.ToString();
            PlayerPrefs.SetString(actualKey, _userName);

            actualKey = "Loc_Score" + validIndex.ToString() + currentIndex.ToString() + diffLevelIndex.ToString();
            // The score is stored as Int32 because PlayerPrefs keeps only int values.
            PlayerPrefs.SetInt(actualKey, (Int32)scoreLong);

            print("SelectedIndex: " + validIndex.ToString());
        }
        else
        {
            scoreContents.Sort(new GameScoreSorter());
        }

        // Same page rule as Callback: 15 or 16 entries both give 3 pages.
        totalPage = Mathf.RoundToInt(scoreList.Count / 5);
        totalPage += (scoreList.Count % 5) == 0 ? 0 : 1;
        totalPage = Mathf.Clamp(totalPage, 0, 3);

        RestScoreBoard();
        // Clears the pending score so revisiting the board does not save it again.
        PlayerPrefs.SetInt(CONST.KEY_SUBMIT_SCORE, 0);
    }

    /// <summary>
    /// Answer handler for the switch-to-local popup; Yes stores Local as the board type, so later
    /// visits skip the network in PullData.
    /// </summary>
    void OnLocalScore(PopUpResponse pType)
    {
        print(pType.ToString());
        if (pType == PopUpResponse.PopUp_Yes)
        {
            PlayerPrefs.SetInt(CONST.KEY_LEADER_BOARD_TYPE, (int)LeadervoardMeta.LeaderboardType.Local);
            PopulateLoaclData();
        }

        // The pending score is dropped whatever the answer.
        PlayerPrefs.SetInt(CONST.KEY_SUBMIT_SCORE, 0);
    }

    /// <summary>
    /// Back goes to the congrats page when its per-difficulty flag is 1, otherwise to the stored
    /// previous scene.
    /// </summary>
    void OnBack()
    {
        int diffLevelIndex = PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, 0);
        string prevSceneName = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, CONST.MAIN_MENU);
        PlaySoundById(UISound.SELECT_SOUND);
        if (PlayerPrefs.GetInt(CONST.KEY_SHOW_CONGRATS + diffLevelIndex, 0) == 1)
        {
            StartCoroutine(LoadLevelByName(CONST.CONGRATS_PAGE));
        }
        else
        {
            StartCoroutine(LoadLevelByName(prevSceneName));
        }
    }

    /// <summary>
    /// Coming from race results, Continue goes to the congrats page or to track selection; from
    /// anywhere else it returns to the previous scene.
    /// </summary>
    void OnContinue()
    {
        int diffLevelIndex = PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, 0);
        string prevSceneName = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, CONST.MAIN_MENU);
        PlaySoundById(UISound.SELECT_SOUND);
        if (prevSceneName == CONST.RACE_RESULT)
        {
            if (PlayerPrefs.GetInt(CONST.KEY_SHOW_CONGRATS + diffLevelIndex, 0) == 1)
            {
                StartCoroutine(LoadLevelByName(CONST.CONGRATS_PAGE));
            }
            else
            {
                StartCoroutine(LoadLevelByName(CONST.TRACK_SELECTION));
            }
        }
        else
        {
            StartCoroutine(LoadLevelByName(prevSceneName));
        }
    }

    void OnChangeCircuit()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        // Cycles through the boards from 0 to 9 and back to 0; the call that follows sets the new
        // titles and reloads the data.
        currentIndex = (currentIndex + 1) % TOTAL_INDEX;
        SetLeaderBoardName();
    }

    void OnPrevPage()
    {
        // Goes through SendMessage on this GameObject, the same route Update uses for swipes.
        SendMessage("GoToPrev");
    }

    void OnNextPage()
    {
        SendMessage("GoToNext");
    }

    /// <summary>
    /// Descending comparer for ArrayList.Sort: it returns 1 when x has the lower score, so higher
    /// scores come first.
    /// </summary>
    public class GameScoreSorter : IComparer
    {
        int IComparer.Compare(object x, object y)
        {
            ScoreInfo xScore = (ScoreInfo)x;
            ScoreInfo yScore = (ScoreInfo)y;
            if (xScore.userScore < yScore.userScore)
            {
                return 1;
            }
            else if (xScore.userScore == yScore.userScore)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }
}
