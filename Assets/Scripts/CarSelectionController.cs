/*
 * Runs a vehicle selection screen. Awake loads the UI prefab for the current UI type, finds the
 * garage renderers and the car meshes in the scene, and assigns their textures and a shared light
 * map. Start binds the buttons, restores the stored difficulty, car and colour, and shows one car.
 * Three lists share one index, _currentIndex: _cars, the spec state names in _carList and the
 * texture folder names in _carNames, so their order must match. The arrow buttons step through the
 * cars and skip hidden ones; locked cars show a padlock and raise pop-ups. Back and Continue save
 * the choice, clear the textures and load another scene.
 */
using UnityEngine;
using System.Collections;

public class CarSelectionController : UIController
{
    private const string ASSETS_PATH = "Images/car_selection/";
    private string IPHONE_PREFAB = "SELECT_VEHICLE_480";
    private string RETINA_PREFAB = "SELECT_VEHICLE_960";
    private string IPAD_PREFAB = "SELECT_VEHICLE_1024";
    private string ANDROID_PREFAB = "SELECT_VEHICLE_827";
    private string OTHERS_PREFAB = "SELECT_VEHICLE_827";

    /// <summary>
    /// Slots filled in Start: 0 colour, 1 back, 2 continue, 3 and 4 the car arrows.
    /// </summary>
    private UIButton[] btnList = new UIButton[5];
    /// <summary>
    /// Spec toggle state names passed to carSpec.SetToggleState, indexed by _currentIndex.
    /// </summary>
    private ArrayList _carList = new ArrayList();

    private UIStateToggleBtn carSpec;
    private GameObject uiParentGO;

    private GameObject locked;

    public Renderer garage01;
    public Renderer garage02;
    public Renderer grassRoad;
    public Renderer alphaMat;

    private float _baseRotationSpeed = 0.2f;
    private float _baseRotationSmooth = 1f;
    /// <summary>
    /// Angle in degrees added each frame while no finger is down. Update sets it from a drag, and
    /// LateUpdate eases it back toward 0.1.
    /// </summary>
    private float _baseTargetRotationSpeed = 0.1f;
    private ArrayList _carNames = new ArrayList();
    private const string TEXTURE_PATH = "Textures/";
    private float ROTATION_SPEED = 4f;
    private GUILayer guiLayer;
    private string garage01Name = "garage_01";
    private string garage02Name = "garage_02";
    private string grassRoadName = "grassroad_texture";
    private string alphaName = "alpha_texture";
    private string lmapName = "garage_lmap";
    /// <summary>
    /// Base touch band limits, scaled in Start by screen height over CONST.BASE_HEIGHT; at twice
    /// the base height, 30 and 200 become 60 and 400.
    /// </summary>
    private int touchMinY = 30;
    private int touchMaxY = 200;
    /// <summary>
    /// Zero-based car index. Unlock names use index + 1, so index 0 checks strPrefix + "1".
    /// </summary>
    private int _currentIndex = 0;
    private int _colorIndex = 0;
    private bool _isLocked;
    private bool _isHidden;
    private string strPrefix = "Unlock_Car";
    /// <summary>
    /// Must equal the entry count of _cars, _carList and _carNames; it is also the wrap-around
    /// modulus when stepping between cars.
    /// </summary>
    private const int TOTAL_CAR = 11;
    /// <summary>
    /// Colour indexes cycle 0, 1, 2, giving texture names car_color_00 to car_color_02.
    /// </summary>
    private const int TOTAL_COLOR = 3;
    private Vector3 _lockPos = new Vector3(0.4f, 0.35f, 0f);


    private UnlockManager _unlockManager;
    private Transform _baseTrans;
    private GameObject[] _cars;
    /// <summary>
    /// Difficulty read from prefs in Start and passed to every IsLocked call, so lock state depends
    /// on it.
    /// </summary>
    private int _diffLevel = 0;

