/*
 * Drives the player's car as a Rigidbody. FixedUpdate, gated by the game controller's state, gets
 * engine force from a simulated RPM and an automatic gearbox, adds brake, steering torque and
 * sideways grip forces, spins the wheel meshes and sets the skid, smoke and engine audio.
 * LateUpdate reads tilt from the accelerometer, compares the car's heading with the last
 * checkpoint's track direction to raise a wrong-way warning, and leans the body. Drift scoring
 * runs a small slide state machine, keeps the largest of the speed, angle and zone multipliers,
 * and banks driftScore times driftCombo into the game controller's total through prioritised HUD
 * messages. Triggers update track direction, drift zones and lap checkpoints, and many steps rely
 * on Invoke timers named by string, so renaming those methods silently breaks them.
 */
using UnityEngine;

/// <summary>
/// Start caches the scene objects, HUD and game controller that FixedUpdate and LateUpdate use on
/// every step, so those objects must exist before the car's first physics step.
/// </summary>
public class carController : MonoBehaviour
{

    private const iPhoneTouchPhase touchBegan = iPhoneTouchPhase.Began;        //	TouchBeg = 0 // Touch is just beginning.
    private const iPhoneTouchPhase touchMoved = iPhoneTouchPhase.Moved;        //	TouchMov = 1 // Touch is slideing around on screen. 

    /// <summary>
    /// The values must stay ascending, because updateScore compares states with &lt; and &gt;. A
    /// slide above DRIFT_CUTOFF moves None to Started. A slide that drops moves Started to Stage1
    /// and arms endDrift, and sliding again before that fires moves Stage1 back to Started.
    /// </summary>
    private enum DriftState
    {
        DriftNone = 0,
        DriftStarted = 1,
        DriftStage1 = 2
    }

    /// <summary>
    /// Records which bonus last raised driftCombo. Its ToString() is used as the bonus message
    /// text, so renaming a member changes what the HUD shows.
    /// </summary>
    private enum ComboType
    {
        speed_bonus,
        style_bonus,
        bonus_zone,
        no_combo
    }

    /// <summary>
    /// Set active on entering a layer 13 trigger. It is cleared on leaving that trigger, by
    /// endDrift and StopDrifting, and when the slide stops with no drift running.
    /// </summary>
    private enum ZoneState
    {
        ZoneNone,
        ZoneActive
    }

    /// <summary>
    /// Highest driftCombo * driftScore banked by endDrift.
    /// </summary>
    public int bestCombo;
    /// <summary>
    /// Highest value shown on the speedometer, in the same doubled units as the HUD.
    /// </summary>
    public int topSpeed;

    bool queryUserInput;

    Transform myTransform;
    Rigidbody myBody;

    /// <summary>
    /// Horizontal speed magnitude from updatePhysics, so it is never negative. The HUD and scoring
    /// use mySpeed * 2.
    /// </summary>
    float mySpeed;
    float myMass;

    float handbrake;
    float handbrakeFactor;

    float myAngle;
    public bool grounded;
    bool ebrake;

    /// <summary>
    /// In neutral or in the air this follows the throttle and is clamped to minRPM..maxRPM.
    /// Otherwise calcEngine derives it from wheelRPM and the current gear ratio.
    /// </summary>
    float engineRPM;

    float brake;
    /// <summary>
    /// Throttle, set only as dm * 1.5 in updateMotor or zeroed in calcEngine, so full input gives
    /// 1.5.
    /// </summary>
    float motor;

    //// Engine //////////
    bool deviceTest = true; // used to define whether user checks Device or KeyBoard
    bool automaticGearbox = true; // used to determine whether the gear shift is Automatic or Manual
    ///////////////////////

    ////////// LOW END ////////////
    private float turnSpeed = 0.01f;
    /// <summary>
    /// Tilt smaller than this either way counts as no steering. turnSpeed, wheelGrip, maxTorque,
    /// the shift points and finalDriveRatio here are only defaults, because Start replaces them
    /// from CONST.
    /// </summary>
    private float deadZone = 0.05f;
    private float wheelGrip = 0.2f;
    private int minRPM = 700;
    private int maxRPM = 6000;
    private int maxTorque = 70;
    private int shiftDownRPM = 2500;
    private int shiftUpRPM = 5500;
    private int numberOfGears = 5;
    /// <summary>
    /// Indexed directly by gear. automaticTransmission keeps gear between 1 and numberOfGears - 1,
    /// so the highest index it reaches is 4 (ratio 0.5).
    /// </summary>
    float[] gearRatios = new float[] { 2.66f, 1.78f, 1.3f, 1f, 0.5f };
    float finalDriveRatio = 3.4f;
    /// <summary>
    /// Used both for the visual wheel spin and for turning engine torque into force at the road.
    /// </summary>
    public float wheelRadius = 0.6f;
    /////////////////////////////////////

    private float maxBrakeAccel = 10;
    private float wheelRPM;
    private int gear;
    private float rev;
    private Vector3 brakeForce;

    /// <summary>
    /// Signed sideways velocity set by updatePhysics. updateScore later overwrites it with its
    /// absolute value in the same step, which is why updateSFX runs first and takes Abs itself.
    /// </summary>
    private float slideSpeed;

    private wheelData[] wheels;

    ///////////// DRIFT VARS ///////

    private ComboType currentCombo = ComboType.no_combo;
    /// <summary>
    /// driftCombo is the multiplier and resets to 1. driftScore collects whole slide speeds while a
    /// drift lasts. The banked score is their product.
    /// </summary>
    public int driftCombo = 1;
    public int driftScore;
    /// <summary>
    /// Sideways speed above which updateScore treats the car as drifting.
    /// </summary>
    public float DRIFT_CUTOFF = 10f;
    public float SPEED_CUTOFF_MIN = 50f;
    public float ANGLE_CUTOFF_MIN = 15f;
    public float ZONE_CUTOFF_MIN = 1f;
    public float CLEAN_CUTOFF_MIN = 1000f;
    private int driftCounter;
    private DriftState driftState = DriftState.DriftNone;
    private int speedCounter = 0;
    private int angleCounter = 0;
    private int zoneCounter = 0;
    /// <summary>
    /// Time.time at zone entry. The zone multiplier is the number of seconds spent inside, rounded.
    /// </summary>
    private float zoneStartTime;
    private ZoneState zoneState = ZoneState.ZoneNone;
    Transform carBody;

    ////////////////////////////////

