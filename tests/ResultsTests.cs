/*
 * Checks the race results screen. Each test writes what a finished race saves to PlayerPrefs,
 * loads the screen through the loader, then reads its texts, the chain of popups and the stored
 * totals. When time is left the score rolls, and the buttons stay locked until the roll ends.
 * Popups then follow one another: the cup, unlocks, a retry offer and score submission, each close
 * or answer opening the next. Leaderboard names are entered with the harness's type command, and
 * practice races use a layout that shows combo, time and speed.
 */
using UnityEngine;
using Xunit;

public class ResultsTests
{
	/// <summary>
	/// The main menu, then the results a race saved, loaded through the loader as the race does.
	/// Difficulty easy, so the cups of the track are those InitProperty sets for level 0.
	/// </summary>
	static Game Results(string track, string driftType, float score, float timeLeft, int finishType, float careerTotal = 0f)
	{
		Game game = new Game();
		game.Do("wait 8");
		PlayerPrefs.SetInt(CONST.KEY_DIFFICULTY_LEVEL, 0);
		// The career total for difficulty 0 is stored under KEY_CAREER_TOATL with "0" appended.
		PlayerPrefs.SetFloat(CONST.KEY_CAREER_TOATL + "0", careerTotal);
		CONST.InitProperty(0, CONST.GetTrackIndex(track));
		PlayerPrefs.SetString(CONST.KEY_TRACK_NAME, track);
		// The loaded track is the scene name, so index 0 gives track_1.
		PlayerPrefs.SetString(CONST.KEY_LOADED_TRACK, "track_" + (CONST.GetTrackIndex(track) + 1));
		PlayerPrefs.SetString(CONST.KEY_DRIFT_TYPE, driftType);
		PlayerPrefs.SetFloat(CONST.KEY_RACE_SCORE, score);
		// The fixed best combo of 4321, top speed of 88 and a race from 10 to 135.5 are what the
		// practice test reads back.
		PlayerPrefs.SetFloat(CONST.KEY_RACE_BEST_COMBO, 4321f);
		PlayerPrefs.SetInt(CONST.KEY_RACE_TOP_SPEED, 88);
		PlayerPrefs.SetFloat(CONST.KEY_RACE_START_TIME, 10f);
		PlayerPrefs.SetFloat(CONST.KEY_RACE_END_TIME, 135.5f);
		PlayerPrefs.SetFloat(CONST.KEY_RACE_TIME_LEFT, timeLeft);
		PlayerPrefs.SetInt(CONST.KEY_RACE_FINISH_TYPE, finishType);
		// KEY_CURRENT_SCENE tells the loader to open the results.
		PlayerPrefs.SetString(CONST.KEY_CURRENT_SCENE, CONST.RACE_RESULT);
		Application.LoadLevel(CONST.DUMMY_SCENE);
		game.Do("wait 1");
		Assert.Equal("race_results", Application.loadedLevelName);
		return game;
	}
	
	static string Text(string name)
	{
		return Game.Find<SpriteText>(name).Text;
	}
	
	static string PopUp()
	{
		// PopUp returns "none" when no popup is visible, so popup states compare as plain strings.
		return PopUpManager.GetInstance().IsPopupVisible() ? Game.Find<UIStateToggleBtn>("UI_TEXTS").StateName : "none";
	}
	