    public override void Awake()
    {
        base.Awake();

        // Android loads from Prefabs/UINew/ and every other UI type loads from Prefabs/UI/.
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

        float ratio = GameUtil.GetDeltaRatio();
        // Only the x scale follows the delta ratio; y and z stay 1.
        uiParentGO.transform.localScale = new Vector3(ratio, 1f, 1f);

        // Runs before any CONST.GARAGE_TEX_OFFSET lookup below.
        CONST.InitTextureProperty();

        GameObject t_garage = null;
        // GameObject.Find returns null when no active object has the name, and the component
        // lookup would then throw, so each of these meshes must be present and active.
        t_garage = GameObject.Find("walls_mesh");
        garage01 = (Renderer)t_garage.GetComponentInChildren(typeof(Renderer));

        t_garage = GameObject.Find("props_0001_mesh");
        garage02 = (Renderer)t_garage.GetComponentInChildren(typeof(Renderer));

        t_garage = GameObject.Find("road_mesh");
        grassRoad = (Renderer)t_garage.GetComponentInChildren(typeof(Renderer));

        t_garage = GameObject.Find("fencing_mesh");
        alphaMat = (Renderer)t_garage.GetComponentInChildren(typeof(Renderer));
        // Slot positions matter beyond this array: IsBundleCar treats 7–10 as bundle cars, and
        // GetLockedMsg picks messages by the same index.
        _cars = new GameObject[TOTAL_CAR];
        _cars[0] = GameObject.Find("silvia_mesh");
        _cars[1] = GameObject.Find("pontiacgto_mesh");
        _cars[2] = GameObject.Find("impreza_mesh");
        _cars[3] = GameObject.Find("supra_mesh");
        _cars[4] = GameObject.Find("skyline_mesh");
        _cars[5] = GameObject.Find("mustang_mesh");
        _cars[6] = GameObject.Find("350z_mesh");
        _cars[7] = GameObject.Find("mazda_mesh");
        _cars[8] = GameObject.Find("corolla_mesh");
        _cars[9] = GameObject.Find("sky_mesh");
        _cars[10] = GameObject.Find("porsche_mesh");

        t_garage = GameObject.Find("camera_marker");
        _baseTrans = GameObject.Find("platform_mesh").transform;
        t_garage.transform.parent.transform.renderer.enabled = false;
        // These assignments go to sharedMaterial, so every renderer using the material changes,
        // and the textures stay until CleanUpLevel clears them.
        garage01.sharedMaterial.mainTexture = LoadTexture(TEXTURE_PATH + "Garage/" + CONST.GARAGE_TEX_OFFSET[0] + garage01Name);
        garage02.sharedMaterial.mainTexture = LoadTexture(TEXTURE_PATH + "Garage/" + CONST.GARAGE_TEX_OFFSET[1] + garage02Name);
        grassRoad.sharedMaterial.mainTexture = LoadTexture(TEXTURE_PATH + "Garage/" + CONST.GARAGE_TEX_OFFSET[2] + grassRoadName);
        alphaMat.sharedMaterial.mainTexture = LoadTexture(TEXTURE_PATH + "Garage/" + CONST.GARAGE_TEX_OFFSET[3] + alphaName);

        // One light map, found under the offset in slot 3, is shared by three materials; the
        // fencing material gets none.
        Texture lmap = LoadTexture(TEXTURE_PATH + "Garage/" + CONST.GARAGE_TEX_OFFSET[3] + lmapName);
        garage01.sharedMaterial.SetTexture("_LightMap", lmap);
        garage02.sharedMaterial.SetTexture("_LightMap", lmap);
        grassRoad.sharedMaterial.SetTexture("_LightMap", lmap);

        Debug.Log(TEXTURE_PATH + "Garage/" + CONST.GARAGE_TEX_OFFSET[0] + garage01Name);
    }

