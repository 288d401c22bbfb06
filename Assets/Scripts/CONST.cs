/*
 * Holds the game's global settings as public static fields that any code can read or overwrite,
 * and fills many of them from the screen size, the device class, the chosen car, the camera mode
 * and the track with its difficulty. Despite the class name nothing here is constant: each Init
 * method overwrites the field initializers, so what a reader sees depends on which Init calls have
 * already run and with which arguments. InitGlobalProperty ends by running InitAppType, which
 * reads a stored upgrade flag through PlayerPrefs, and MarkFullVersion writes that same flag so a
 * later InitAppType picks it up. GetTrackIndex turns a track name into the index that InitProperty
 * takes, and unknown names fall to 0.
 */
using System;
using UnityEngine;

public class CONST
{
	/// <summary>
	/// These screen-derived values stay at their default of 0 until InitScreenResolutionsVariables
	/// runs, so code that divides by them before then gets meaningless results.
	/// </summary>
	public static int SCREEN_RESOLUTION_WIDTH;
	public static int SCREEN_RESOLUTION_HEIGHT;
	/// <summary>
	/// Current screen size over the 827 by 480 base layout; for example, a 1280 by 720 screen gives
	/// about 1.548 for width and exactly 1.5 for height.
	/// </summary>
	public static float WIDTH_FACTOR;
	public static float HEIGHT_FACTOR;
	public static float SCREEN_RESOLUTION_RATIO;
	/// <summary>
	/// Width, in base-height units, that the current aspect ratio would need;
	/// InitScreenResolutionsVariables compares it with BASE_WIDTH to get
	/// SCREEN_WIDTH_DIFFERENCE_RATIO.
	/// </summary>
	public static int MODIFIED_WIDTH_WITH_RATIO;
	public static float SCREEN_WIDTH_DIFFERENCE_RATIO;
	
	public static int APP_RUN_COUNT = 0;
	public static int SHOW_POP_UP_AFTER = 8;
	
	public static string REVIEW_TITLE	= "Rate Drift Mania Championship";
	public static string REVIEW_MSG		= "If you enjoy the game, would you mind taking a moment to rate it? It won't take more than a minute. Thanks for your support!";
	public static string iTUNES_URL = "http://phobos.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=YOUR_APP_ID&mt=8";
	
	public static bool PUSH_PROD = true;
	
	public static string PUSH_KEY = "YOUR_PUSH_KEY";
	public static string PUSH_SECRET = "YOUR_PUSH_SECRET";
	
	public static string PUSH_KEY_DEV = "YOUR_PUSH_KEY_DEV";
	public static string PUSH_SECRET_DEV = "YOUR_PUSH_SECRET_DEV";
	
	public static bool ENABLE_LVL_CHECKING = false;
	public static string PUBLIC_KEY = "YOUR_LICENSING_PUBLIC_KEY";
		
	public static string APP_VERSION = "1.5.1";
	public static string DEFAULT_VERSION = "1.4.2";
	
	/// <summary>
	/// Starts false. Only InitAppType and MarkFullVersion change it, and both only ever set it to
	/// true, so once set it stays true for the rest of the run.
	/// </summary>
	public static bool IS_FULL_VERSION = false;
	
	/// <summary>
	/// When this is AppType.FullVerion, InitAppType marks the full version outright; any other
	/// value makes InitAppType fall back to the flag stored under KEY_APP_TYPE.
	/// </summary>
	public static AppType APP_TYPE 	= AppType.LiteVersion;
	
	public static bool REMOVE_OLD_DATA 		= true;
	public static bool RESTORATION_ENABLED 	= true;
		
	public static AndroidMarket TARGET_MARKET = AndroidMarket.GooglePlay;
	public static string DMC2_GOOGLE_URL = "https://market.android.com/details?id=com.obrito.driftmania2";
	
	public static string DMC2_AMAZON_URL = "amzn://apps/android?p=com.obrito.driftmania2";
	
	/// <summary>
	/// The qty member sits last, so its numeric value of 2 equals the number of members before it;
	/// a new member added above it keeps that count right.
	/// </summary>
	public enum AndroidMarket
	{
		GooglePlay,
		Amazon,
		
		qty
	}
	
	/// <summary>
	/// The stored camera level, low to high.
	/// </summary>
	public enum CamLevels
	{
		/// <summary>
		/// The explicit values 0 to 2 span the same range of modeIndex that InitCameraProperty
		/// handles.
		/// </summary>
		LOW = 0,
		NORMAL = 1,
		HIGH = 2
	}
	
	// Device Class
	//----------//
	public static DeviceClass DEVICE_CLASS = DeviceClass.FastDevice;
	
	public static string BUNDEL1 = "com.obrito.driftmanialite.dmcbundle01";
	public static string BUNDEL2 = "com.obrito.driftmanialite.dmcbundle02";
	public static string BUNDEL3 = "com.obrito.driftmanialite.dmcbundle03";
	
	public static bool IS_BILLING_SUPPORTED = false;
	
	// Global Property
	//---------//
	public static float BASE_WIDTH	= 827f;
	/// <summary>
	/// Reference layout size. InitScreenResolutionsVariables and InitGlobalProperty both divide the
	/// real screen size by these two numbers, so a change here rescales every ratio derived from
	/// them.
	/// </summary>
	public static float BASE_HEIGHT	= 480f;
	
	/// <summary>
	/// Stays at 1 until InitGlobalProperty replaces both values with the screen size over the base
	/// size, which is the same figure as WIDTH_FACTOR and HEIGHT_FACTOR but computed separately.
	/// </summary>
	public static float WIDTH_RATIO	= 1;
	public static float HEIGHT_RATIO	= 1;
	