	[Fact]
	public void GoldOnTrackOneRollsTheTimeBonusThenUnlocksCarTwoAndTrackTwoThroughThePopups()
	{
		using (Game game = Results(CONST.TRACK1, CONST.DRIFT_TYPE1, 24000f, 12.7f, 1, 1000f))
		{
			// Track 1 on easy: gold at 25000, reached only with the bonus of 100 a whole second.
			Assert.Equal("25000 pts", Text("golden_cup_text"));
			// The total stays blank while it rolls.
			Assert.Equal("", Text("race_total_text"));
			Assert.NotNull(Game.Find("RollingSoundPref"));
			// While it rolls the buttons are locked.
			game.Do("tap BUTTON_RIGHTARROW", "wait 0.1");
			Assert.Equal("race_results", Application.loadedLevelName);
			// The times compare as strings, so the range covers the two-digit seconds 0:01 to 0:11
			// while 12.7 s count down.
			Assert.InRange(Text("time_left_text"), "0:01", "0:11");
			game.Do("wait 1.5");
			Assert.Equal("0:00", Text("time_left_text"));
			// 24000 plus 12 whole seconds at 100 each gives 25200, past the 25000 gold line.
			Assert.Equal("25200", Text("race_total_text"));
			// The career line adds the raw score; the stored career total adds the race total.
			Assert.Equal("25000", Text("current_total_text"));
			Assert.Equal(26200f, PlayerPrefs.GetFloat(CONST.KEY_CAREER_TOATL + "0"));
			Assert.Equal(25200f, PlayerPrefs.GetFloat(CONST.KEY_RACE_SCORE));
			Assert.Null(GameObject.Find("RollingSoundPref"));
			Assert.Equal("none", PopUp());
			// The popups start about two seconds after the roll ends.
			game.Do("wait 2");
			Assert.Equal("FirstPlace", PopUp());
			// FirstPlace shows before Car2 unlocks; closing it unlocks the car and shows
			// UnlockedCar.
			Assert.True(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Car2, 0));
			game.Do("tap BUTTON_CLOSE", "wait 0.1");
			Assert.Equal("UnlockedCar", PopUp());
			Assert.False(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Car2, 0));
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.TRACK1 + "0_1"));
			Assert.True(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Track2, 0));
			game.Do("tap BUTTON_CLOSE", "wait 0.1");
			Assert.Equal("UnlockedTrack", PopUp());
			Assert.False(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Track2, 0));
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_UNLOCKED_TRACK));
			game.Do("tap BUTTON_CLOSE", "wait 0.1");
			Assert.Equal("SubmitScore", PopUp());
			// No: no congrats flag, so the screen stays; its buttons now lead on.
			game.Do("tap BUTTON_NO", "wait 0.1");
			Assert.Equal("none", PopUp());
			// After 0.067 s, the next scene is already stored for the loader.
			game.Do("tap BUTTON_RIGHTARROW", "wait 0.067");
			Assert.Equal(CONST.TRACK_SELECTION, PlayerPrefs.GetString(CONST.KEY_CURRENT_SCENE));
			Assert.Equal("", game.Errors);
		}
	}
	
	[Fact]
	public void TimeUpShowsTheTotalsAtOnceAndOffersARetryOfTheLoadedTrack()
	{
		using (Game game = Results(CONST.TRACK1, CONST.DRIFT_TYPE1, 5000f, 0f, 0))
		{
			// Time up (finish type 0) has no roll, so the total shows 5000 at once.
			Assert.Equal("5000", Text("race_total_text"));
			Assert.Null(GameObject.Find("RollingSoundPref"));
			game.Do("wait 2");
			Assert.Equal("RaceNotFinished", PopUp());
			game.Do("tap BUTTON_YES", "wait 0.1");
			// Yes on the retry stores _stop_music as 1, and a second later track_1 is loaded
			// again.
			Assert.Equal(1, PlayerPrefs.GetInt("_stop_music"));
			game.Do("wait 1");
			Assert.Equal("track_1", Application.loadedLevelName);
			Assert.Equal("", game.Errors);
		}
	}
	
	[Fact]
	public void DecliningARetryAfterAPositionFailOffersTheBoardAndTheNameTypedIsCleanedAndSubmitted()
	{
		using (Game game = Results(CONST.TRACK1, CONST.DRIFT_TYPE1, 5000f, 3f, 1))
		{
			// Leaderboard type 1 is set before the popups open.
			PlayerPrefs.SetInt(CONST.KEY_LEADER_BOARD_TYPE, 1);
			game.Do("wait 3");
			// 5000 + 3 × 100 = 5300 reaches no cup, so the finished race fails on position.
			Assert.Equal("PositionFail", PopUp());
			game.Do("tap BUTTON_NO", "wait 0.1");
			Assert.Equal("SubmitScore", PopUp());
			// Until a name exists the submit button takes no tap; Do returns the Game, whose
			// Output shows the refusal.
			Assert.Contains("BUTTON_SUBMIT did not take the tap", game.Do("tap BUTTON_SUBMIT").Output);
			game.Do("tap BUTTON_YES", "wait 0.1");
			Assert.Contains("Keyboard open: Enter Name", game.Output);
			game.Do("type Ace Driver!", "wait 0.1");
			// The typed name loses its space and "!", leaving AceDriver, which is saved under
			// KEY_PLAYER_NAME.
			Assert.Equal("AceDriver", Text("LEADERBOARD_NAME"));
			Assert.Equal("5300", Text("LEADERBOARD_SCORE"));
			Assert.Equal("AceDriver", PlayerPrefs.GetString(CONST.KEY_PLAYER_NAME));
			// Edit opens the keyboard on the saved name; nothing but punctuation is no name.
			game.Do("tap BUTTON_EDIT", "wait 0.1");
			Assert.True(Game.Find<UIButton>("BUTTON_SUBMIT").IsHidden());
			Assert.Contains("Keyboard open: AceDriver", game.Output);
			// A name of only punctuation is saved as Not_Valid_Name.
			game.Do("type !?", "wait 0.1", "tap BUTTON_EDIT", "wait 0.1");
			Assert.Equal("Not_Valid_Name", PlayerPrefs.GetString(CONST.KEY_PLAYER_NAME));
			game.Do("type Ace Driver!", "wait 0.1", "tap BUTTON_SUBMIT", "wait 1");
			Assert.Equal("leader_board", Application.loadedLevelName);
			Assert.Equal("AceDriver", Text("TEXT_NAME"));
			Assert.Equal("5300", Text("TEXT_SCORE"));
			// Back from the board: the same totals, not added again, and no popups.
			game.Do("tap BUTTON_LEFTARROW", "wait 1");
			Assert.Equal("race_results", Application.loadedLevelName);
			Assert.Equal("5300", Text("race_total_text"));
			Assert.Equal("5300", Text("current_total_text"));
			Assert.Equal(5300f, PlayerPrefs.GetFloat(CONST.KEY_CAREER_TOATL + "0"));
			// Five seconds with no popup show that the chain does not run again.
			game.Do("wait 5");
			Assert.Equal("none", PopUp());
			Assert.Equal("", game.Errors);
		}
	}
	
	[Fact]
	public void PracticeShowsComboTimeAndSpeedAndOffersTheBestCombo()
	{
		using (Game game = Results(CONST.TRACK2, CONST.DRIFT_TYPE2, 5000f, 0f, 0))
		{
			Assert.Equal("panel_PRACTICE", Game.Find<UIStateToggleBtn>("UI_SCORE_PANEL").StateName);
			Assert.Equal("uiTitle_PRACTICE", Game.Find<UIStateToggleBtn>("UI_TITLE_RESULTS").StateName);
			Assert.Equal(CONST.TRACK2, Game.Find<UIStateToggleBtn>("PANEL_TITLE").StateName);
			// The drift result text is inactive in practice.
			Assert.False(Game.Find("TEXT_DRIFT_RESULT").active);
			Assert.Equal("4321 PTS", Text("combo_text"));
			// 135.5 − 10 = 125.5 s shows as 2:05.
			Assert.Equal("2:05", Text("time_text"));
			Assert.Equal("88 MPH", Text("top_speed_text"));
			game.Do("wait 2.9");
			Assert.Equal("none", PopUp());
			game.Do("wait 0.3");
			// SubmitBestCombo opens between 2.9 and 3.2 s after load, and its score is the best
			// combo of 4321, not the race score.
			Assert.Equal("SubmitBestCombo", PopUp());
			game.Do("tap BUTTON_YES", "wait 0.1", "type Ace", "wait 0.1");
			Assert.Equal("4321", Text("LEADERBOARD_SCORE"));
			Assert.Equal("", game.Errors);
		}
	}
}
