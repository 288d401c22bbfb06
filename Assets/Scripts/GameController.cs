using UnityEngine;
using System.Collections;

/// <summary>
/// Runs one race on a track scene: has LevelParser build the level from its markers, puts the car
/// on the start, shows the HUD and its countdown, counts the race time down, ends the race on time
/// up or on the last lap, saves the results, plays the replay of the recorded drifts and leaves for
/// the race results.
/// </summary>
public class GameController : UIController
{
	private static GameController instance = null;
	
	/// <summary>
	/// Filled by LevelParser, which sorts the intro, replay and lap points by name.
	/// </summary>
	public ArrayList IntroPointList = new ArrayList();
	public ArrayList ReplayPointList = new ArrayList();
	public ArrayList LapPointList = new ArrayList();
	private ArrayList SpawnPointList = new ArrayList();
	
	public GameObject PlayerStartGO;
	/// <summary>
	/// The first checkpoint of the loop, set by LevelParser.setupCheckpoints.
	/// </summary>
	public GameObject lapGo;
	
	public int TotalScore;
	public GameState GameCurrentState = GameState.GameCountDown;
	
	private carController player;
	private Transform playerTransform;
	
	private float timeLeft;
	private float raceStartTime;
	private float raceEndTime;
	private RREvent endEvent;
	
	private Camera raceCamera;
	private ReplayCameraController replayCameras;
	
	public static GameController GetInstance()
	{
		return instance;
	}
	
	public override void Awake()
	{
		playUIMusic = false;
		base.Awake();
		
		instance = this;
		GameCurrentState = GameState.GameCountDown;
		TotalScore = 0;
		
		// The level is built before any Start, so the car finds its lap points and start when it
		// starts.
		LevelParser parser = gameObject.AddComponent(typeof(LevelParser)) as LevelParser;
		parser.setupLevel(gameObject, Application.loadedLevelName);
		parser.setupCheckpoints();
	}
	
	public override void Start()
	{
		base.Start();
		
		// The loading screen covers the first second while the scene settles; the countdown starts
		// as it goes.
		Invoke("HideLoadingScreen", 1f);
		Invoke("BeginCountDown", 1f);
	}
	
	private void BeginCountDown()
	{
		HUDController hud = HUDController.GetInstance();
		hud.ShowHUD();
		hud.TimerText.Text = GameUtil.getFormattedTime(CONST.RACE_TIME, false);
		hud.TotalScoreText.Text = TotalScore.ToString();
		hud.StartCountDown();
	}
	
	public override void Update()
	{
		if(GameCurrentState != GameState.GameRunning)
		{
			return;
		}
		
		timeLeft -= Time.deltaTime;
		if(timeLeft <= 0f)
		{
			timeLeft = 0f;
		}
		HUDController.GetInstance().TimerText.Text = GameUtil.getFormattedTime(timeLeft, false);
		
		if(timeLeft == 0f)
		{
			SendMessage("OnGameEnd", new GameEvent(GameEvent.GAME_TIME_UP));
		}
	}
	
	/*
	 * level building
	 */
	public void AddReplayPoint(GameObject go)
	{
		ReplayPointList.Add(go);
	}
	
	public void AddIntroPoint(GameObject go)
	{
		IntroPointList.Add(go);
	}
	
	public void AddSpawnPoint(GameObject go)
	{
		SpawnPointList.Add(go);
	}
	
	public void AddLapPoint(GameObject go)
	{
		LapPointList.Add(go);
	}
	
	/// <summary>
	/// The car registers itself as it starts and is put on the start position.
	/// </summary>
	public void SetPlayer(carController player, Transform playerTransform)
	{
		this.player = player;
		this.playerTransform = playerTransform;
		
		playerTransform.position = PlayerStartGO.transform.position;
		playerTransform.rotation = PlayerStartGO.transform.rotation;
	}
	
	public carController GetPlayer()
	{
		return player;
	}
	
	/// <summary>
	/// Puts the car, at rest, on the spawn point nearest to it, facing the way the point faces.
	/// </summary>
	public void ResetToNearestSpawnPoint()
	{
		GameObject nearest = null;
		float distance = Mathf.Infinity;
		
		foreach(GameObject point in SpawnPointList)
		{
			float curDistance = (point.transform.position - playerTransform.position).sqrMagnitude;
			if(curDistance < distance)
			{
				nearest = point;
				distance = curDistance;
			}
		}
		
		if(nearest == null)
		{
			return;
		}
		
		playerTransform.position = nearest.transform.position;
		playerTransform.rotation = nearest.transform.rotation;
		player.rigidbody.velocity = Vector3.zero;
		player.rigidbody.angularVelocity = Vector3.zero;
	}
	