	public static UIType GAME_UI = UIType.ANDROID;
	
	public static int UI_Y_OFFSET 	= 0;
	public static float TEXT_Y_OFFSET 	= 0.05f;
	
	// Game Plays
	//----------//
	public static float GOLDEN_CUP_PTS 	= 100000f;
	/// <summary>
	/// These cup thresholds are only defaults. InitProperty overwrites all three for each track and
	/// mode it knows, and in every one of its branches gold is above silver and silver is above
	/// bronze.
	/// </summary>
	public static float SILVER_CUP_PTS 	= 75000f;
	public static float BRONZE_CUP_PTS 	= 50000f;
	/// <summary>
	/// InitProperty replaces this default of 3 with a value between 150 and 540 for every track and
	/// mode it knows; unknown indices keep whatever was set last.
	/// </summary>
	public static float RACE_TIME 		= 3; 
	public static int LAP_COUNT 		= 1;
	
	/// <summary>
	/// The speed, zone-time and angle bounds, like COMBO_DELAY, DISPLAY_DELAY and LOSE_POINT_RB_HIT
	/// below, are reset per track and mode by InitProperty.
	/// </summary>
	public static float SPEED_MIN	= 35f;
	public static float SPEED_MAX	= 60f;
	
	public static float ZONE_TIME_MIN	= 1f;
	public static float ZONE_TIME_MAX	= 10f;
	
	public static float ANGLE_MIN	= 30f;
	public static float ANGLE_MAX	= 90f;
	
	/// <summary>
	/// Defaults until InitCameraProperty runs. Its three modes all set CAMERA_SMOOTH to 20, far
	/// above the 0.09 given here, so behaviour before and after that call can differ sharply.
	/// </summary>
	public static float CAMERA_HEIGHT	= -5f;
	public static float CAMERA_DIST		= 13f;
	public static float CAMERA_SMOOTH	= .09f;
	public static float CAMERA_X_FACTOR = -13f;
	
	public static string CAR_NAME 		= string.Empty;
	public static string CAR_TEXTURE 	= string.Empty;
	
	/// <summary>
	/// Car tuning defaults. InitCarProperty overwrites them for car indices 0 to 10; any other
	/// index leaves the values from this initializer or from the previous call.
	/// </summary>
	public static float TURN_SPEED 		= 0.18f;
	public static float WHEEL_GRIP 		= 0.6f;
	public static float DRIVE_RATIO 	= 5f;
	public static int MAX_TORQUE 		= 110;
	public static int SHIFT_DOWN_RPM 	= 2500;
	public static int SHIFT_UP_RPM 		= 4500;
	
	public static float TORQUE_MULTI_1 	= 2f;
	public static float TORQUE_MULTI_2 	= 1f;
	public static float TORQUE_ADD_1 	= 2f;
	
	public static float STEERING_FACTOR = 1f;
	public static float STEERING_MIN 	= 2f;
	public static float STEERING_MAX 	= 10f;
	
	public static string ENGINE_SOUND 	= "carengine";
	
	public static int CHEAT_VALUE 	= 0;
	public static int FRESH_INSTALL = 0;
	public static float COMBO_DELAY 		= 2f;
	public static float AUTO_UPDATE_INTERVAL = 1f;
	public static float DISPLAY_DELAY = 6f;	
	public static float POINTLOST_DELAY = 6f;
	public static int REPLAY_CAM_FOV		= 15;
	
	public static bool LOSE_POINT_RB_HIT	= false;
	
	public static int COMBO_SOUND_THES	= 1000;
	
	/// <summary>
	/// Both initializers lack the trailing slash that every InitTextureProperty branch appends.
	/// These values are replaced once InitTextureProperty has run.
	/// </summary>
	public static string GARAGE_CAR_TEX_OFFSET = "car_textures_512";
	public static string IN_GAME_CAR_TEX_OFFSET = "car_textures_512";
	
	/// <summary>
	/// Both arrays have five slots whose entries are null until InitTextureProperty fills all
	/// indices 0 to 4. Code that reads them earlier gets null.
	/// </summary>
	public static string[] GARAGE_TEX_OFFSET 	= new string[5];
	public static string[] TRACK_TEX_OFFSET 	= new string[5];
	
	public static int MUSIC_TRACK_01 = 1;
	public static int MUSIC_TRACK_03 = 3;
	
	public static float MUSIC_VOLUME	= 0.8f;
	
	public static float MAX_SUSPENSION_SIDE 	= 15f;
	public static float STIFFNESS_SIDE 			= 0.002f;
	
	public static float CAR_MAX_POSSIBLE_SPEED 	= 100f;
	
	public static float MAX_CAMERA_TILT 		= 90f;
	public static float CAMERA_TILT_SMOOTH 		= .3f;
	public static float CAMERA_STEER_SMOOTH 	= .3f;

	// Scene
	//-----//
	
	public static string SHOP_FEATUERS = "shop_features"; 
	public static string DMC_SHOP = "dmc_shop";
	public static string UPGRADE = "upgrade_full"; 
	public static string DUMMY_SCENE = "dummy_loader";
	public static string MAIN_MENU = "mainMenu";
	public static string CAR_SELECTION = "car_selection";
	public static string TRACK_SELECTION = "track_selection";
	public static string RACE_RESULT = "race_results";
	public static string LEADER_BOARD = "leader_board";
	public static string CONGRATS_PAGE = "congrats_page";
	public static string OPTIONS = "options";
	public static string TUTORIAL = "tutorial_page";
	public static string BONUS = "bonus_screen";
	public static string BONUS_PARTNER = "bonus_partner";
	
	// Tracks
	//-------//
	
