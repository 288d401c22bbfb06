/*
 * Plays track 1 through the Game harness. Each test starts a race with Race, scripts touches and
 * tilts against the clock, and checks the HUD toggles and texts, the GameController state, the
 * player car and what the race saves to PlayerPrefs. The state moves from GameCountDown to
 * GameRunning, and from there to GamePaused, GameFinished or GameReplay. A finished race leaves
 * through the loader for the results scene. Touches at x 720 work the throttle or the pedal, and
 * on the throttle their y picks the stage.
 */
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Boots the game and starts track 1 (career, easy) with car 1 as car and track selection do:
	/// their tuning, the saved track, then the loader. A race time, when given, shortens the race;
	/// the device class decides what LevelParser keeps, the gas source the pedal (0) or the
	/// throttle (1). The countdown starts a second after the load and the race runs about 9 s
	/// after it.
	/// </summary>
	internal static Game Race(float raceTime = 0f, DeviceClass device = DeviceClass.FastDevice, int gasSource = 1)
	{
		Game game = new Game();
		// One short wait runs the first frames of the booted game before the race settings are
		// written.
		game.Do("wait 0.1");
		CONST.DEVICE_CLASS = device;
		PlayerPrefs.SetInt(CONST.KEY_GAS_SOURCE, gasSource);
		CONST.InitCarProperty(0);
		CONST.InitProperty(0, 0);
		// Only a positive raceTime overrides CONST.RACE_TIME; the default 0 keeps the value it
		// already holds, which the countdown test shows as 3:30.
		if(raceTime > 0f)
		{
			CONST.RACE_TIME = raceTime;
		}
		// These keys stand for what car and track selection leave behind, and KEY_CURRENT_SCENE
		// names the scene that loading DUMMY_SCENE then opens.
		PlayerPrefs.SetInt(CONST.KEY_TRACK_INDEX, 0);
		PlayerPrefs.SetString(CONST.KEY_LOADED_TRACK, "track_1");
		PlayerPrefs.SetString(CONST.KEY_TRACK_NAME, CONST.TRACK1);
		PlayerPrefs.SetString(CONST.KEY_DRIFT_TYPE, CONST.DRIFT_TYPE1);
		PlayerPrefs.SetString(CONST.KEY_CURRENT_SCENE, "track_1");
		Application.LoadLevel(CONST.DUMMY_SCENE);
		// The 0.2 s wait lets the loader reach track_1, which the first test checks at once.
		game.Do("wait 0.2");
		return game;
	}
	
	static string Text(string name)
	{
		return Game.Find<SpriteText>(name).Text;
	}
	
	static UIStateToggleBtn Toggle(string name)
	{
		return Game.Find<UIStateToggleBtn>(name);
	}
	
	/// <summary>
	/// State is read from the GameController singleton on each access, so it reflects the current
	/// frame.
	/// </summary>
	static GameState State
	{
		get { return GameController.GetInstance().GameCurrentState; }
	}
	
	[Fact]
	public void CountdownShowsTheHudAndItsNumbersThenTheRaceRunsOnTheClock()
	{
		using (Game game = Race())
		{
			Assert.Equal("track_1", Application.loadedLevelName);
			// 1.2 s after Race returns, the countdown is showing count_down3.
			game.Do("wait 1.2");
			UIStateToggleBtn messages = Toggle("HUD_MESSAGES");
			Assert.Equal(GameState.GameCountDown, State);
			Assert.Equal("count_down3", messages.StateName);
			Assert.False(messages.IsHidden());
			Assert.False(Toggle("HUD_THROTTLE").IsHidden());
			// With gas source 1 the throttle shows and the pedal hides; the pedal test checks the
			// reverse.
			Assert.True(Toggle("HUD_GASPEDAL").IsHidden());
			Assert.Equal("3:30", Text("TEXT_TIMER"));
			Assert.Equal("1/3", Text("TEXT_LAP_COUNT"));
			// The loading screen object is gone by the time the countdown shows.
			Assert.Null(Object.FindObjectOfType(typeof(loadingScreenManager)));
			game.Do("wait 6");
			// Six seconds later the message is at count_down0 but the state is still counting
			// down; the next 2 s reach GameRunning and hide the message.
			Assert.Equal("count_down0", messages.StateName);
			Assert.Equal(GameState.GameCountDown, State);
			game.Do("wait 2");
			Assert.Equal(GameState.GameRunning, State);
			Assert.True(messages.IsHidden());
			game.Do("wait 1.5");
			// The clock loses only running time, so the seconds since GameRunning bring 3:30 down
			// to 3:28.
			Assert.Equal("3:28", Text("TEXT_TIMER"));
			Assert.Equal("", game.Errors);
		}
	}
	
	[Fact]
	public void ThrottleHeldThroughTheCountdownMovesTheCarOnlyOnceTheRaceRunsAndItsBandSetsTheStage()
	{
		using (Game game = Race())
		{
			Transform car = Game.Find("player_car").transform;
			// The throttle is pressed at 5 s, during the countdown, and held. y 430 is high in the
			// band and gives stage 6.
			game.Do("wait 5", "touch began 720 430", "wait 3");
			Assert.Equal("throttle_stage_6", Toggle("HUD_THROTTLE").StateName);
			// While the countdown runs, the car stays exactly on the start marker even with the
			// throttle held.
			Assert.Equal(Game.Find("start").transform.position, car.position);
			game.Do("wait 4");
			Assert.Equal(GameState.GameRunning, State);
			Assert.True(car.position.z > 3f);
			// With no tilt, the car runs straight along z and x stays 0 to three decimals.
			Assert.Equal(0f, car.position.x, 3);
			Assert.True(int.Parse(Text("TEXT_SPEED")) > 0);
			// Sliding the same touch down to y 80 lowers the throttle to stage 1, and lifting it
			// returns stage 0.
			game.Do("touch moved 720 80", "wait 0.1");
			Assert.Equal("throttle_stage_1", Toggle("HUD_THROTTLE").StateName);
			game.Do("touch ended 720 80", "wait 0.1");
			Assert.Equal("throttle_stage_0", Toggle("HUD_THROTTLE").StateName);
			// Two touches with their own trailing ids, 1 and 2, are held at once: one on the
			// e-brake at the lower left, one at the foot of the throttle band, which lights the
			// reverse arrow. Both return to normal when lifted.
			game.Do("touch began 50 50 1", "touch began 720 20 2", "wait 0.1");
			Assert.Equal("ebrake_active", Toggle("HUD_EBRAKE").StateName);
			Assert.Equal("throttlel_rev_active", Toggle("HUD_THROTTLE_REVERSE_ARROW").StateName);
			game.Do("touch ended 50 50 1", "touch ended 720 20 2", "wait 0.1");
			Assert.Equal("ebrake_normal", Toggle("HUD_EBRAKE").StateName);
			Assert.Equal("throttlel_rev_normal", Toggle("HUD_THROTTLE_REVERSE_ARROW").StateName);
			Assert.Equal("", game.Errors);
		}
	}
	
	[Fact]
	public void PedalModeShowsThePedalWhoseTouchDrivesTheCar()
	{
		using (Game game = Race(0f, DeviceClass.FastDevice, 0))
		{
			Transform car = Game.Find("player_car").transform;
			// The pedal is touched at 9.5 s, once the race runs, and held 3 s; the car has moved
			// more than 3 along z.
			game.Do("wait 9.5", "touch began 720 100", "wait 3");
			Assert.False(Toggle("HUD_GASPEDAL").IsHidden());
			Assert.True(Toggle("HUD_THROTTLE").IsHidden());
			Assert.Equal("gaspedal_active", Toggle("HUD_GASPEDAL").StateName);
			Assert.True(car.position.z > 3f);
			game.Do("touch ended 720 100", "wait 0.1");
			Assert.Equal("gaspedal_normal", Toggle("HUD_GASPEDAL").StateName);
			Assert.Equal("", game.Errors);
		}
	}
	
	[Fact]
	public void DriftIsScoredWithItsMultiplierThenBankedWithTheComboMessageShowingItsPoints()
	{
		using (Game game = Race())
		{
			// Throttle held through the countdown; the drift ends so that the combo is banked in a
			// frame where a message update, which the banking cancels, was also due.
			game.Do("wait 6.3", "touch began 720 430", "wait 6.5", "tilt 0 -0.9 0", "wait 1.1");
			UIStateToggleBtn messages = Toggle("HUD_MESSAGES");
			// With a tilt of -0.9 the drift earns speed_bonus and x2, and the current score rises,
			// but TotalScore stays 0 until the combo is banked.
			Assert.Equal("speed_bonus", messages.StateName);
			Assert.Equal("x2 MULTIPLIER", Text("TEXT_DRIFT"));
			Assert.True(int.Parse(Text("TEXT_CURRENT_SCORE")) > 0);
			Assert.Equal(0, GameController.GetInstance().TotalScore);
			// Past 45 degrees either way, the style bonus takes over.
			game.Do("tilt 0 0 0", "wait 0.3");
			Assert.Equal("style_bonus", messages.StateName);
			Assert.Equal("x3 MULTIPLIER", Text("TEXT_DRIFT"));
			// 3.45 s with no tilt ends the drift and banks it, which shows the combo message.
			game.Do("wait 3.45");
			carController car = GameController.GetInstance().GetPlayer();
			Assert.Equal("combo", messages.StateName);
			Assert.False(messages.IsHidden());
			Assert.True(car.bestCombo > 0);
			// TotalScore is at least bestCombo, because the banked drift is the only score so far.
			Assert.True(GameController.GetInstance().TotalScore >= car.bestCombo);
			Assert.Equal(GameController.GetInstance().TotalScore.ToString(), Text("TEXT_TOTAL_SCORE"));
			// The total was 0 before: the message shows the points that the total gained.
			Assert.Equal(Text("TEXT_TOTAL_SCORE"), Text("TEXT_COMBO_POINTS"));
			// A combo of 1000 points or more has the crowd cheer.
			Assert.True(car.bestCombo >= CONST.COMBO_SOUND_THES);
			Assert.Contains("Playing: Audio/InGame/ingame_crowd01", game.Output);
			Assert.Equal("", game.Errors);
		}
	}
	
	[Fact]
	public void TurningAgainstTheTrackShowsWrongWayAndDropsTheDrift()
	{
		using (Game game = Race())
		{
			// A full -1 tilt held for 3 s turns the car against the track.
			game.Do("wait 9.5", "touch began 720 430", "wait 3", "tilt 0 -1 0", "wait 3");
			UIStateToggleBtn messages = Toggle("HUD_MESSAGES");
			Assert.Equal("wrong_way", messages.StateName);
			Assert.False(messages.IsHidden());
			// Wrong way drops the drift, so both the HUD score and driftScore read 0.
			Assert.Equal("0", Text("TEXT_CURRENT_SCORE"));
			Assert.Equal(0, GameController.GetInstance().GetPlayer().driftScore);
			Assert.Equal("", game.Errors);
		}
	}
	
	[Fact]
	public void LapsCountOnlyInLapPointOrderAndTheLastLapFinishesTheRace()
	{
		using (Game game = Race())
		{
			game.Do("wait 9.5");
			Transform car = Game.Find("player_car").transform;
			// cross moves the car onto a lap point and runs 0.1 s of frames so that the point's
			// check fires.
			System.Action<string> cross = point =>
			{
				car.position = Game.Find(point).transform.position;
				game.Do("wait 0.1");
			};
			// The order 01, 03, 01 skips 02, so the count stays at 1/3.
			cross("lap_point_01");
			cross("lap_point_03");
			cross("lap_point_01");
			Assert.Equal("1/3", Text("TEXT_LAP_COUNT"));
			cross("lap_point_02");
			cross("lap_point_03");
			cross("lap_point_01");
			Assert.Equal("2/3", Text("TEXT_LAP_COUNT"));
			cross("lap_point_02");
			cross("lap_point_03");
			cross("lap_point_01");
			Assert.Equal("3/3", Text("TEXT_LAP_COUNT"));
			Assert.Equal(GameState.GameRunning, State);
			// The count caps at 3/3, and completing the third lap ends the race with race_finished
			// shown.
			cross("lap_point_02");
			cross("lap_point_03");
			cross("lap_point_01");
			Assert.Equal("3/3", Text("TEXT_LAP_COUNT"));
			Assert.Equal(GameState.GameFinished, State);
			Assert.Equal("race_finished", Toggle("HUD_MESSAGES").StateName);
			Assert.False(Toggle("HUD_MESSAGES").IsHidden());
			// A lap finish stores finish type 1, where time up stores 0. The laps took only about
			// a second of the 210 s clock, so more than 200 s are left.
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_RACE_FINISH_TYPE, -1));
			Assert.True(PlayerPrefs.GetFloat(CONST.KEY_RACE_TIME_LEFT) > 200f);
			Assert.Equal("", game.Errors);
		}
	}
	
	[Fact]
	public void TimeUpSavesTheResultsThenTheReplayLeavesForRaceResults()
	{
		using (Game game = Race(2f))
		{
			// Race(2f) gives a 2-second clock; 1.3 s after the touch the race still runs, and 0.5
			// s more runs the clock out.
			game.Do("wait 9.5", "touch began 720 430", "wait 1.3");
			Assert.Equal(GameState.GameRunning, State);
			game.Do("wait 0.5");
			GameController race = GameController.GetInstance();
			carController car = race.GetPlayer();
			Assert.Equal(GameState.GameFinished, State);
			Assert.Equal("times_up", Toggle("HUD_MESSAGES").StateName);
			Assert.False(Toggle("HUD_MESSAGES").IsHidden());
			// Time up hides the timer and saves the score, 0 time left, finish type 0, the best
			// combo, the top speed and the start and end times, whose difference is the 2 s race
			// time to one decimal.
			Assert.True(Game.Find<SpriteText>("TEXT_TIMER").IsHidden());
			Assert.Equal((float)race.TotalScore, PlayerPrefs.GetFloat(CONST.KEY_RACE_SCORE, -1f));
			Assert.Equal(0f, PlayerPrefs.GetFloat(CONST.KEY_RACE_TIME_LEFT, -1f));
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_RACE_FINISH_TYPE, -1));
			Assert.Equal((float)car.bestCombo, PlayerPrefs.GetFloat(CONST.KEY_RACE_BEST_COMBO, -1f));
			Assert.True(car.topSpeed > 0);
			Assert.Equal(car.topSpeed, PlayerPrefs.GetInt(CONST.KEY_RACE_TOP_SPEED, -1));
			float raceTime = PlayerPrefs.GetFloat(CONST.KEY_RACE_END_TIME) - PlayerPrefs.GetFloat(CONST.KEY_RACE_START_TIME);
			Assert.Equal(2f, raceTime, 1);
			Assert.Equal("", game.Errors);
			// Nothing was drifted, so the replay is over at once.
			game.Do("wait 3.5");
			Assert.Contains("Play Back Done", game.Output);
			Assert.Equal(CONST.RACE_RESULT, Application.loadedLevelName);
			// Before leaving, the race records track_1 as the previous scene.
			Assert.Equal("track_1", PlayerPrefs.GetString(CONST.KEY_PREV_SCENE));
			// The track again, as a retry loads it: the new race has its own HUD and countdown.
			PlayerPrefs.SetString(CONST.KEY_CURRENT_SCENE, "track_1");
			Application.LoadLevel(CONST.DUMMY_SCENE);
			game.Do("wait 1.5");
			Assert.Equal("count_down3", Toggle("HUD_MESSAGES").StateName);
			Assert.Equal(GameState.GameCountDown, State);
		}
	}
	
	[Fact]
	public void PauseStopsTheRaceUntilResumeBringsItBackAtNormalSpeed()
	{
		using (Game game = Race())
		{
			GameObject pauseMenu = Game.Find("PAUSE_MENU_827");
			// The pause menu starts inactive.
			Assert.False(pauseMenu.active);
			// The throttle is held as pause is touched, and let go while paused.
			game.Do("wait 9.5", "touch began 720 430", "wait 0.5", "touch began 420 450 1", "wait 0.1");
			Assert.Equal(GameState.GamePaused, State);
			game.Do("touch ended 720 430", "touch ended 420 450 1", "wait 0.1");
			Assert.True(pauseMenu.active);
			// While paused, timeScale is 0, so three more seconds leave the timer text unchanged.
			Assert.Equal(0f, Time.timeScale);
			string timer = Text("TEXT_TIMER");
			game.Do("wait 3");
			Assert.Equal(timer, Text("TEXT_TIMER"));
			game.Do("tap BUTTON_RESUME", "wait 0.1");
			Assert.Equal(GameState.GameRunning, State);
			Assert.False(pauseMenu.active);
			// Resume once set double speed.
			Assert.Equal(1f, Time.timeScale);
			// The throttle let go during the pause reads stage 0 on resume.
			Assert.Equal("throttle_stage_0", Toggle("HUD_THROTTLE").StateName);
			Assert.Equal("", game.Errors);
		}
	}
	
	[Fact]
	public void ReplayPlaysTheRecordedDriftUnderTheReplayCamerasUntilATouchSkipsIt()
	{
		// Race(9f) gives a 9-second clock, so the game reaches GameReplay within the final 7.5 s
		// wait.
		using (Game game = Race(9f))
		{
			// A drift of about 4 s is banked before the time is up.
			game.Do("wait 9.5", "touch began 720 430", "wait 3", "tilt 0 -1 0", "wait 1.25", "tilt 0 0 0", "wait 7.5");
			GameController race = GameController.GetInstance();
			Assert.Equal(GameState.GameReplay, State);
			Assert.False(Game.Find<UIButton>("HUD_HIGHLIGHTS_TOPBAR").IsHidden());
			// During replay the car is kinematic, so physics no longer moves it.
			Assert.True(race.GetPlayer().rigidbody.isKinematic);
			int replayCameras = 0;
			// Exactly one replay point's camera is enabled and Camera.main is null, so the view
			// comes from that point.
			foreach(GameObject point in race.ReplayPointList)
			{
				replayCameras += point.camera.enabled ? 1 : 0;
			}
			Assert.Equal(1, replayCameras);
			Assert.Null(Camera.main);
			// The recorder, not the physics, moves the car through its drift.
			Vector3 replayed = race.GetPlayer().transform.position;
			game.Do("wait 0.2");
			Assert.NotEqual(replayed, race.GetPlayer().transform.position);
			// A touch skips straight to the results before "Play Back Done" is written.
			game.Do("touch began 400 240", "wait 1");
			Assert.Equal(CONST.RACE_RESULT, Application.loadedLevelName);
			Assert.DoesNotContain("Play Back Done", game.Output);
			// The view is the main camera's again.
			Assert.NotNull(Camera.main);
		}
	}
	
	[Fact]
	public void ADriftCutShortByTheTimeIsNotReplayed()
	{
		using (Game game = Race(5f))
		{
			// Race(5f): the drift started by the tilt is still under way when the 5 s run out.
			game.Do("wait 6.3", "touch began 720 430", "wait 6.5", "tilt 0 -0.9 0", "wait 1");
			Assert.True(GameController.GetInstance().GetPlayer().driftScore > 0);
			game.Do("wait 4");
			Assert.Equal(GameState.GameReplay, State);
			// The unbanked drift is not recorded, so the replay reports a total of 0 and finishes
			// at once.
			Assert.Contains("Total: 0", game.Output);
			Assert.Contains("Play Back Done", game.Output);
		}
	}
	
	[Fact]
	public void RunOffPutsTheCarBackOnTheNearestSpawnPoint()
	{
		using (Game game = Race())
		{
			game.Do("wait 9.5");
			Transform car = Game.Find("player_car").transform;
			// Placing the car at (115, 0, 185) makes the next frames put it exactly on spawn_03,
			// facing a yaw of 180 to two decimals.
			car.position = new Vector3(115f, 0f, 185f);
			game.Do("wait 0.1");
			Transform spawn = Game.Find("spawn_03").transform;
			Assert.Equal(spawn.position, car.position);
			Assert.Equal(180f, car.eulerAngles.y, 2);
			Assert.Equal("", game.Errors);
		}
	}
}