	/*
	 * game events
	 */
	private void OnGameStart(RREvent evt)
	{
		GameCurrentState = GameState.GameRunning;
		timeLeft = CONST.RACE_TIME;
		raceStartTime = Time.time;
		
		player.SendMessage("OnGameStart", evt, SendMessageOptions.DontRequireReceiver);
		HUDController.GetInstance().SendMessage("OnGameStart", evt, SendMessageOptions.DontRequireReceiver);
	}
	
	private void OnGamePause(RREvent evt)
	{
		GameCurrentState = GameState.GamePaused;
		
		player.SendMessage("OnGamePause", evt, SendMessageOptions.DontRequireReceiver);
		HUDController.GetInstance().SendMessage("OnGamePause", evt, SendMessageOptions.DontRequireReceiver);
	}
	
	private void OnGameResume(RREvent evt)
	{
		GameCurrentState = GameState.GameRunning;
		
		player.SendMessage("OnGameResume", evt, SendMessageOptions.DontRequireReceiver);
		HUDController.GetInstance().SendMessage("OnGameResume", evt, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Time up (GAME_TIME_UP) or the last lap finished (GAME_FINISHED). The car keeps rolling under
	/// the end message until the replay; its own OnGameEnd, which takes its sounds away, waits for
	/// the replay, since the finished car still plays them.
	/// </summary>
	private void OnGameEnd(RREvent evt)
	{
		if(GameCurrentState != GameState.GameRunning)
		{
			return;
		}
		GameCurrentState = GameState.GameFinished;
		raceEndTime = Time.time;
		endEvent = evt;
		
		// Banks a drift still in progress and stops the car's scoring and timers.
		player.SendMessage("Cleanup");
		
		HUDController hud = HUDController.GetInstance();
		hud.SendMessage("OnGameEnd", evt, SendMessageOptions.DontRequireReceiver);
		
		int finishType;
		if(evt.Type == GameEvent.GAME_TIME_UP)
		{
			finishType = 0;
			hud.ShowTimeUpMessage();
		}
		else
		{
			finishType = 1;
			hud.ShowGameFinished();
		}
		
		SaveResults(finishType);
		
		Invoke("StartReplay", CONST.DISPLAY_DELAY);
	}
	
	/// <summary>
	/// What RaceResultsController reads. Finish type 0 is time up, 1 the laps finished.
	/// </summary>
	private void SaveResults(int finishType)
	{
		PlayerPrefs.SetFloat(CONST.KEY_RACE_SCORE, TotalScore);
		PlayerPrefs.SetFloat(CONST.KEY_RACE_TIME_LEFT, timeLeft);
		PlayerPrefs.SetFloat(CONST.KEY_RACE_BEST_COMBO, player.bestCombo);
		PlayerPrefs.SetInt(CONST.KEY_RACE_TOP_SPEED, player.topSpeed);
		PlayerPrefs.SetFloat(CONST.KEY_RACE_START_TIME, raceStartTime);
		PlayerPrefs.SetFloat(CONST.KEY_RACE_END_TIME, raceEndTime);
		PlayerPrefs.SetInt(CONST.KEY_RACE_FINISH_TYPE, finishType);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Plays the recorded drifts back under the replay cameras until TouchToSkip ends it.
	/// </summary>
	private void StartReplay()
	{
		GameCurrentState = GameState.GameReplay;
		
		player.SendMessage("OnGameEnd", endEvent);
		player.OnReplay();
		
		// The recorder moves the car now, not the physics.
		player.rigidbody.velocity = Vector3.zero;
		player.rigidbody.angularVelocity = Vector3.zero;
		player.rigidbody.isKinematic = true;
		
		HUDController.GetInstance().ReplayUI.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		
		// The skip must be there before the recorder can end the playback.
		gameObject.AddComponent(typeof(TouchToSkip));
		
		raceCamera = Camera.main;
		replayCameras = gameObject.AddComponent(typeof(ReplayCameraController)) as ReplayCameraController;
		
		player.SendMessage("startPlayback");
	}
	
	/// <summary>
	/// Sent by TouchToSkip: the replay cameras give the view back and the race results load.
	/// </summary>
	private void OnReplayEnd()
	{
		player.SendMessage("stopPlayBack");
		
		replayCameras.enabled = false;
		foreach(GameObject point in ReplayPointList)
		{
			point.camera.enabled = false;
		}
		if(raceCamera != null)
		{
			raceCamera.enabled = true;
		}
		
		StartCoroutine(LoadLevelByName(CONST.RACE_RESULT));
	}
}