	public static string TRACK1 = "beginner_circuit";	
	/// <summary>
	/// Together with TRACK1, these eight names map in order to indices 0 to 7 in GetTrackIndex, and
	/// those indices pick the blocks in InitProperty. Reordering them changes which settings a
	/// track receives.
	/// </summary>
	public static string TRACK2 = "amateur_circuit";	
	public static string TRACK3 = "pro_circuit";	
	public static string TRACK4 = "expert_circuit";	
	public static string TRACK5 = "master_circuit";	
	public static string TRACK6 = "endurance_circuit";
	public static string TRACK7 = "american_circuit";
	public static string TRACK8 = "japan_circuit";
	
	// Drift Type
	//-----------//
	public static string DRIFT_TYPE1 = "CAREER";		
	public static string DRIFT_TYPE2 = "PRACTICE";	
			
	// Default
	//--------//
	
	public static string DEFAULT_TRACK 			= "beginner_circuit";
	public static string DEFAULT_CAR 			= string.Empty;
	public static string DEFAULT_CAR_COLOR 		= string.Empty;
	/// <summary>
	/// DEFAULT_DRIFT_TYPE repeats the literal of DRIFT_TYPE1, and DEFAULT_TRACK above repeats that
	/// of TRACK1, instead of referring to those fields, so editing one side leaves the other
	/// unchanged.
	/// </summary>
	public static string DEFAULT_DRIFT_TYPE 	= "CAREER";
	
	// Generic 
	//--------//
	
	public static string NEXT_PAGE 			= "mainMenu";
			
	// Save Keys
	//---------//
	
	public static string KEY_APP_INSTALL = "AppInstallCount";
	/// <summary>
	/// These strings serve as storage key names, as KEY_REPLAY_CAM_FOV and KEY_APP_TYPE do with
	/// PlayerPrefs below. Renaming a key makes previously saved values unreachable under the new
	/// name.
	/// </summary>
	public static string KEY_PLAYER_NAME = "PlayerName";
	public static string KEY_CAREER_TOATL = "CareerTotal";
	public static string KEY_DRIFT_TYPE = "DriftType";		
	public static string KEY_TRACK_NAME = "TrackName";		
	public static string KEY_LOADED_TRACK = "LoadedTrack";	
	public static string KEY_TRACK_INDEX = "LoadedTrackIndex";	
	
	public static string KEY_CURRENT_SCENE = "CurrentScene";
	public static string KEY_PREV_SCENE = "PrevScene";
	
	public static string KEY_UNLOCKED_TRACK = "UnlockedTrack";
		
	public static string KEY_LAST_SELECTED_CAR = "LastSelectedCar";
	public static string KEY_LAST_SELECTED_TRACK = "LastSelectedTrack";
	public static string KEY_LAST_SELECTED_COLOR = "LastSelectedColor";
	
	public static string KEY_CAR_NAME = "CarName";
	public static string KEY_CAR_COLOR = "CarColor";	
		
	// race results
	//------------//

	public static string KEY_RACE_SCORE = "RaceScore";	
	public static string KEY_RACE_TIME_LEFT = "RaceTimeLeft";	
	public static string KEY_RACE_BEST_COMBO = "RaceBestCombo";	
	public static string KEY_RACE_TOP_SPEED = "RaceTopSpeed";	
	
	public static string KEY_RACE_START_TIME = "RaceStartTime";	
	public static string KEY_RACE_END_TIME = "RaceEndTime";	
	
	// Option keys
	
	public static string KEY_CAMERA_LEVEL 					= "Camera_Level";
	public static string KEY_DIFFICULTY_LEVEL 				= "Diff_Level";
	
	public static string KEY_MUSIC_LIBRARY_USE				= "Music_Library_use";
	public static string KEY_MUSIC_VOLUME_LEVEL 			= "Music_Volume_Level";
	public static string KEY_SFX_VOLUME_LEVEL 				= "SFX_Volume_Level";	
	public static string KEY_LEADER_BOARD_TYPE				= "Leader_Board_Type";
	
	public static string KEY_STEERING_SENSITIVITY 		= "Steering_Sensitivity";
	public static string KEY_GAS_SOURCE 					= "Gas_Source";
	public static string KEY_CROWD_SOUND_STATE 			= "Crowd_Sound_State";
	public static string KEY_CAMERA_STABILIZER_STATE 		= "Camera_Stabilizer_State";
	
	// main menu
	//----------//
	
	public static string KEY_APP_RUN_COUNT 		= "KEY_APP_RUN_COUNT";
	
	// leaderboard
	//------------//
	
	public static string KEY_SUBMIT_SCORE 			= "Submit_score";
	
	public static string KEY_USE_CHEAT = "CheatToUnlock";
	
	// replay cam fov
	public static string KEY_REPLAY_CAM_FOV		= "ReplayCamFov";
	
	public static string KEY_SHOW_TUTORIAL = "ShowTutorial";
	public static string KEY_SHOW_CONGRATS = "ShowCongtas";
	
	public static string KEY_RACE_FINISH_TYPE = "RaceFinishType";
	
	
	public static string KEY_BUNDEL_ID = "Current_Bundel";	
	
	public static string KEY_APP_VERSION = "App_Version";
	/// <summary>
	/// Holds 1 after MarkFullVersion has run. InitAppType reads it with a default of 0, so a
	/// missing key means not upgraded.
	/// </summary>
	public static string KEY_APP_TYPE = "DMC1_APP_TYPE";
		
	public static string KEY_BUNDEL_I = "Bundel_1";
	public static string KEY_BUNDEL_II = "Bundel_2";
	
	// restoration
	public static string KEY_RESTORATION = "KEY_RESTORATION";
	
	// Init
	//-----//
	