    public override void Start()
    {
        base.Start();

        GameObject t_button = null;
        GameObject t_parent = GameUtil.FindChildByName(uiParentGO, "UI_BUTTONS");

        t_button = GameUtil.FindChildByName(t_parent, "UI_BUTTON_CHANGE_COLOUR");
        btnList[0] = t_button.GetComponent<UIButton>();
        // The method names are strings matched to public methods below, so a rename must change
        // both.
        btnList[0].scriptWithMethodToInvoke = this;
        btnList[0].methodToInvoke = "OnChangeColor";

        t_button = GameUtil.FindChildByName(t_parent, "UI_BUTTON_LEFTARROW");
        btnList[1] = t_button.GetComponent<UIButton>();
        btnList[1].scriptWithMethodToInvoke = this;
        btnList[1].methodToInvoke = "OnBack";

        t_button = GameUtil.FindChildByName(t_parent, "UI_BUTTON_RIGHTARROW");
        btnList[2] = t_button.GetComponent<UIButton>();
        btnList[2].scriptWithMethodToInvoke = this;
        btnList[2].methodToInvoke = "OnContinue";

        t_button = GameUtil.FindChildByName(t_parent, "UI_BUTTON_MAIN_LEFTARROW");
        btnList[3] = t_button.GetComponent<UIButton>(); ;
        btnList[3].scriptWithMethodToInvoke = this;
        btnList[3].methodToInvoke = "OnChangeCarLeft";
        btnList[3].touchScaleFactor = new Vector3(1.5f, 1f, 1.5f);

        t_button = GameUtil.FindChildByName(t_parent, "UI_BUTTON_MAIN_RIGHTARROW");
        btnList[4] = t_button.GetComponent<UIButton>();
        btnList[4].scriptWithMethodToInvoke = this;
        btnList[4].methodToInvoke = "OnChangeCarRight";
        btnList[4].touchScaleFactor = new Vector3(1.5f, 1f, 1.5f);


        t_button = GameUtil.FindChildByName(uiParentGO, "CAR_SPECS");
        carSpec = t_button.GetComponent<UIStateToggleBtn>();
        // The spec panel is display-only; its state is set by name from _carList.
        carSpec.controlIsEnabled = false;

        
        locked = GameUtil.FindChildByName(uiParentGO, "UI_PADLOCK");
        locked.SendMessage("Hide", true);


        // HideLoadingScreen is called by name one second later.
        Invoke("HideLoadingScreen", 1f);

        // get the GUILayer, here attached to the MainCamera
        guiLayer = Camera.main.GetComponent("GUILayer") as GUILayer;

        _carList.Add("SelectVehicle_CAR01-SILVIA_specs");
        _carList.Add("SelectVehicle_CAR02-GTO_specs");
        _carList.Add("SelectVehicle_CAR03-STI_specs");
        _carList.Add("SelectVehicle_CAR04-SUPRA_specs");
        _carList.Add("SelectVehicle_CAR05-SKYLINE_specs");
        _carList.Add("SelectVehicle_CAR07-MUSTANG_specs");
        _carList.Add("SelectVehicle_CAR06-350Z_specs");
        _carList.Add("SelectVehicle_CAR08-RX7_specs");
        _carList.Add("SelectVehicle_CAR09-AE86_specs");
        _carList.Add("SelectVehicle_CAR10-SKY_specs");
        _carList.Add("SelectVehicle_CAR11-PORSCHE_specs");

        _carNames.Add("silvia");
        _carNames.Add("pontiacgto");
        _carNames.Add("impreza");
        _carNames.Add("supra");
        _carNames.Add("skyline");
        _carNames.Add("mustang");
        _carNames.Add("350z");
        _carNames.Add("mazda");
        _carNames.Add("corolla");
        _carNames.Add("sky");
        _carNames.Add("porsche");

        _unlockManager = UnlockManager.GetInstance();

        // All cars start hidden; only ChangeColor, GoToNext and GoToPrev activate the current one.
        for (int i = 0; i < _cars.Length; i++)
        {
            _cars[i].active = false;
        }

        _diffLevel = PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, 0);
        _currentIndex = PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_CAR, 0);
        // Colours are stored per car, keyed by KEY_LAST_SELECTED_COLOR plus the index, so car 3
        // uses the key plus "3".
        _colorIndex = PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_COLOR + _currentIndex.ToString(), 0);

        _isLocked = _unlockManager.IsLocked(_unlockManager.NameToKey(strPrefix + (_currentIndex + 1).ToString()), _diffLevel);
        if (_isLocked)
        {
            // A stored car that is locked at the current difficulty falls back to car 0, which is
            // open, and the padlock is shown.
            _currentIndex = 0;
            _isLocked = false;
            locked.SendMessage("Hide", false);
        }

        // Activates the restored car and applies its colour texture.
        ChangeColor(_currentIndex, _colorIndex);

        Invoke("CheckTutorial", 1f);

        float deltaRatio = Screen.height / CONST.BASE_HEIGHT;
        touchMinY = (int)(touchMinY * deltaRatio);
        touchMaxY = (int)(touchMaxY * deltaRatio);

        // Done after the locked fallback above, so the specs match the car shown.
        carSpec.SetToggleState(_carList[_currentIndex] as string);



    }

    /// <summary>
    /// Invoked 0.4 s after OnBack or OnContinue, while the scene load runs. It drops the texture
    /// references assigned in Awake and in ChangeColor.
    /// </summary>
    private void CleanUpLevel()
    {
        garage01.sharedMaterial.mainTexture = null;
        garage02.sharedMaterial.mainTexture = null;
        grassRoad.sharedMaterial.mainTexture = null;
        alphaMat.sharedMaterial.mainTexture = null;
        garage01.sharedMaterial.SetTexture("_LightMap", null);
        garage02.sharedMaterial.SetTexture("_LightMap", null);
        grassRoad.sharedMaterial.SetTexture("_LightMap", null);

        // All cars are re-activated and each car's material texture is cleared.
        for (int i = 0; i < _cars.Length; i++)
        {
            _cars[i].active = true;
            // .material is each car's own material instance, not the shared one.
            _cars[i].renderer.material.mainTexture = null;
        }
    }

    private bool startedTouch = false;
    private Vector2 touchStartPoint;
    private Vector2 touchEndPoint;
    private bool usingUserFinger;
    private float fingerXdiff;

    /// <summary>
    /// Tracks touches only inside m_swipeZone. That Rect stays zero-sized until LateUpdate builds
    /// it, so before then no touch is accepted.
    /// </summary>
    public override void Update()
    {
        for (int i = 0; i < Input.touches.Length; i++)
        {
            Touch touch = Input.touches[i];
            if (m_swipeZone.Contains(touch.position))
            {
                if (touch.phase == TouchPhase.Began)
                {
                    startedTouch = true;
                    usingUserFinger = true;
                    touchStartPoint = touch.position;
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    // Moves of 2 pixels or less are ignored. A 10-pixel drag at deltaTime 0.02
                    // with ROTATION_SPEED 4 sets the target to -0.8.
                    if (touch.deltaPosition.magnitude > 2f)
                    {
                        fingerXdiff = touch.deltaPosition.x;
                        _baseTargetRotationSpeed = -fingerXdiff * Time.deltaTime * ROTATION_SPEED;
                        continue;
                    }
                }
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    // Releasing hands rotation back to the easing in LateUpdate.
                    usingUserFinger = false;
                    touchEndPoint = touch.position;
                    startedTouch = false;
                }
            }
        }
    }
    bool swipeInitialized = false;
    Rect m_swipeZone;

    /// <summary>
    /// Builds the swipe zone once, then turns the platform every frame.
    /// </summary>
    public void LateUpdate()
    {
        if (swipeInitialized == false)
        {
            GameObject uiBtns = GameUtil.FindChildByName(uiParentGO, "UI_BUTTONS");

            GameObject carSelArrowGO = GameUtil.FindChildByName(uiBtns, "UI_BUTTON_LEFTARROW");
            UIButton carSelLeftBtn = carSelArrowGO.GetComponent<UIButton>();

            carSelArrowGO = GameUtil.FindChildByName(uiBtns, "UI_BUTTON_RIGHTARROW");
            UIButton carSelRightBtn = carSelArrowGO.GetComponent<UIButton>();

            // Retries each frame until the two arrow buttons report different centre points.
            if (carSelLeftBtn.GetCenterPoint() != carSelRightBtn.GetCenterPoint())
            {
                GameObject carSelLockGO = GameUtil.FindChildByName(uiParentGO, "UI_PADLOCK");
                UIButton carSelLockBtn = carSelLockGO.GetComponent<UIButton>();

                // The zone is centred on the padlock, shifted left by half an arrow width. Its
                // width runs from the left arrow's top-left to the right arrow's bottom-right,
                // plus two arrow widths; its height is four padlock heights. With arrows 50 wide
                // and outer edges at x 100 and 700, the width is 600 + 100 = 700.
                Vector3 centerPoint = carSelLockBtn.GetCenterPoint() - new Vector3((carSelLeftBtn.width / 2f), 0f, 0f);
                float width = Mathf.Abs(carSelLeftBtn.TopLeft.x - carSelRightBtn.BottomRight.x) + (carSelLeftBtn.width * 2);
                float height = (carSelLockBtn.height * 4f);

                // Converted to screen space through the first UI camera, matching the touch
                // positions tested in Update.
                m_swipeZone = GameUtil.CreateRectAroundUIShape(centerPoint, width, height, 1f, 1f, UIManager.instance.uiCameras[0].camera);

                swipeInitialized = true;
            }
        }

        if (!usingUserFinger)
        {
            // Lerp with t = deltaTime closes about 2% of the gap to 0.1 each frame at 0.02 s.
            _baseTargetRotationSpeed = Mathf.Lerp(_baseTargetRotationSpeed, 0.1f, Time.deltaTime);
            _baseTrans.Rotate(Vector3.up, _baseTargetRotationSpeed);
        }
        else
        {
            // While a finger is down, the latest drag delta drives rotation directly.
            _baseTrans.Rotate(Vector3.up, -fingerXdiff * Time.deltaTime * ROTATION_SPEED);
        }
    }

    /// <summary>
    /// Hides the current car and advances with wrap-around (10 becomes 0). It then sets the specs,
    /// the lock state, the texture and the padlock for the new car.
    /// </summary>
    private void GoToNext()
    {
        _cars[_currentIndex].active = false;
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        _currentIndex = (_currentIndex + 1) % TOTAL_CAR;
        _isHidden = _unlockManager.IsHidden(_unlockManager.NameToKey(strPrefix + (_currentIndex + 1).ToString()));
        if (_isHidden)
        {
            // Skips hidden cars for at most 10 steps, which always reaches car 0, never hidden.
            for (int i = 0; i < 10; i++)
            {
                _currentIndex = (_currentIndex + 1) % TOTAL_CAR;
                _isHidden = _unlockManager.IsHidden(_unlockManager.NameToKey(strPrefix + (_currentIndex + 1).ToString()));
                if (!_isHidden)
                {
                    break;
                }
            }
        }
        carSpec.SetToggleState(_carList[_currentIndex] as string);
        // Lock state is checked after the hidden skip, so it belongs to the car actually shown.
        _isLocked = _unlockManager.IsLocked(_unlockManager.NameToKey(strPrefix + (_currentIndex + 1).ToString()), _diffLevel);
        _cars[_currentIndex].active = true;
        if (!_isLocked)
        {
            _colorIndex = PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_COLOR + _currentIndex.ToString(), 0);
            ChangeColor(_currentIndex, _colorIndex);
            locked.SendMessage("Hide", true);
        }
        else
        {
            // Locked cars outside 7–10 show the "locked" texture, while locked bundle cars keep
            // their stored colour; both show the padlock.
            if (IsBundleCar(_currentIndex) == false)
            {
                _cars[_currentIndex].renderer.material.mainTexture = LoadTexture(GetCarTextureBasePath() + "locked");
            }
            else
            {
                _colorIndex = PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_COLOR + _currentIndex.ToString(), 0);
                ChangeColor(_currentIndex, _colorIndex);
            }
            locked.SendMessage("Hide", false);
        }
        Debug.Log(_currentIndex);
        Debug.Log(_isHidden);
    }

    /// <summary>
    /// Mirrors GoToNext in the other direction. Adding TOTAL_CAR keeps the modulo non-negative, so
    /// 0 becomes 10.
    /// </summary>
    private void GoToPrev()
    {
        _cars[_currentIndex].active = false;
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        _currentIndex = (_currentIndex - 1 + TOTAL_CAR) % TOTAL_CAR;
        _isHidden = _unlockManager.IsHidden(_unlockManager.NameToKey(strPrefix + (_currentIndex + 1).ToString()));
        if (_isHidden)
        {
            // Steps back at most as many times as the landing index. Landing hidden on 4 tries 3,
            // 2, 1 and then 0.
            for (int i = _currentIndex; i > 0; i--)
            {
                _currentIndex = (_currentIndex - 1 + TOTAL_CAR) % TOTAL_CAR;
                _isHidden = _unlockManager.IsHidden(_unlockManager.NameToKey(strPrefix + (_currentIndex + 1).ToString()));
                if (!_isHidden)
                {
                    break;
                }
            }
        }
        carSpec.SetToggleState(_carList[_currentIndex] as string);
        _isLocked = _unlockManager.IsLocked(_unlockManager.NameToKey(strPrefix + (_currentIndex + 1).ToString()), _diffLevel);
        _cars[_currentIndex].active = true;

        if (!_isLocked)
        {
            _colorIndex = PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_COLOR + _currentIndex.ToString(), 0);
            ChangeColor(_currentIndex, _colorIndex);
            locked.SendMessage("Hide", true);
        }
        else
        {
            if (IsBundleCar(_currentIndex) == false)
            {
                _cars[_currentIndex].renderer.material.mainTexture = LoadTexture(GetCarTextureBasePath() + "locked");
            }
            else
            {
                _colorIndex = PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_COLOR + _currentIndex.ToString(), 0);
                ChangeColor(_currentIndex, _colorIndex);
            }
            locked.SendMessage("Hide", false);
        }
        Debug.Log(_currentIndex);
        Debug.Log(_isHidden);
    }

    /***********************************************
     * Util
     **********************************************/
    private Texture LoadTexture(string fileName)
    {
        // Resources.Load returns null for a missing path, which leaves the material without a
        // texture.
        return (Texture)Resources.Load(fileName, typeof(Texture));
    }

    /***********************************************
     * Events
     **********************************************/
    public void OnBack()
    {
        if (_isLocked == false)
        {
            PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_CAR, _currentIndex);
            PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_COLOR + _currentIndex.ToString(), _colorIndex);
        }
        Invoke("CleanUpLevel", 0.4f);
        PlaySoundById(UISound.SELECT_SOUND);
        StartCoroutine(LoadLevelByName(CONST.MAIN_MENU));
    }

    /// <summary>
    /// A locked car gets a pop-up instead of continuing: an info pop-up for cars outside 7–10, or a
    /// yes/no pop-up leading to the shop for bundle cars.
    /// </summary>
    public void OnContinue()
    {

        if (_isLocked == true)
        {
            PlaySoundById(UISound.LOCKED_SOUND);
            if (IsBundleCar(_currentIndex) == false)
            {
                PopUpManager.GetInstance().ShowInfoPopUp(GetLockedMsg(_currentIndex), this.gameObject, "OnPopUpClose", PopUpTitleId.PopUp_Title_Locked);
            }
            else
            {
                PopUpManager.GetInstance().ShowYesNoPopUp(GetLockedMsg(_currentIndex), this.gameObject, "OnPopUpDMCCShop", PopUpTitleId.PopUp_Title_Locked);
            }
        }
        else
        {
            PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_CAR, _currentIndex);
            // Here the colour goes under the bare key, separate from the per-car keys written by
            // ChangeColor.
            PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_COLOR, _colorIndex);
            Invoke("CleanUpLevel", 0.4f);

            // The path uses the in-game texture offset rather than the garage one; index 0 with
            // colour 2 ends in "<first _carNames entry>/car_color_02".
            string carTexture = "Textures/Car/" + CONST.IN_GAME_CAR_TEX_OFFSET + ((string)_carNames[_currentIndex]) + "/car_color_0" + _colorIndex;
            PlayerPrefs.SetString(CONST.KEY_CAR_NAME, (string)_carNames[_currentIndex]);
            PlayerPrefs.SetString(CONST.KEY_CAR_COLOR, carTexture);

            CONST.InitCarProperty(_currentIndex);

            PlaySoundById(UISound.SELECT_SOUND);
            StartCoroutine(LoadLevelByName(CONST.TRACK_SELECTION));
        }
    }

    /// <summary>
    /// Indexes 1–6 each have their own message, 7–8 and 9–10 share bundle messages, and any other
    /// index gives null.
    /// </summary>
    private string GetLockedMsg(int index)
    {
        if (index == 1)
        {
            return PopUpBodyText.LockedCar02;
        }
        if (index == 2)
        {
            return PopUpBodyText.LockedCar03;
        }
        if (index == 3)
        {
            return PopUpBodyText.LockedCar04;
        }
        if (index == 4)
        {
            return PopUpBodyText.LockedCar05;
        }
        if (index == 5)
        {
            return PopUpBodyText.LockedCar06;
        }
        if (index == 6)
        {
            return PopUpBodyText.LockedCar07;
        }
        if (index == 7 || index == 8)
        {
            return PopUpBodyText.CarsBundle1Info;
        }
        if (index == 9 || index == 10)
        {
            return PopUpBodyText.CarsBundle2Info;
        }
        return null;
    }


    public void OnChangeCarLeft()
    {
        // SendMessage calls the private GoToPrev by name on this object.
        this.SendMessage("GoToPrev");
    }

    public void OnChangeCarRight()
    {
        this.SendMessage("GoToNext");
    }

    /// <summary>
    /// For an unlocked car, the colour cycles 0 → 1 → 2 → 0 and is applied and saved at once.
    /// </summary>
    public void OnChangeColor()
    {
        if (_isLocked == true)
        {
            PlaySoundById(UISound.LOCKED_SOUND);
            if (IsBundleCar(_currentIndex) == false)
            {
                PopUpManager.GetInstance().ShowInfoPopUp(GetLockedMsg(_currentIndex), this.gameObject, "OnPopUpClose", PopUpTitleId.PopUp_Title_Locked);
            }
            else
            {
                PopUpManager.GetInstance().ShowYesNoPopUp(GetLockedMsg(_currentIndex), this.gameObject, "OnPopUpDMCCShop", PopUpTitleId.PopUp_Title_Locked);
            }
        }
        else
        {
            PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
            _colorIndex = (_colorIndex + 1) % TOTAL_COLOR;
            this.ChangeColor(_currentIndex, _colorIndex);
        }
    }

    private void ChangeColor(int carIndex, int colorIndex)
    {
        _cars[carIndex].active = true;
        // This writes the _currentIndex and _colorIndex fields, not the parameters. Every caller
        // passes those fields, so the stored key and value match.
        PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_COLOR + _currentIndex.ToString(), _colorIndex);
        // Car 2 with colour 1 loads GetCarTextureBasePath() + "<third _carNames
        // entry>/car_color_01".
        string texturePath = GetCarTextureBasePath() + ((string)_carNames[carIndex]) + "/car_color_0" + colorIndex;
        _cars[carIndex].renderer.material.mainTexture = LoadTexture(texturePath);
    }

    private string GetCarTextureBasePath()
    {
        return "Textures/Car/" + CONST.GARAGE_CAR_TEX_OFFSET;
    }

    /***********************************************
     * Pop Up Call Back
     **********************************************/
    private void OnPopUpClose(PopUpResponse pType)
    {
        print(pType.ToString() + " Loack State: " + _isLocked);
        if (_isLocked == true)
        {
            locked.SendMessage("Hide", false);
        }
    }

    /// <summary>
    /// Runs one second after Start and offers the tutorial only when the stored flag is 1.
    /// </summary>
    private void CheckTutorial()
    {
        if (PlayerPrefs.GetInt(CONST.KEY_SHOW_TUTORIAL, 0) == 1)
        {
            PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.LearnToPlay, this.gameObject, "OnPopUpTutorial", PopUpTitleId.PopUp_Title_Tip);
        }
    }

    private void OnPopUpTutorial(PopUpResponse pType)
    {
        print(pType.ToString());
        // The flag is cleared whatever the answer, so the offer appears once.
        PlayerPrefs.SetInt(CONST.KEY_SHOW_TUTORIAL, 0);
        if (pType == PopUpResponse.PopUp_Yes)
        {
            StartCoroutine(LoadLevelByName(CONST.TUTORIAL));
        }
    }

    /// <summary>
    /// Indexes 7–10 are the bundle cars. GetLockedMsg and GetBundleIndex use the same grouping.
    /// </summary>
    private bool IsBundleCar(int carIndex)
    {
        if (carIndex == 7 || carIndex == 8 || carIndex == 9 || carIndex == 10)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns 0 for 7 and 8, and 1 for any other index. It is called only for bundle cars, from
    /// the shop pop-up.
    /// </summary>
    private int GetBundleIndex(int index)
    {
        if (index == 7 || index == 8)
        {
            return 0;
        }
        return 1;
    }

    //PopUp Respond Callback
    private void OnPopUpDMCCShop(PopUpResponse pType)
    {
        print(pType.ToString());
        if (pType == PopUpResponse.PopUp_Yes)
        {
            PlayerPrefs.SetInt(CONST.KEY_BUNDEL_ID, GetBundleIndex(_currentIndex));
            StartCoroutine(LoadLevelByName(CONST.DMC_SHOP));
        }
        else if (_isLocked == true)
        {
            locked.SendMessage("Hide", false);
        }

    }
}