    float LowPassFilterFactor = 0.0f;
    /// <summary>
    /// Holds the smoothed value between LowPassFilter calls.
    /// </summary>
    Vector3 lowPassValue = Vector3.zero;
    Vector3 accelDelta = Vector3.zero;

    /// <summary>
    /// Steering input. checkInput sets it from device tilt, or it is written raw through Steer. It
    /// is zero inside deadZone and not clamped.
    /// </summary>
    public float horizontal;

    /// <summary>
    /// The order is FL, RL, FR, RR. Indices 0 and 2 are the front wheels and get steer columns.
    /// </summary>
    Transform[] wheelT = new Transform[4];


    ///////////////////////////////
    private GameController _gameController;

    AudioSource idleSound;
    AudioSource screecher;
    AudioSource blowoff;
    ParticleEmitter tireSmoke;
    bool playBlow = false;

    //HUD joystick Controller
    public HUDController hudController;
    /// <summary>
    /// Slerped toward targetTrackDirection, which checkpoints set. LateUpdate measures the car's
    /// heading against this to get myAngle.
    /// </summary>
    Vector3 currentTrackDirection = Vector3.zero;
    Vector3 targetTrackDirection = Vector3.zero;

    // Used to determine track and race mode
    private int totalLap = 2;
    private int currentLap = 1;
    private bool isWrongWay = false;
    private bool _emitTireSmoke = true;
    /// <summary>
    /// Set to sensitivity / 5 * STEERING_FACTOR, so the default sensitivity of 5 gives
    /// STEERING_FACTOR exactly.
    /// </summary>
    private float _steeringFactor = 1.0f;
    private bool isPracticeMode = false;
    private Recorder recRef;
    /// <summary>
    /// One passed-in-order flag per LapPointList entry, sized in Start.
    /// </summary>
    private bool[] _lapCheck;
    private float wantedAngle;
    private Transform frontBumper;
    private float maxAngleLimit = 0f;
    private float speedFactor;
    private GameObject frontLeftSteer;
    private GameObject frontRightSteer;
    /// <summary>
    /// 1 allows the crowd sound after a big combo. Any other value stops it.
    /// </summary>
    private int _playCrowdSound = 1;

    private bool upGear = true;
    /// <summary>
    /// Throttle ramp step from 0 to 7. Stepping up sets motor to 1.5 * gearIndex / 7.
    /// </summary>
    private int gearIndex;
    /// <summary>
    /// The bonus message now showing, kept so updateScore does not rebuild it on every step.
    /// </summary>
    private MessagePack comboMsgpack = null;
    /// <summary>
    /// While true, updateScore returns at once. The message handlers, lap end and Cleanup set it.
    /// HideCurrentMessage and HideWrongWay clear it.
    /// </summary>
    private bool scoringLock = false;
    private MessagePack currentMsg;
    /// <summary>
    /// Seconds spent rolled over without a break. A reset is triggered once it passes resetTime.
    /// </summary>
    private float resetTimer = 0f;
    private float resetTime = 5f;

    /// <summary>
    /// GameObject.Find returns null for a missing name, so the scene must contain car_body, the
    /// four wheel meshes, skidSound, blowoff_valve, tireSmoke and idle_sound, or these lines throw.
    /// </summary>
    void Start()
    {
        if (CONST.DEVICE_CLASS == DeviceClass.MediumDevice || CONST.DEVICE_CLASS == DeviceClass.FastDevice)
        {
            _emitTireSmoke = true;
        } else if (CONST.DEVICE_CLASS == DeviceClass.SlowDevice)
        {
            _emitTireSmoke = true;
        }
        else
        {
            _emitTireSmoke = false;
        }
        totalLap = CONST.LAP_COUNT;
        hudController = HUDController.GetInstance();
        turnSpeed = CONST.TURN_SPEED;
        wheelGrip = CONST.WHEEL_GRIP;
        finalDriveRatio = CONST.DRIVE_RATIO;
        maxTorque = CONST.MAX_TORQUE;

        shiftUpRPM = CONST.SHIFT_UP_RPM;
        shiftDownRPM = CONST.SHIFT_DOWN_RPM;

        myTransform = transform;
        myBody = rigidbody;
        myMass = myBody.mass;

        gear = 1;

        setEnableUserInput(true);

        _gameController = FindObjectOfType(typeof(GameController)) as GameController;
        _gameController.SetPlayer(this, myTransform);

        setUpWheels();

        carBody = GameObject.Find("car_body").transform;

        screecher = (AudioSource)GameObject.Find("skidSound").GetComponent("AudioSource");
        blowoff = (AudioSource)GameObject.Find("blowoff_valve").GetComponent("AudioSource");
        tireSmoke = (ParticleEmitter)GameObject.Find("tireSmoke").GetComponent("ParticleEmitter");
        idleSound = (AudioSource)GameObject.Find("idle_sound").GetComponent("AudioSource");

        blowoff.Stop();
        screecher.Stop();

        // Loads the engine clip by name from Resources. A wrong CONST.ENGINE_SOUND gives a null
        // clip.
        audio.clip = (AudioClip)Resources.Load("Audio/InGame/"+CONST.ENGINE_SOUND, typeof(AudioClip));
        audio.loop = true;
        audio.Play();

        // Starts the half-second speedometer loop, which schedules itself again each time it runs.
        Invoke("updateSpeedo", 0.5f);

        // The stored level is scaled by 0.1, so the default 8 gives volume 0.8.
        float vol = PlayerPrefs.GetFloat(CONST.KEY_SFX_VOLUME_LEVEL, 8) * 0.1f;
        audio.volume = vol;
        screecher.volume = vol;
        blowoff.volume = vol;
        idleSound.volume = vol;

        // Begins with the car's own forward direction, so myAngle starts near 0 and no wrong-way
        // warning appears before the first checkpoint.
        currentTrackDirection = transform.TransformDirection(Vector3.forward);
        hudController.LapCountText.Text = currentLap.ToString() + "/" + totalLap.ToString();

        recRef = (Recorder)GetComponent(typeof(Recorder));

        string driftType = PlayerPrefs.GetString(CONST.KEY_DRIFT_TYPE, CONST.DEFAULT_DRIFT_TYPE);
        // Practice mode shows "Lap n" with no total, and OnTriggerEnter does not end the race by
        // lap count in this mode.
        if (driftType == CONST.DRIFT_TYPE2)
        {
            isPracticeMode = true;
            hudController.LapCountText.Text = "Lap ";
        }
        hudController.updatePlayer(transform.eulerAngles.y, transform.position);

        // Must be sized before ResetLapCheck, which writes every entry.
        _lapCheck = new bool[_gameController.LapPointList.Count];
        _playCrowdSound = PlayerPrefs.GetInt(CONST.KEY_CROWD_SOUND_STATE, 1);
        ResetLapCheck();

        // Example: a stored sensitivity of 10, if CONST.STEERING_MAX allows it, doubles the
        // steering factor compared with 5.
        float sensitivity = Mathf.Clamp(PlayerPrefs.GetFloat(CONST.KEY_STEERING_SENSITIVITY, 5f), CONST.STEERING_MIN, CONST.STEERING_MAX);
        _steeringFactor = (sensitivity / 5f) * CONST.STEERING_FACTOR;
    }