	public static void InitScreenResolutionsVariables()
	{
		UnityEngine.Resolution res = Screen.currentResolution;
		
		// Uses Screen.width and Screen.height, which are the window size, rather than the res
		// value taken from Screen.currentResolution.
		SCREEN_RESOLUTION_WIDTH 	= Screen.width; 
		SCREEN_RESOLUTION_HEIGHT	= Screen.height;
		
		// An int divided by a float gives float division here, so there is no integer truncation.
		// For example, 1280 / 827f is about 1.548.
		WIDTH_FACTOR = SCREEN_RESOLUTION_WIDTH/BASE_WIDTH;
		HEIGHT_FACTOR = SCREEN_RESOLUTION_HEIGHT/BASE_HEIGHT;
		
		// Both casts make this a float ratio; 1280 by 720 gives about 1.7778. A zero height would
		// make it infinite, so the screen must report a non-zero size first.
		SCREEN_RESOLUTION_RATIO = (float)SCREEN_RESOLUTION_WIDTH/(float)SCREEN_RESOLUTION_HEIGHT;
		// The cast truncates toward zero. For example, 480 × 1.7778 is about 853.3, which becomes
		// 853.
		MODIFIED_WIDTH_WITH_RATIO = (int)(BASE_HEIGHT * SCREEN_RESOLUTION_RATIO);
		// For example, 853 / 827 is about 1.031; a value above 1 means the screen is relatively
		// wider than the base layout, and below 1 means narrower.
		SCREEN_WIDTH_DIFFERENCE_RATIO = MODIFIED_WIDTH_WITH_RATIO/BASE_WIDTH;
	}
	
	/// <summary>
	/// Sets the width and height ratios, forces the UI type to ANDROID, and then settles
	/// IS_FULL_VERSION through InitAppType, so it needs PlayerPrefs to be usable when called.
	/// </summary>
	public static void InitGlobalProperty()
	{
		WIDTH_RATIO 	= Screen.width / BASE_WIDTH;
		HEIGHT_RATIO 	= Screen.height / BASE_HEIGHT;
		
		GAME_UI = UIType.ANDROID;
		
		InitAppType();
	}
		
	public static void InitTextureProperty()
	{
		// Chooses a texture folder prefix for each of the five garage and track slots and for the
		// car textures, based on DEVICE_CLASS; the slower classes get the smaller sets.
		if(DEVICE_CLASS ==  DeviceClass.SlowDevice)
		{
			GARAGE_TEX_OFFSET[0] = "Small/";
			GARAGE_TEX_OFFSET[1] = "Small/";
			GARAGE_TEX_OFFSET[2] = "Small/";
			GARAGE_TEX_OFFSET[3] = "Small/";
			GARAGE_TEX_OFFSET[4] = "Small/";
			
			TRACK_TEX_OFFSET[0] = "Small/";
			TRACK_TEX_OFFSET[1] = "Small/";
			TRACK_TEX_OFFSET[2] = "Small/";
			TRACK_TEX_OFFSET[3] = "Small/";
			TRACK_TEX_OFFSET[4] = "Small/";			
			
			GARAGE_CAR_TEX_OFFSET = "car_textures_256/";
			IN_GAME_CAR_TEX_OFFSET = "car_textures_256/";
		}
		else if(DEVICE_CLASS ==  DeviceClass.MediumDevice)
		{
			// The medium class mixes sizes per slot: garage slots 0 and 4 and track slot 1 use
			// Large/, the rest use Small/, and cars use 512 in the garage but 256 in game.
			GARAGE_TEX_OFFSET[0] = "Large/";
			GARAGE_TEX_OFFSET[1] = "Small/";
			GARAGE_TEX_OFFSET[2] = "Small/";
			GARAGE_TEX_OFFSET[3] = "Small/";
			GARAGE_TEX_OFFSET[4] = "Large/";
			
			TRACK_TEX_OFFSET[0] = "Small/";
			TRACK_TEX_OFFSET[1] = "Large/";
			TRACK_TEX_OFFSET[2] = "Small/";
			TRACK_TEX_OFFSET[3] = "Small/";
			TRACK_TEX_OFFSET[4] = "Small/";
			
			GARAGE_CAR_TEX_OFFSET = "car_textures_512/";
			IN_GAME_CAR_TEX_OFFSET = "car_textures_256/";
		}
		else if(DEVICE_CLASS ==  DeviceClass.FastDevice)
		{
			GARAGE_TEX_OFFSET[0] = "Large/";
			GARAGE_TEX_OFFSET[1] = "Large/";
			GARAGE_TEX_OFFSET[2] = "Large/";
			GARAGE_TEX_OFFSET[3] = "Large/";
			GARAGE_TEX_OFFSET[4] = "Large/";
			
			TRACK_TEX_OFFSET[0] = "Large/";
			TRACK_TEX_OFFSET[1] = "Large/";
			TRACK_TEX_OFFSET[2] = "Large/";
			TRACK_TEX_OFFSET[3] = "Large/";
			TRACK_TEX_OFFSET[4] = "Large/";
			
			GARAGE_CAR_TEX_OFFSET = "car_textures_512/";
			IN_GAME_CAR_TEX_OFFSET = "car_textures_512/";
		}
		else
		{
			// Catches any DeviceClass value other than the three tested above. It uses Large/
			// everywhere, like the fast class, but raises garage car textures to the 1024 set.
			GARAGE_TEX_OFFSET[0] = "Large/";
			GARAGE_TEX_OFFSET[1] = "Large/";
			GARAGE_TEX_OFFSET[2] = "Large/";
			GARAGE_TEX_OFFSET[3] = "Large/";
			GARAGE_TEX_OFFSET[4] = "Large/";
			
			TRACK_TEX_OFFSET[0] = "Large/";
			TRACK_TEX_OFFSET[1] = "Large/";
			TRACK_TEX_OFFSET[2] = "Large/";
			TRACK_TEX_OFFSET[3] = "Large/";
			TRACK_TEX_OFFSET[4] = "Large/";
			
			GARAGE_CAR_TEX_OFFSET = "car_textures_1024/";
			IN_GAME_CAR_TEX_OFFSET = "car_textures_512/";
		}
	}
	
	/// <summary>
	/// Every branch sets the same turn speed, grip, drive ratio, shift points and torque
	/// multipliers. Cars differ only in MAX_TORQUE, ENGINE_SOUND and AUTO_UPDATE_INTERVAL, for
	/// example car 0 at 160 torque and 1.0 against car 5 at 215 and 1.25.
	/// </summary>
	public static void InitCarProperty(int carIndex)
	{
		// A carIndex outside 0 to 10 matches no branch and leaves every car field as it was,
		// including values left by an earlier call for another car.
		if ( carIndex == 0 )
		{			
			TURN_SPEED 			= 0.12f;
			WHEEL_GRIP 			= 0.32f;
			DRIVE_RATIO 		= 4f;
			MAX_TORQUE 			= 160;
			SHIFT_DOWN_RPM 		= 2500;
			SHIFT_UP_RPM 		= 5500;
			
			TORQUE_MULTI_1		= 2f;
			TORQUE_MULTI_2		= 1f;
			TORQUE_ADD_1		= 2f;
			
			ENGINE_SOUND		= "carengine_01";
			
			AUTO_UPDATE_INTERVAL = 1f;
		}
		else if ( carIndex == 1 )
		{			
			TURN_SPEED 			= 0.12f;
			WHEEL_GRIP 			= 0.32f;
			DRIVE_RATIO 		= 4f;
			MAX_TORQUE 			= 170;
			SHIFT_DOWN_RPM 		= 2500;
			SHIFT_UP_RPM 		= 5500;
			
			TORQUE_MULTI_1		= 2f;
			TORQUE_MULTI_2		= 1f;
			TORQUE_ADD_1		= 2f;
			
			ENGINE_SOUND		= "carengine_02";
			
			AUTO_UPDATE_INTERVAL = 1.05f;
		}
		else if ( carIndex == 2 )
		{			
			TURN_SPEED 			= 0.12f;
			WHEEL_GRIP 			= 0.32f;
			DRIVE_RATIO 		= 4f;
			MAX_TORQUE 			= 180;
			SHIFT_DOWN_RPM 		= 2500;
			SHIFT_UP_RPM 		= 5500;
			
			TORQUE_MULTI_1		= 2f;
			TORQUE_MULTI_2		= 1f;
			TORQUE_ADD_1		= 2f;
			
			ENGINE_SOUND		= "carengine_03";
			
			AUTO_UPDATE_INTERVAL = 1.1f;
		}
		else if ( carIndex == 3 )
		{			
			TURN_SPEED 			= 0.12f;
			WHEEL_GRIP 			= 0.32f;
			DRIVE_RATIO 		= 4f;
			MAX_TORQUE 			= 190;
			SHIFT_DOWN_RPM 		= 2500;
			SHIFT_UP_RPM 		= 5500;
			
			TORQUE_MULTI_1		= 2f;
			TORQUE_MULTI_2		= 1f;
			TORQUE_ADD_1		= 2f;
			
			ENGINE_SOUND		= "carengine_04";
			
			AUTO_UPDATE_INTERVAL = 1.15f;
		}
		else if ( carIndex == 4 )
		{			
			TURN_SPEED 			= 0.12f;
			WHEEL_GRIP 			= 0.32f;
			DRIVE_RATIO 		= 4f;
			MAX_TORQUE 			= 200;
			SHIFT_DOWN_RPM 		= 2500;
			SHIFT_UP_RPM 		= 5500;
			
			TORQUE_MULTI_1		= 2f;
			TORQUE_MULTI_2		= 1f;
			TORQUE_ADD_1		= 2f;
			
			ENGINE_SOUND		= "carengine_05";
			
			AUTO_UPDATE_INTERVAL = 1.2f;
		}
		else if ( carIndex == 5 )
		{			
			TURN_SPEED 			= 0.12f;
			WHEEL_GRIP 			= 0.32f;
			DRIVE_RATIO 		= 4f;
			MAX_TORQUE 			= 215;
			SHIFT_DOWN_RPM 		= 2500;
			SHIFT_UP_RPM 		= 5500;
			
			TORQUE_MULTI_1		= 2f;
			TORQUE_MULTI_2		= 1f;
			TORQUE_ADD_1		= 2f;
			
			ENGINE_SOUND		= "carengine_06";
			AUTO_UPDATE_INTERVAL = 1.25f;
		}
		else if ( carIndex == 6 )
		{			
			TURN_SPEED 			= 0.12f;
			WHEEL_GRIP 			= 0.32f;
			DRIVE_RATIO 		= 4f;
			MAX_TORQUE 			= 205;
			SHIFT_DOWN_RPM 		= 2500;
			SHIFT_UP_RPM 		= 5500;
			
			TORQUE_MULTI_1		= 2f;
			TORQUE_MULTI_2		= 1f;
			TORQUE_ADD_1		= 2f;
			
			ENGINE_SOUND		= "carengine_07";
			
			AUTO_UPDATE_INTERVAL = 1.25f;
		}
		else if ( carIndex == 7 )
		{			
			TURN_SPEED 			= 0.12f;
			WHEEL_GRIP 			= 0.32f;
			DRIVE_RATIO 		= 4f;
			MAX_TORQUE 			= 205;
			SHIFT_DOWN_RPM 		= 2500;
			SHIFT_UP_RPM 		= 5500;
			
			TORQUE_MULTI_1		= 2f;
			TORQUE_MULTI_2		= 1f;
			TORQUE_ADD_1		= 2f;
			
			// Car 7 reuses the sound of car 3, and cars 8 to 10 likewise reuse sounds 01, 02 and
			// 04; only cars 0 to 6 have a sound of their own.
			ENGINE_SOUND		= "carengine_04";
			
			AUTO_UPDATE_INTERVAL = 1.25f;
		}
		else if ( carIndex == 8 )
		{			
			TURN_SPEED 			= 0.12f;
			WHEEL_GRIP 			= 0.32f;
			DRIVE_RATIO 		= 4f;
			MAX_TORQUE 			= 180;
			SHIFT_DOWN_RPM 		= 2500;
			SHIFT_UP_RPM 		= 5500;
			
			TORQUE_MULTI_1		= 2f;
			TORQUE_MULTI_2		= 1f;
			TORQUE_ADD_1		= 2f;
			
			ENGINE_SOUND		= "carengine_01";
			
			AUTO_UPDATE_INTERVAL = 1.1f;
		}
		else if ( carIndex == 9 )
		{			
			TURN_SPEED 			= 0.12f;
			WHEEL_GRIP 			= 0.32f;
			DRIVE_RATIO 		= 4f;
			MAX_TORQUE 			= 190;
			SHIFT_DOWN_RPM 		= 2500;
			SHIFT_UP_RPM 		= 5500;
			
			TORQUE_MULTI_1		= 2f;
			TORQUE_MULTI_2		= 1f;
			TORQUE_ADD_1		= 2f;
			
			ENGINE_SOUND		= "carengine_02";
			
			AUTO_UPDATE_INTERVAL = 1.15f;
		}
		else if ( carIndex == 10 )
		{			
			TURN_SPEED 			= 0.12f;
			WHEEL_GRIP 			= 0.32f;
			DRIVE_RATIO 		= 4f;
			MAX_TORQUE 			= 215;
			SHIFT_DOWN_RPM 		= 2500;
			SHIFT_UP_RPM 		= 5500;
			
			TORQUE_MULTI_1		= 2f;
			TORQUE_MULTI_2		= 1f;
			TORQUE_ADD_1		= 2f;
			
			ENGINE_SOUND		= "carengine_04";
			
			AUTO_UPDATE_INTERVAL = 1.25f;
		}
	}
	