    void OnGameStart(RREvent evt)
    {
        // The skid loop plays from here on. updateSFX makes it heard or silent only through its
        // volume.
        screecher.loop = true;
        screecher.Play();
        idleSound.Stop();
    }

    void OnGamePause(RREvent evt)
    {
        tireSmoke.emit = false;
        float vol = 0f;
        if(audio!=null)
            audio.volume = vol;
        if(screecher!=null)
            screecher.volume = vol;
        if(blowoff!=null)
            blowoff.volume = vol;
        if(idleSound!=null)
            idleSound.volume = vol;

        // A time scale of 0 stops FixedUpdate and the scaled-time Invoke timers, so drift and
        // message timers wait until resume.
        Time.timeScale = 0;
    }

    void OnGameResume(RREvent evt)
    {
        // Restores the volume from the saved preference, the same way Start sets it.
        float vol = PlayerPrefs.GetFloat(CONST.KEY_SFX_VOLUME_LEVEL, 8) * 0.1f;
        if(audio!=null)
            audio.volume = vol;
        if(screecher!=null)
            screecher.volume = vol;
        if(blowoff!=null)
            blowoff.volume = vol;
        if(idleSound!=null)
            idleSound.volume = vol;

        // Resume brings the game back to normal speed.
        Time.timeScale = 1;
    }

    void OnGameEnd(RREvent evt)
    {
        // Once these references are null, PlayBlowOff and updateMotor's blowoff check skip the
        // blow-off sound.
        Destroy(blowoff.gameObject);
        Destroy(idleSound.gameObject);
        Destroy(screecher.gameObject);

        blowoff = null;
        idleSound = null;
        screecher = null;
    }

    public void OnReplay()
    {
        // Replay runs only updateWheels, not updateSFX, so the engine pitch is fixed here.
        audio.volume = PlayerPrefs.GetFloat(CONST.KEY_SFX_VOLUME_LEVEL, 8) * 0.1f;
        audio.pitch = 0.5f;
    }

    /// <summary>
    /// Stops every timer loop, then banks any drift points still pending. scoringLock is set after
    /// HideCurrentMessage, because HideCurrentMessage clears it.
    /// </summary>
    private void Cleanup()
    {
        stopAutoGear();
        HideCurrentMessage();
        scoringLock = true;
        CancelInvoke("updateSpeedo");
        CancelInvoke("endDrift");
        CancelInvoke("ShowWrongWay");
        CancelInvoke("CalculateNonComboScore");
        CancelInvoke("startAutoMotorUpdate");

        if (driftCombo > 0 && driftScore > 0)
        {
            _gameController.TotalScore = _gameController.TotalScore + (driftScore * driftCombo);
            hudController.TotalScoreText.Text = _gameController.TotalScore.ToString();
        }
    }

    /// <summary>
    /// Countdown revs the engine without moving the car. Running adds physics, wheels, scoring and
    /// the flip check. Finished keeps the physics without scoring. Replay only spins the wheels
    /// from mySpeed. updatePhysics must come first, since it refreshes slideSpeed, mySpeed and
    /// wheelRPM for the calls after it.
    /// </summary>
    void FixedUpdate()
    {
        if (_gameController.GameCurrentState == GameState.GameCountDown)
        {
            grounded = true;
            calcEngine();
            updateSFX();
            updateScore();
        }

        if (_gameController.GameCurrentState == GameState.GameRunning)
        {
            grounded = true;
            updatePhysics();
            calcEngine();
            updateWheels();
            updateSFX();
            updateScore();

            Check_If_Car_Is_Flipped();
        }

        if (_gameController.GameCurrentState == GameState.GameFinished)
        {
            grounded = true;
            updatePhysics();
            calcEngine();
            updateWheels();
            updateSFX();
        }

        if (_gameController.GameCurrentState == GameState.GameReplay)
        {
            updateWheels();
        }
    }

    void updateSpeedo()
    {
        // The cast happens before the doubling, so a speed of 12.7 becomes 12 and shows 24.
        int speed = (int)mySpeed*2;
        if (speed < 0)
            speed = 0;
        hudController.SpeedoText.Text = speed.ToString();

        Invoke("updateSpeedo", 0.5f);
        if (topSpeed < speed)
            topSpeed = speed;
    }

    void LateUpdate()
    {
        // Only while running: tilt input, track heading and the wrong-way check.
        if (_gameController.GameCurrentState == GameState.GameRunning)
        {
            checkInput();
            currentTrackDirection = Vector3.Slerp(currentTrackDirection, targetTrackDirection, Time.deltaTime);
            Vector3 localDirection = transform.InverseTransformDirection(currentTrackDirection);
            // Atan2 of the local x and z gives the signed angle between the car's nose and the
            // track direction. 0 means aligned, and ±180 means facing backwards.
            float directionAngle = Mathf.Atan2(localDirection.x, localDirection.z) * Mathf.Rad2Deg;
            myAngle = GameUtil.ClampAngle(directionAngle, -360F, 360F);
            hudController.UpdateAngleMeter(myAngle);

            // Beyond 130 degrees either way counts as wrong way. ShowWrongWay and HideWrongWay run
            // only when the state changes, not on every frame.
            if (myAngle > 130f || myAngle < -130f)
            {
                if (!isWrongWay)
                {
                    isWrongWay = true;
                    ShowWrongWay();
                }
            }
            else
            {
                if (isWrongWay)
                {
                    isWrongWay = false;
                    HideWrongWay();
                }
            }
        }

        if (_gameController.GameCurrentState == GameState.GameFinished)
        {
            checkInput();
        }

        // Lean grows with displayed speed and steering, then is pulled toward zero by a share of
        // STIFFNESS_SIDE * speedFactor, so both effects are strongest at CAR_MAX_POSSIBLE_SPEED.
        // Only the z angle of the body changes.
        speedFactor = Mathf.Clamp01((mySpeed * 2) / CONST.CAR_MAX_POSSIBLE_SPEED);
        maxAngleLimit = CONST.MAX_SUSPENSION_SIDE * speedFactor;
        wantedAngle = maxAngleLimit * horizontal * _steeringFactor;
        wantedAngle = Mathf.Lerp(wantedAngle, 0, CONST.STIFFNESS_SIDE * speedFactor);
        carBody.eulerAngles = new Vector3(carBody.eulerAngles.x, carBody.eulerAngles.y, wantedAngle);
    }