	public static void InitCameraProperty(int modeIndex)
	{
		// Runs before the mode check, so the current REPLAY_CAM_FOV is stored even when modeIndex
		// matches no branch.
		PlayerPrefs.SetInt(KEY_REPLAY_CAM_FOV, CONST.REPLAY_CAM_FOV);
		
		// Modes 0 to 2 share the distance of 10 and the smoothing of 20. They differ in height,
		// which runs -5, -2.5 and 0.25, and in X factor, which runs -18, -17.5 and -16. Any other
		// modeIndex leaves the previous camera values in place.
		if ( modeIndex == 0 )
		{
			CAMERA_HEIGHT		= -5f;
			CAMERA_DIST 		= 10f;
			CAMERA_SMOOTH 		= 20f;
			CAMERA_X_FACTOR		= -18f;
		}
		else if ( modeIndex == 1 )
		{
			CAMERA_HEIGHT		= -2.5f;
			CAMERA_DIST 		= 10f;
			CAMERA_SMOOTH 		= 20f;
			CAMERA_X_FACTOR		= -17.5f;
		}
		else if ( modeIndex == 2 )
		{		
			CAMERA_HEIGHT		= 0.25f;
			CAMERA_DIST 		= 10f;
			CAMERA_SMOOTH 		= 20f;
			CAMERA_X_FACTOR		= -16f;
		}
	}
	
	/// <summary>
	/// trackIndex follows GetTrackIndex and modeIndex runs 0 to 2. Each step up in mode raises
	/// SPEED_MIN by 2.5, ZONE_TIME_MIN by 0.1 and ANGLE_MIN by 2.5, and lowers COMBO_DELAY by 0.1
	/// and RACE_TIME by 30 seconds. Other fields are the same in every branch.
	/// </summary>
	public static void InitProperty(int modeIndex, int trackIndex)
	{
		// The track checks are separate ifs rather than else-ifs, but only one can match a given
		// index. An index outside 0 to 7, or a mode outside 0 to 2, leaves all race fields from
		// the previous call.
		if ( trackIndex == 0 ) // beginner
		{
			// This track uses 3 laps, and its cup gaps grow with mode: 7,500 apart in mode 0,
			// 15,000 then 10,000 in mode 1, and 25,000 in mode 2.
			if ( modeIndex == 0 ) // amateur
			{
				LAP_COUNT			= 3;
				RACE_TIME 			= 210f; 
				GOLDEN_CUP_PTS 		= 25000f;
				SILVER_CUP_PTS 		= 17500f;
				BRONZE_CUP_PTS 		= 10000f;
				SPEED_MIN 			= 30f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.3f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 15f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.7f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
			else if ( modeIndex == 1 ) // pro
			{
				LAP_COUNT			= 3;
				RACE_TIME 			= 180f; 
				GOLDEN_CUP_PTS 		= 50000f;
				SILVER_CUP_PTS 		= 35000f;
				BRONZE_CUP_PTS 		= 25000f;
				SPEED_MIN 			= 32.5f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.4f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 17.5f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.6f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
			else if ( modeIndex == 2 ) // expert
			{
				LAP_COUNT			= 3;
				RACE_TIME 			= 150f; 
				GOLDEN_CUP_PTS 		= 100000f;
				SILVER_CUP_PTS 		= 75000f;
				BRONZE_CUP_PTS 		= 50000f;
				SPEED_MIN 			= 35f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.5f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 20f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.5f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
		}
		
		// Lap counts by track run 3, 4, 5, 5, 5, 10, 5, 5 for indices 0 to 7. Race times for this
		// track are 270, 240 and 210 seconds.
		if ( trackIndex == 1 ) // amateur circuit
		{
			if ( modeIndex == 0 ) // amateur
			{						
				LAP_COUNT			= 4;
				RACE_TIME 			= 270f; 
				GOLDEN_CUP_PTS 		= 75000f;
				SILVER_CUP_PTS 		= 62500f;
				BRONZE_CUP_PTS 		= 50000f;
				SPEED_MIN 			= 30f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.3f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 15f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.7f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
			else if ( modeIndex == 1 ) // pro
			{
				LAP_COUNT			= 4;
				RACE_TIME 			= 240f;
				GOLDEN_CUP_PTS 		= 100000f;
				SILVER_CUP_PTS 		= 75000f;
				BRONZE_CUP_PTS 		= 50000f;
				SPEED_MIN 			= 32.5f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.4f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 17.5f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.6f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
			else if ( modeIndex == 2 ) // expert
			{
				LAP_COUNT			= 4;
				RACE_TIME 			= 210f;
				GOLDEN_CUP_PTS 		= 150000f;
				SILVER_CUP_PTS 		= 125000f;
				BRONZE_CUP_PTS 		= 100000f;
				SPEED_MIN 			= 35f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.5f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 20f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.5f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
		}
		
		if ( trackIndex == 2 ) // pro circuit
		{
			if ( modeIndex == 0 ) // amateur
			{
				LAP_COUNT			= 5;
				RACE_TIME 			= 330f; 
				GOLDEN_CUP_PTS 		= 100000f;
				SILVER_CUP_PTS 		= 75000f;
				BRONZE_CUP_PTS 		= 50000f;
				SPEED_MIN 			= 30f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.3f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 15f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.7f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
			else if ( modeIndex == 1 ) // pro
			{
				LAP_COUNT			= 5;
				RACE_TIME 			= 300f; 
				GOLDEN_CUP_PTS 		= 150000f;
				SILVER_CUP_PTS 		= 125000f;
				BRONZE_CUP_PTS 		= 100000f;
				SPEED_MIN 			= 32.5f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.4f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 17.5f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.6f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
			else if ( modeIndex == 2 ) // expert
			{
				LAP_COUNT			= 5;
				RACE_TIME 			= 270f; 
				GOLDEN_CUP_PTS 		= 200000f;
				SILVER_CUP_PTS 		= 175000f;
				BRONZE_CUP_PTS 		= 150000f;
				SPEED_MIN 			= 35f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.5f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 20f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.5f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
		}
		
		if ( trackIndex == 3 ) // expert circuit
		{
			if ( modeIndex == 0 ) // amateur
			{				
				LAP_COUNT			= 5;
				RACE_TIME 			= 330f; 
				GOLDEN_CUP_PTS 		= 250000f;
				SILVER_CUP_PTS 		= 225000f;
				BRONZE_CUP_PTS 		= 200000f;
				SPEED_MIN 			= 30f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.3f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 15f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.7f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
			else if ( modeIndex == 1 ) // pro
			{
				LAP_COUNT			= 5;
				RACE_TIME 			= 300f; 
				GOLDEN_CUP_PTS 		= 300000f;
				SILVER_CUP_PTS 		= 275000f;
				BRONZE_CUP_PTS 		= 250000f;
				SPEED_MIN 			= 32.5f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.4f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 17.5f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.6f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
			else if ( modeIndex == 2 ) // expert
			{
				LAP_COUNT			= 5;
				RACE_TIME 			= 270f; 
				GOLDEN_CUP_PTS 		= 350000f;
				SILVER_CUP_PTS 		= 325000f;
				BRONZE_CUP_PTS 		= 300000f;
				SPEED_MIN 			= 35f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.5f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 20f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.5f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
		}
		
		if ( trackIndex == 4 ) // master circuit
		{
			if ( modeIndex == 0 ) // amateur
			{				
				LAP_COUNT			= 5;
				RACE_TIME 			= 330f; 
				GOLDEN_CUP_PTS 		= 300000f;
				SILVER_CUP_PTS 		= 275000f;
				BRONZE_CUP_PTS 		= 250000f;
				SPEED_MIN 			= 30f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.3f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 15f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.7f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
			else if ( modeIndex == 1 ) // pro
			{
				LAP_COUNT			= 5;
				RACE_TIME 			= 300f; 
				GOLDEN_CUP_PTS 		= 350000f;
				SILVER_CUP_PTS 		= 325000f;
				BRONZE_CUP_PTS 		= 300000f;
				SPEED_MIN 			= 32.5f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.4f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 17.5f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.6f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
			else if ( modeIndex == 2 ) // expert
			{
				LAP_COUNT			= 5;
				RACE_TIME 			= 270f; 
				GOLDEN_CUP_PTS 		= 400000f;
				SILVER_CUP_PTS 		= 375000f;
				BRONZE_CUP_PTS 		= 350000f;
				SPEED_MIN 			= 35f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.5f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 20f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.5f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
		}
		
		// The ten-lap track gets the longest times, 540, 510 and 480 seconds, while its cup points
		// stay in the same range as the five-lap tracks.
		if ( trackIndex == 5 ) // endurance circuit
		{
			if ( modeIndex == 0 ) // amateur
			{				
				LAP_COUNT			= 10;
				RACE_TIME 			= 540f; 
				GOLDEN_CUP_PTS 		= 250000f;
				SILVER_CUP_PTS 		= 225000f;
				BRONZE_CUP_PTS 		= 200000f;
				SPEED_MIN 			= 30f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.3f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 15f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.7f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
			else if ( modeIndex == 1 ) // pro
			{
				LAP_COUNT			= 10;
				RACE_TIME 			= 510f; 
				GOLDEN_CUP_PTS 		= 300000f;
				SILVER_CUP_PTS 		= 275000f;
				BRONZE_CUP_PTS 		= 250000f;
				SPEED_MIN 			= 32.5f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.4f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 17.5f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.6f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
			else if ( modeIndex == 2 ) // expert
			{
				LAP_COUNT			= 10;
				RACE_TIME 			= 480f; 
				GOLDEN_CUP_PTS 		= 350000f;
				SILVER_CUP_PTS 		= 325000f;
				BRONZE_CUP_PTS 		= 300000f;
				SPEED_MIN 			= 35f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.5f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 20f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.5f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
		}
		
		if ( trackIndex == 6 ) // american circuit
		{
			if ( modeIndex == 0 ) // amateur
			{				
				LAP_COUNT			= 5;
				RACE_TIME 			= 330f; 
				GOLDEN_CUP_PTS 		= 125000f;
				SILVER_CUP_PTS 		= 100000f;
				BRONZE_CUP_PTS 		= 75000f;
				SPEED_MIN 			= 30f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.3f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 15f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.7f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
			else if ( modeIndex == 1 ) // pro
			{
				LAP_COUNT			= 5;
				RACE_TIME 			= 300f; 
				GOLDEN_CUP_PTS 		= 150000f;
				SILVER_CUP_PTS 		= 125000f;
				BRONZE_CUP_PTS 		= 100000f;
				SPEED_MIN 			= 32.5f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.4f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 17.5f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.6f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
			else if ( modeIndex == 2 ) // expert
			{
				LAP_COUNT			= 5;
				RACE_TIME 			= 270f; 
				GOLDEN_CUP_PTS 		= 175000f;
				SILVER_CUP_PTS 		= 150000f;
				BRONZE_CUP_PTS 		= 125000f;
				SPEED_MIN 			= 35f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.5f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 20f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.5f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
		}
		
		if ( trackIndex == 7 ) // japan circuit
		{
			if ( modeIndex == 0 ) // amateur
			{				
				LAP_COUNT			= 5;
				RACE_TIME 			= 330f; 
				GOLDEN_CUP_PTS 		= 150000f;
				SILVER_CUP_PTS 		= 125000f;
				BRONZE_CUP_PTS 		= 100000f;
				SPEED_MIN 			= 30f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.3f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 15f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.7f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
			else if ( modeIndex == 1 ) // pro
			{
				LAP_COUNT			= 5;
				RACE_TIME 			= 300f; 
				GOLDEN_CUP_PTS 		= 175000f;
				SILVER_CUP_PTS 		= 150000f;
				BRONZE_CUP_PTS 		= 125000f;
				SPEED_MIN 			= 32.5f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.4f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 17.5f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.6f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
			else if ( modeIndex == 2 ) // expert
			{
				LAP_COUNT			= 5;
				RACE_TIME 			= 270f; 
				GOLDEN_CUP_PTS 		= 200000f;
				SILVER_CUP_PTS 		= 175000f;
				BRONZE_CUP_PTS 		= 150000f;
				SPEED_MIN 			= 35f;
				SPEED_MAX 			= 60f;
				ZONE_TIME_MIN 		= 0.5f;
				ZONE_TIME_MAX 		= 5f;
				ANGLE_MIN 			= 20f;
				ANGLE_MAX 			= 45f;
				COMBO_DELAY			= 1.5f;
				DISPLAY_DELAY		= 3f;
				LOSE_POINT_RB_HIT	= false;
			}
		}
	}
	
	public static void InitAppType()
	{				
		// Logs the configured type on every call before deciding.
		Debug.Log("App Type: " + APP_TYPE);
		
		// A build configured as full skips the stored flag entirely.
		if ( APP_TYPE == AppType.FullVerion )
		{
			IS_FULL_VERSION = true;
		}
		else
		{		
			// Reads the flag that MarkFullVersion writes. Any stored value other than 1, including
			// the default of 0, leaves IS_FULL_VERSION unchanged rather than setting it to false.
			int appType = PlayerPrefs.GetInt(KEY_APP_TYPE, 0);
			
			if ( appType == 1 )
			{
				Debug.Log("It's a FullVersion!");			
				IS_FULL_VERSION = true;
			}
		}
	}
	
	public static void MarkFullVersion()
	{
		Debug.Log("Lite to FullVersion upgrade!");
		
		IS_FULL_VERSION = true;
		
		// Persisting 1 means a later InitAppType in a build not configured as full still turns
		// IS_FULL_VERSION on.
		PlayerPrefs.SetInt(KEY_APP_TYPE, 1);
	}
		
	public static int GetTrackIndex(string trackName)
	{
		// The string comparisons are ordinal, so a name differing only in case matches no track.
		if ( trackName == TRACK1) return 0;
		if ( trackName == TRACK2) return 1;
		if ( trackName == TRACK3) return 2; 
		if ( trackName == TRACK4) return 3;
		if ( trackName == TRACK5) return 4;
		if ( trackName == TRACK6) return 5;
		if ( trackName == TRACK7) return 6;
		if ( trackName == TRACK8) return 7;
		
		// An unknown or null name returns 0, the same index as TRACK1, so callers cannot tell it
		// apart from the first track.
		return 0;
	}
}