    void setUpWheels()
    {
        wheelT[0] = GameObject.Find("wheel_FL_mesh").transform;
        wheelT[1] = GameObject.Find("wheel_RL_mesh").transform;
        wheelT[2] = GameObject.Find("wheel_FR_mesh").transform;
        wheelT[3] = GameObject.Find("wheel_RR_mesh").transform;

        frontLeftSteer = SetupSteerWheel(wheelT[0]);
        frontRightSteer = SetupSteerWheel(wheelT[2]);
    }

    /// <summary>
    /// Puts a new parent at the wheel's pose. Steering yaw can then be set on the parent while the
    /// wheel spins on its own axis, and neither rotation overwrites the other.
    /// </summary>
    GameObject SetupSteerWheel(Transform wheelTransform)
    {
        GameObject steerWheel = new GameObject(wheelTransform.name + " Steer Column");
        steerWheel.transform.position = wheelTransform.position;
        steerWheel.transform.rotation = wheelTransform.rotation;
        steerWheel.transform.parent = wheelTransform.parent;
        wheelTransform.parent = steerWheel.transform;

        return steerWheel;
    }

    void updateWheels()
    {
        if (_gameController.GameCurrentState == GameState.GameRunning)
        {
            // Steering shows up to 40 degrees at horizontal = 1, and only while running.
            frontLeftSteer.transform.localEulerAngles = new Vector3(0, horizontal * 40, 0);
            frontRightSteer.transform.localEulerAngles = new Vector3(0, horizontal * 40, 0);

            // The spin rate is mySpeed / wheelRadius in radians per second, turned into degrees.
            // For example, speed 6 with radius 0.6 is 10 rad/s, about 573 degrees per second.
            wheelT[0].Rotate((-Vector3.left) * (mySpeed / wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
            wheelT[1].Rotate((-Vector3.left) * (mySpeed / wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
            wheelT[2].Rotate((-Vector3.left) * (mySpeed / wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
            wheelT[3].Rotate((-Vector3.left) * (mySpeed / wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
        }
        else
        {
            wheelT[0].Rotate((-Vector3.left) * (mySpeed / wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
            wheelT[1].Rotate((-Vector3.left) * (mySpeed / wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
            wheelT[2].Rotate((-Vector3.left) * (mySpeed / wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
            wheelT[3].Rotate((-Vector3.left) * (mySpeed / wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
        }
    }

    void setEnableUserInput(bool state)
    {
        queryUserInput = state;
    }

    void updateSFX()
    {
        // Skid sound needs slip above 2. Smoke needs slip above 5. Between 2 and 5 the emitter
        // keeps whatever state it had.
        float slipSpeed = Mathf.Abs(slideSpeed);
        if (slipSpeed > 2 && grounded)
        {
            float vol = PlayerPrefs.GetFloat(CONST.KEY_SFX_VOLUME_LEVEL, 8) * 0.1f;
            // Example: slip 4 at volume 0.8 gives a skid volume of (0.4 + 0.4) * 0.8 = 0.64 and a
            // pitch of 0.74.
            screecher.volume = (0.4f + 0.1f * slipSpeed) * vol;
            screecher.pitch = 0.7f + 0.01f * slipSpeed;

            if(slipSpeed > 5) {
                tireSmoke.emit = _emitTireSmoke;
            }
        }
        else
        {
            screecher.volume = 0;
            tireSmoke.emit = false;
        }

        // Example: motor 1.5 at 3000 RPM with maxRPM 6000 gives 0.5 + 0.3 + 0.4 = 1.2.
        float pitch = 0.5f + (0.2f * motor) + (0.8f * engineRPM) / maxRPM;
        if (pitch < 0)
        {
            pitch = -pitch;
        }

        if (gear == 0)
        {
            audio.pitch = 0.7f + 0.05f * mySpeed;
        }
        else
        {
            audio.pitch = pitch;
        }
    }

    /// <summary>
    /// Reading gives the input scaled by _steeringFactor, while writing stores the raw value, so
    /// writing back what was read changes the steering.
    /// </summary>
    public float Steer
    {
        get
        {
            return horizontal * _steeringFactor;
        }
        set
        {
            horizontal = value;
        }
    }

    /// <summary>
    /// Writing replaces the speed that updatePhysics works out. In replay, updateWheels reads only
    /// this value.
    /// </summary>
    public float MySpeed
    {
        get
        {
            return mySpeed;
        }
        set
        {
            mySpeed = value;
        }
    }

    public bool UpGear
    {
        get
        {
            return upGear;
        }
        set
        {
            upGear = value;
        }
    }

    /// <summary>
    /// Resets only the ramp step. It leaves motor and any pending ramp timer as they are.
    /// </summary>
    public void stopAutoGear()
    {
        gearIndex = 0;
    }

    /// <summary>
    /// Stepping up: each tick raises gearIndex and the motor. From 3 to 4 the motor becomes 4/7 *
    /// 1.5, about 0.857, and at 7 it stops rescheduling at 1.5. Stepping down: only the index
    /// falls, until it reaches 0. Cancelling before each Invoke keeps a single timer running.
    /// </summary>
    public void startAutoMotorUpdate()
    {
        print("gearIndex: "+gearIndex+" Gear Dir: "+upGear);
        if(upGear && gearIndex<=6)
        {
            gearIndex++;
            updateMotor((1f / 7f) * gearIndex, false);
            CancelInvoke("startAutoMotorUpdate");
            Invoke("startAutoMotorUpdate", CONST.AUTO_UPDATE_INTERVAL);
        }
        else if(!upGear && gearIndex>0)
        {
            gearIndex--;
            CancelInvoke("startAutoMotorUpdate");
            Invoke("startAutoMotorUpdate", CONST.AUTO_UPDATE_INTERVAL);
        }
    }

    /// <summary>
    /// Cuts the throttle at once and arms the blow-off. The step is then lowered by one and clamped
    /// to 0..7, so a later upward ramp starts near where it stopped.
    /// </summary>
    public void stopAutoMotorUpdate()
    {
        CancelInvoke("startAutoMotorUpdate");
        UpGear = false;
        gearIndex--;
        gearIndex = Mathf.Clamp(gearIndex, 0, 7);
        updateMotor(0, true);
        Invoke("startAutoMotorUpdate", CONST.AUTO_UPDATE_INTERVAL);
    }

    /// <summary>
    /// A touchEnd while the blow-off source still exists plays it one second later through
    /// PlayBlowOff.
    /// </summary>
    public void updateMotor(float dm, bool touchEnd)
    {
        motor = dm * 1.5f;

        if (touchEnd && blowoff)
        {
            Invoke("PlayBlowOff", 1f);
        }
    }

    void PlayBlowOff()
    {
        if (blowoff)
        {
            blowoff.Play();
        }
    }

    /// <summary>
    /// While set, grip drops to a tenth above speed 10 in updatePhysics.
    /// </summary>
    public void updateBreak(bool db)
    {
        ebrake = db;
    }

    void checkInput()
    {
        Vector3 accelData = iPhoneInput.acceleration;

        // Tilt along the device's y axis steers with its sign reversed. For example, 0.03 is
        // inside deadZone and gives 0, and 0.3 gives -0.3.
        if (accelData.y > deadZone || accelData.y < -deadZone)
        {
            horizontal = -accelData.y;
        }
        else
        {
            horizontal = 0f;
        }

        hudController.updatePlayer(transform.eulerAngles.y,transform.position);
    }

    void updatePhysics()
    {
        /// Find out information about this vehicle
        Vector3 localRight = myTransform.right;
        // Vertical velocity is dropped below, so slide, speed and braking act only on the ground
        // plane.
        Vector3 localVel = myBody.velocity;
        Vector3 requiredVel = new Vector3(localVel.x, 0.0f, localVel.z);
        Vector3 localForward = transform.TransformDirection(Vector3.forward);
        Vector3 worldDir = Vector3.Normalize(new Vector3(localForward.x, 0.0f, localForward.z));


        /// Work out how much I am sliding
        slideSpeed = Vector3.Dot(localRight, requiredVel);

        /// The speed in the directions I care about
        mySpeed = requiredVel.magnitude;

        Vector3 localUp = myTransform.up;

        // Uses the full velocity, vertical part included, times 30.
        wheelRPM = localVel.magnitude * 60 * 0.5f;
        // +1 when moving along the car's flat forward (Mathf.Sign of 0 is also 1), -1 when
        // reversing.
        rev = Mathf.Sign(Vector3.Dot(requiredVel, worldDir));
        handbrakeFactor = 1.0f + (handbrake * 3.0f);

        /// Deal with engine
        if (gear == 0)
        {
            // Leaves neutral for first gear when moving forward or nearly stopped with brake above
            // 0.1.
            if (rev > 0 || mySpeed < 0.5f)
            {
                if (brake > 0.1f)
                {
                    gear = 1;
                }
            }
        }

        // calcEngine runs its gearbox and returns a force magnitude, which is applied along the
        // flat forward direction.
        Vector3 engineForce = worldDir * calcEngine();

        /// Brakes & handbrake
        float usehandbrake = brake + handbrake * 0.5f;
        // The combined brake is capped at 1 and acts against horizontal velocity. Its size is mass
        // * maxBrakeAccel * the brake fraction.
        if (usehandbrake > 1f)
        {
            usehandbrake = 1.0f;
        }
        brakeForce = -requiredVel.normalized * usehandbrake * base.rigidbody.mass * maxBrakeAccel;

        /// controls
        if (grounded)
        {
            myBody.AddForce(engineForce + brakeForce);

            // control the car turning
            float steerAmount = horizontal * (mySpeed * 0.05f);  

            // The steer amount only grows with speed up to 1 either way. For example, at speed 20
            // with horizontal 1 it is 1.0; at speed 10 it is 0.5.
            if (steerAmount > 1)
            {
                steerAmount = 1;
            }
            if (steerAmount < -1)
            {
                steerAmount = -1;
            }
            // When reversing, steering is flipped so the car turns the way the input points.
            if (rev < 0.1f)
            {
                steerAmount = -steerAmount;
            }

            // Yaw torque about the car's up axis is scaled by mass, so turning feels alike across
            // car masses.
            Vector3 torque = (localUp * turnSpeed) * steerAmount * myMass * 100f * _steeringFactor;
            myBody.AddTorque(torque);

            float wg;

            // Below speed 11 the grip of 2.0 quickly cancels sideways slip. Above it, the tuned
            // wheelGrip lets the car slide.
            if (mySpeed < 11)
            {
                wg = 2.0f;
            }
            else
            {
                wg = wheelGrip;

            }
            if (ebrake && mySpeed > 10f)
            {
                wg = wg * 0.1f;
            }

            // Pushes against the slide. For example, slide 5, mass 1000 and grip 0.2 give a force
            // of -1000 along the car's right.
            Vector3 sideways = localRight * ((-slideSpeed * myMass) * wg);
            myBody.AddForce(sideways);
        }
    }

    void updateScore()
    {
        if (isWrongWay || scoringLock || _gameController.GameCurrentState == GameState.GameReplay)
        {
            return;
        }

        // From here on slideSpeed is a magnitude, for the drift checks below.
        slideSpeed = Mathf.Abs(slideSpeed);
        if (slideSpeed > DRIFT_CUTOFF)
        {
            // The drift start also starts the recorder. StopDrifting, endDrift and
            // CalculateNonComboScore stop it.
            if (driftState == DriftState.DriftNone && !isWrongWay)
            {
                driftState = DriftState.DriftStarted;
                recRef.startRecording();
            }
            else if (driftState == DriftState.DriftStarted && driftCombo > 1)
            {
                // Points gather here only once a multiplier above 1 exists. With no combo, the
                // block near the end adds them instead.
                driftScore += (int)slideSpeed;
                // The bonus message is rebuilt only if it was replaced or its combo type changed.
                // Otherwise its own 0.2 s refresh updates the numbers.
                if (comboMsgpack == null || comboMsgpack != currentMsg || comboMsgpack.msgToShow!=currentCombo.ToString())
                {
                    comboMsgpack = new MessagePack { msgKey = MessageKey.BONUS, msgToShow = currentCombo.ToString(), msgPriority = MessagePriority.Priority1, msgDisplayTime = CONST.DISPLAY_DELAY, msgAutoUpdate = true, msgAutoClear = false };
                    ShowMessage(comboMsgpack);
                }
            }
            else if (driftState == DriftState.DriftStage1)
            {
                // The slide came back within the grace period, so the pending combo end is
                // cancelled and the drift goes on.
                driftState = DriftState.DriftStarted;
                CancelInvoke("endDrift");
            }
        }
        else
        {
            if (driftState == DriftState.DriftStarted)
            {
                // The slide stopped, so the drift ends after CONST.COMBO_DELAY unless it comes
                // back. Any earlier timer is cancelled first, so only one is pending.
                driftState = DriftState.DriftStage1;
                CancelInvoke("endDrift");
                Invoke("endDrift", CONST.COMBO_DELAY);
            }
            // A Started drift has just been moved to Stage1, so this only runs when no drift is
            // active.
            if (driftState < DriftState.DriftStage1)
            {
                if (zoneState == ZoneState.ZoneActive)
                {
                    zoneState = ZoneState.ZoneNone;
                }
            }
        }

        /// Score driftCombo
        if (driftState > DriftState.DriftNone)
        {
            // Each full 10 units of displayed speed above SPEED_MIN is one step. The integer
            // division happens before rounding, so 39 over gives 3. A multiplier is only ever
            // raised, and the type follows whichever check raised it last.
            if ((mySpeed * 2) > CONST.SPEED_MIN)
            {
                int speed = (int)((mySpeed * 2) - CONST.SPEED_MIN);
                speedCounter = Mathf.RoundToInt(speed / 10);
                if (speedCounter > driftCombo)
                {
                    driftCombo = speedCounter;
                    currentCombo = ComboType.speed_bonus;
                }
            }

            // Normalize angle : Combines both Front and Rear drift angle for more consistency between different cars
            int angle = (int)(Mathf.Abs(myAngle) > 90 ? Mathf.Abs(myAngle) % 90 : Mathf.Abs(myAngle));
            // Example: 120 degrees folds to 30. Each full 15 degrees above ANGLE_MIN adds a step,
            // so 29 over gives 1.
            if (angle > CONST.ANGLE_MIN)
            {
                int angleInc = (int)(angle - CONST.ANGLE_MIN);
                angleCounter = Mathf.RoundToInt(angleInc / 15);
                if (angleCounter > driftCombo)
                {
                    driftCombo = angleCounter;
                    currentCombo = ComboType.style_bonus;
                }
            }

            if (zoneState == ZoneState.ZoneActive)
            {
                // Whole seconds in the zone, rounded: 2.6 s gives 3.
                zoneCounter = Mathf.RoundToInt(Time.time - zoneStartTime);
                if (zoneCounter > driftCombo)
                {
                    driftCombo = zoneCounter;
                    currentCombo = ComboType.bonus_zone;
                }
            }

            // No Combo Given : Display score directly
            if (currentCombo == ComboType.no_combo && driftState == DriftState.DriftStarted)
            {
                // Each call restarts a 1.5 s timer, so non-combo points are banked 1.5 s after the
                // slide stops adding to them.
                driftCombo = 1;
                driftScore += (int)slideSpeed;
                displayNonComboScore(driftCombo, driftScore);
            }
        }
    }

    
    /// <summary>
    /// Any collision while drifting discards the unbanked points. The loss message is shown only
    /// when a combo had points to lose.
    /// </summary>
    void cancelDrift()
    {
        int totalScore = driftCombo * driftScore;
        if (totalScore > 0 && !isWrongWay && currentCombo != ComboType.no_combo)
        {
            MessagePack msg = new MessagePack { msgKey = MessageKey.POINT_LOST, msgToShow = HUDMessages.PointsLost, msgPriority = MessagePriority.Priority4, msgDisplayTime = CONST.DISPLAY_DELAY, msgAutoUpdate = false, msgAutoClear = true };
            ShowMessage(msg);
        }

        StopDrifting();
    }

    /// <summary>
    /// Does not cancel a pending endDrift. If one fires later, it finds DriftNone and only clears
    /// the combo type and zone.
    /// </summary>
    void StopDrifting()
    {
        recRef.stopRecording();
        driftState = DriftState.DriftNone;
        currentCombo = ComboType.no_combo;
        zoneState = ZoneState.ZoneNone;
        driftScore = 0;
        driftCombo = 1;
        zoneStartTime = 0;
    }

    // For Combo
    void endDrift()
    {
        // Banking happens inside ShowMessage, because UpdateMessage adds COMBO points to the total
        // there, so driftScore and driftCombo must be zeroed only after it. If the condition
        // fails, the drift state is left as it is and only the combo type and zone are cleared.
        if (driftState == DriftState.DriftStage1 && driftScore > 1 && currentCombo!=ComboType.no_combo)
        {
            if (bestCombo < (driftCombo * driftScore))
                bestCombo = (driftCombo * driftScore);
            driftState = DriftState.DriftNone;
            CancelInvoke("endDrift");
            MessagePack msg = new MessagePack { msgKey = MessageKey.COMBO, msgToShow = HUDMessages.Combo, msgPriority = MessagePriority.Priority2, msgDisplayTime = CONST.DISPLAY_DELAY, msgAutoUpdate = false, msgAutoClear = true };
            ShowMessage(msg);
            // Crowd sound plays only when the banked product reaches CONST.COMBO_SOUND_THES and
            // the preference allows it. It is parented to the main camera so it follows the view.
            if (driftCombo * driftScore >= CONST.COMBO_SOUND_THES && _playCrowdSound == 1)
            {
                GameObject crowd_sound = Instantiate(Resources.Load("Prefabs/InGame/ComboSound")) as GameObject;
                crowd_sound.transform.position = Camera.main.transform.position;
                crowd_sound.transform.parent = Camera.main.transform;
            }
            driftScore = 0;
            driftCombo = 1;
            recRef.stopRecording();
        }

        currentCombo = ComboType.no_combo;
        zoneState = ZoneState.ZoneNone;
        zoneStartTime = 0;
    }

    /// <summary>
    /// A larger MessagePriority value ranks higher, so a COMBO at Priority2 replaces a BONUS at
    /// Priority1, while WRONG_WAY at Priority6 holds the HUD against lower ranks.
    /// </summary>
    private void ShowMessage(MessagePack newMsg)
    {
        // A new message replaces the current one only if its priority is at least as high and its
        // text differs, or it is a combo, whose points are banked as it shows. Otherwise it is
        // dropped.
        if (currentMsg == null || ((int)newMsg.msgPriority >= (int)currentMsg.msgPriority && (newMsg.msgToShow != currentMsg.msgToShow || newMsg.msgKey == MessageKey.COMBO)))
        {
            // Hiding first clears scoringLock. UpdateMessage below sets it again for the keys that
            // lock scoring.
            HideCurrentMessage();
            currentMsg = newMsg;
            CancelInvoke("UpdateMessage");
            CancelInvoke("HideCurrentMessage");
            hudController.ShowMessage(newMsg.msgToShow);
            UpdateMessage();
            // Check to hide the message after some delay
            if (newMsg.msgAutoClear)
            {
                Invoke("HideCurrentMessage", newMsg.msgDisplayTime);
            }
        }
    }

    /// <summary>
    /// Applies the HUD and score effects of the current message's key. BONUS refreshes itself every
    /// 0.2 s. COMBO adds to the total each time it runs, so it depends on msgAutoUpdate being false
    /// to bank once.
    /// </summary>
    private void UpdateMessage()
    {
        if (currentMsg == null)
        {
            return;
        }

        int score = driftCombo * driftScore;
        if (currentMsg.msgKey == MessageKey.BONUS)
        {
            hudController.ScoreText.Text = string.Empty;
            hudController.DriftText.Text = "x" + driftCombo.ToString() + " MULTIPLIER";
            hudController.CurrentScoreText.Text = score.ToString();
        }
        if (currentMsg.msgKey == MessageKey.COMBO)
        {
            hudController.DriftText.Text = string.Empty;
            hudController.CurrentScoreText.Text = "0";
            hudController.ScoreText.Text = score.ToString();
            _gameController.TotalScore = _gameController.TotalScore + (driftScore * driftCombo);
            hudController.TotalScoreText.Text = _gameController.TotalScore.ToString();
        }
        if (currentMsg.msgKey == MessageKey.POINT_LOST)
        {
            scoringLock = true;
            hudController.CurrentScoreText.Text = "0";
            hudController.ScoreText.Text = score.ToString();
        }
        // Going off track moves the shown points to ScoreText and then discards them through
        // StopDrifting.
        if (currentMsg.msgKey == MessageKey.OFF_TRACK)
        {
            scoringLock = true;
            if (score > 0)
            {
                hudController.CurrentScoreText.Text = "0";
                hudController.ScoreText.Text = score.ToString();
            }
            StopDrifting();
        }
        if (currentMsg.msgKey == MessageKey.WRONG_WAY)
        {
            scoringLock = true;
            StopDrifting();
        }

        if (currentMsg.msgAutoUpdate)
        {
            Invoke("UpdateMessage", 0.2f);
        }
    }

    /// <summary>
    /// Clears the lock, the HUD score fields and the refresh loop together, so the next message
    /// starts from a blank state.
    /// </summary>
    private void HideCurrentMessage()
    {
        scoringLock = false;
        currentMsg = null;
        hudController.ScoreText.Text = string.Empty;
        hudController.DriftText.Text = string.Empty;
        hudController.CurrentScoreText.Text = "0";
        hudController.HideCurrentMessage();
        CancelInvoke("UpdateMessage");
    }

    /// <summary>
    /// The parameters hide the fields of the same names. Each call shows the running score and
    /// pushes banking 1.5 s later.
    /// </summary>
    private void displayNonComboScore(int driftCombo, int driftScore)
    {
        int score = driftCombo * driftScore;
        hudController.CurrentScoreText.Text = score.ToString();
        CancelInvoke("CalculateNonComboScore");
        Invoke("CalculateNonComboScore", 1.5f);
    }

    private void CalculateNonComboScore()
    {
        int score = driftCombo * driftScore;
        // The non-combo score is banked only if it is above zero, and then starts again from zero
        // so that it is not banked twice.
        if (driftScore > 0)
        {
            recRef.stopRecording();
            hudController.CurrentScoreText.Text = "0";
            _gameController.TotalScore = _gameController.TotalScore + (driftScore * driftCombo);
            hudController.TotalScoreText.Text = _gameController.TotalScore.ToString();
            driftScore = 0;
        }

    }

    /// <summary>
    /// Cancels the pending combo end so it is not banked. Showing the message then runs
    /// StopDrifting through UpdateMessage, and the message stays until HideWrongWay because it does
    /// not clear itself.
    /// </summary>
    void ShowWrongWay()
    {
        scoringLock = true;
        CancelInvoke("endDrift");
        MessagePack msg = new MessagePack { msgKey = MessageKey.WRONG_WAY, msgToShow = HUDMessages.WrongWay, msgPriority = MessagePriority.Priority6, msgDisplayTime = CONST.DISPLAY_DELAY, msgAutoUpdate = false, msgAutoClear = false };
        ShowMessage(msg);
    }

    void HideWrongWay()
    {
        scoringLock = false;
        HideCurrentMessage();
    }

    void ShowOffTrack()
    {
        // The message clears itself after DISPLAY_DELAY, and hiding it lifts the scoring lock.
        CancelInvoke("endDrift");
        MessagePack msg = new MessagePack { msgKey = MessageKey.OFF_TRACK, msgToShow = HUDMessages.OffTrack, msgPriority = MessagePriority.Priority5, msgDisplayTime = CONST.DISPLAY_DELAY, msgAutoUpdate = false, msgAutoClear = true };
        ShowMessage(msg);
    }

    // Modes of transmission
    void automaticTransmission()
    {
        // Changes at most one gear per step. For example, 5600 RPM in gear 2 with the default
        // shift points moves to gear 3.
        if (gear > 0)
        {
            if (engineRPM > shiftUpRPM && gear < (numberOfGears - 1))
            {
                gear++;
            }
            if (engineRPM < shiftDownRPM && gear > 1)
            {
                gear--;
            }
        }
    }

    void manualTransmission()
    {

    }

    float calcEngine()
    {
        // Reverse at speed above 10 cuts the throttle.
        if (gear == -1 && mySpeed > 10f)
        {
            motor = 0f;
        }

        if (!grounded || gear == 0)
        {
            // In neutral or in the air, RPM rises or falls with the throttle, is clamped, and no
            // drive force is produced.
            engineRPM += ((motor - 0.3f) * 25000.0f) * Time.deltaTime;
            engineRPM = Mathf.Clamp(engineRPM, minRPM, maxRPM);
            return 0;
        }

        if (automaticGearbox)
        {
            automaticTransmission();
        }
        else
        {
            manualTransmission();
        }

        // Example with the default final drive 3.4: wheelRPM 300 in gear 1 (ratio 1.78) gives
        // about 1816 RPM.
        engineRPM = wheelRPM * gearRatios[gear] * finalDriveRatio;
        if (engineRPM < minRPM) engineRPM = minRPM;
        if (engineRPM < maxRPM)
        {
            // The torque curve is an inverted parabola over engineRPM / maxRPM built from the
            // CONST multipliers. From maxRPM upward, no drive force is returned.
            float torqueresult = CONST.TORQUE_MULTI_1 * (engineRPM/maxRPM) - 1f;
            float torquemultiper = CONST.TORQUE_MULTI_2 * ((-torqueresult*torqueresult)+CONST.TORQUE_ADD_1);
            float gearTimeWheel = gearRatios[gear] * finalDriveRatio / wheelRadius;
            return (motor * maxTorque * (torquemultiper)) * gearTimeWheel;
        }
        return 0;
    }    

    void Check_If_Car_Is_Flipped()
    {
        // A roll between 80 and 280 degrees means the car is on its side or upside down. Five
        // seconds in a row resets it to the nearest spawn point.
        if ((transform.localEulerAngles.z > 80) && (transform.localEulerAngles.z < 280))
        {
            resetTimer += Time.deltaTime;
        }
        else
        {
            resetTimer = 0;
        }

        if (resetTimer > resetTime)
        {
            resetTimer = 0;
            _gameController.ResetToNearestSpawnPoint();
        }
    }

    private void ResetLapCheck()
    {
        for(int i=0; i<_gameController.LapPointList.Count; i++)
        {
            _lapCheck[i] = false;
        }
    }

    /// <summary>
    /// Point 0 is always marked. Any other point is marked only if the one before it is marked, so
    /// a skipped point leaves the later ones unmarked. A point that is not in the list is ignored.
    /// </summary>
    private void MarkLapCheckPoint(GameObject lapPoint)
    {
        int index = _gameController.LapPointList.IndexOf(lapPoint);
        if (index > -1)
        {
            // Check if the sequence is right
            if (index > 0)
            {
                int prevIndex = index - 1;
                if (prevIndex >= 0)
                {
                    if(_lapCheck[prevIndex]) {
                                     _lapCheck[index] = true;
                    }
                }
            }
            else    // first node
            {
                _lapCheck[index] = true;
            }

            print("Obj: " + lapPoint.name + "Index: " + index + " state:" + _lapCheck[index]);
        }
    }

    /// <summary>
    /// A lap counts only when every flag is set and the point just crossed is index 0. The flags
    /// are then reset with point 0 marked, so the crossing that finishes one lap also starts the
    /// next. For example, with three points the order 0, 1, 2, 0 completes a lap.
    /// </summary>
    private bool IsLapComplete(GameObject lapPoint)
    {
        bool res = true;
        int index = _gameController.LapPointList.IndexOf(lapPoint);
        for (int i = 0; i < _gameController.LapPointList.Count; i++) {
            if (!_lapCheck[i])
            {
                return false;
            }
        }

        if (index > 0)
        {
            return false;
        }

        ResetLapCheck();
        _lapCheck[0] = true;
        return res;
    }

    /// <summary>
    /// Exponential smoothing: a factor of 0.1 moves the stored value 10% of the way toward each new
    /// sample.
    /// </summary>
    private Vector3 LowPassFilter(Vector3 newSample, float LowPassFilterFactor)
    {
        lowPassValue = Vector3.Lerp(lowPassValue, newSample, LowPassFilterFactor);
        return lowPassValue;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (_gameController.GameCurrentState == GameState.GameRunning)
        {
            // Hits on layer 20 keep the drift unless CONST.LOSE_POINT_RB_HIT is set. Every other
            // collision while running cancels it.
            if (collision.gameObject.layer == 20 && !CONST.LOSE_POINT_RB_HIT) return;

            cancelDrift();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (_gameController.GameCurrentState == GameState.GameRunning)
        {
            if (other.gameObject.layer == 12)    /// Checkpoints
            {
                CheckPoint point = other.gameObject.GetComponent(typeof(CheckPoint)) as CheckPoint;
                // The new direction feeds the wrong-way angle in LateUpdate, which turns toward it
                // gradually.
                targetTrackDirection = point.trackDirection;
            }
            else if (other.gameObject.layer == 13)    /// DriftZones
            {
                // The zone clock starts only on the first entry, so overlapping zone triggers do
                // not restart it.
                if (zoneState == ZoneState.ZoneNone)
                {
                    zoneState = ZoneState.ZoneActive;
                    zoneStartTime = Time.time;
                }
            }
            else if (other.gameObject.layer == 18)    /// Track Barrier
            {
                if (_gameController.GameCurrentState == GameState.GameRunning)
                {
                    ShowOffTrack();
                }
            }
            else if (other.gameObject.layer == 19)    /// Track Back Barrier
            {
                // Crossing the back barrier respawns the car at once, without a message.
                _gameController.ResetToNearestSpawnPoint();
            }
            else if (other.gameObject.layer == 21)    /// Lap Counter
            {
                MarkLapCheckPoint(other.gameObject);
                // A lap point crossed while going the wrong way is marked, but it cannot complete
                // a lap.
                if (!isWrongWay && IsLapComplete(other.gameObject))
                {
                    currentLap++;
                    if (!isPracticeMode)
                    {
                        hudController.LapCountText.Text = currentLap.ToString() + "/" + totalLap.ToString();
                        if (currentLap == totalLap + 1)
                        {
                            // With totalLap 2, lap 3 means the race is over. The count is stepped
                            // back to show 2/2, scoring is locked and the game controller is sent
                            // OnGameEnd.
                            currentLap--;
                            scoringLock = true;
                            hudController.LapCountText.Text = currentLap.ToString() + "/" + totalLap.ToString();
                            _gameController.SendMessage("OnGameEnd", new GameEvent(GameEvent.GAME_FINISHED));
                        }
                    }
                    else
                    {
                        hudController.LapCountText.Text = "Lap " + currentLap.ToString();
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Leaving a drift zone resets it in any game state, not only while running.
        if (other.gameObject.layer == 13)
        {
            zoneState = ZoneState.ZoneNone;
            zoneStartTime = 0;
        }
    }
}
