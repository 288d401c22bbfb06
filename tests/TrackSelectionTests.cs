/*
 * Drives the track selection screen with scripted taps and waits on a new Game. It then checks
 * which track and padlock buttons are shown, the cup point texts, the saved PlayerPrefs and the
 * scene that loads. Each test reaches the screen through MenuPopUp.ToGarage and then ToTracks.
 * Each test ends by asserting that game.Errors is empty. Shown and Cups read the live screen by
 * object name, so they only mean something after the steps that open the screen have run.
 */
using UnityEngine;
using Xunit;

public class TrackSelectionTests
{
	// From the garage, car 1 chosen.
	static readonly string[] ToTracks = { "tap UI_BUTTON_RIGHTARROW", "wait 1" };

	/// <summary>
	/// A button counts as shown when IsHidden is false; the Find result is used directly, so the
	/// name must exist on the current screen.
	/// </summary>
	static bool Shown(string name)
	{
		return !Game.Find<UIButton>(name).IsHidden();
	}

	/// <summary>
	/// Order is golden, silver, bronze, matching the expected arrays; the first track on the
	/// default difficulty reads 50000, 35000 and 25000.
	/// </summary>
	static string[] Cups()
	{
		return new[] { Game.Find<SpriteText>("TEXT_GOLDEN_CUP").Text, Game.Find<SpriteText>("TEXT_SILVER_CUP").Text, Game.Find<SpriteText>("TEXT_BRONZE_CUP").Text };
	}

	[Fact]
	public void CareerOpensOnTheFirstTrackWithItsCupsAndRaceStartSavesAndLoadsIt()
	{
		using (Game game = new Game())
		{
			game.Do(MenuPopUp.ToGarage).Do(ToTracks);
			Assert.Equal("track_selection", Application.loadedLevelName);
			Assert.True(Shown("CAREER_BEGINNER"));
			Assert.False(Shown("CAREER_AMATEUR"));
			Assert.False(Shown("UI_PADLOCK_CAREER"));
			Assert.Equal(new[] { "50000 pts", "35000 pts", "25000 pts" }, Cups());
			Assert.True(UIMusicController.GetInstance().audio.isPlaying);
			// Racing the first track saves index 0 and the track_1 scene, sets _stop_music to 1
			// and silences the menu music.
			game.Do("tap BUTTON_RIGHTARROW", "wait 0.04");
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_TRACK, -1));
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_TRACK_INDEX, -1));
			Assert.Equal("track_1", PlayerPrefs.GetString(CONST.KEY_LOADED_TRACK));
			Assert.Equal(CONST.TRACK1, PlayerPrefs.GetString(CONST.KEY_TRACK_NAME));
			Assert.Equal(1, PlayerPrefs.GetInt("_stop_music"));
			Assert.False(UIMusicController.GetInstance().audio.isPlaying);
			Assert.Equal(-2.5f, CONST.CAMERA_HEIGHT);
			Assert.Equal(180f, CONST.RACE_TIME);
			Assert.Equal("track_1", PlayerPrefs.GetString(CONST.KEY_CURRENT_SCENE));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void BrowsingSkipsHiddenTracksAndLockedOnesShowThePadlockTheirMessageOrTheShopOffer()
	{
		using (Game game = new Game())
		{
			game.Do(MenuPopUp.ToGarage).Do(ToTracks);
			// One step right from the first track reaches CAREER_AMATEUR, which is still locked,
			// so the career padlock shows but the practice one does not.
			game.Do("tap BUTTON_MAIN_RIGHTARROW", "wait 0.1");
			Assert.True(Shown("CAREER_AMATEUR"));
			Assert.False(Shown("CAREER_BEGINNER"));
			Assert.True(Shown("UI_PADLOCK_CAREER"));
			Assert.False(Shown("UI_PADLOCK_PRACTICE"));
			Assert.Equal(new[] { "100000 pts", "75000 pts", "50000 pts" }, Cups());
			// Racing a locked track opens its message with no Yes button, and closing it leaves
			// the player on track_selection.
			game.Do("tap BUTTON_RIGHTARROW", "wait 0.1");
			Assert.Equal("LockedTrack02", MenuPopUp.Text());
			Assert.True(Game.Find<UIButton>("BUTTON_YES").IsHidden());
			game.Do("tap BUTTON_CLOSE", "wait 0.1");
			Assert.Equal("", MenuPopUp.Text());
			Assert.Equal("track_selection", Application.loadedLevelName);

			// Tracks 3 to 5 are hidden in the lite game, both ways.
			game.Do("tap BUTTON_MAIN_RIGHTARROW", "wait 0.1");
			Assert.True(Shown("CAREER_ENDURANCE"));
			game.Do("tap BUTTON_MAIN_LEFTARROW", "wait 0.1");
			Assert.True(Shown("CAREER_AMATEUR"));
			Assert.False(Shown("CAREER_ENDURANCE"));
			game.Do("tap BUTTON_MAIN_LEFTARROW", "wait 0.1", "tap BUTTON_MAIN_LEFTARROW", "wait 0.1");
			Assert.True(Shown("CAREER_JAPAN"));
			// The track left of CAREER_JAPAN offers TrackBundle2Info; No dismisses the offer and
			// keeps the padlock.
			game.Do("tap BUTTON_MAIN_LEFTARROW", "wait 0.1", "tap BUTTON_RIGHTARROW", "wait 0.1");
			Assert.Equal("TrackBundle2Info", MenuPopUp.Text());
			game.Do("tap BUTTON_NO", "wait 0.1");
			Assert.True(Shown("UI_PADLOCK_CAREER"));
			game.Do("tap BUTTON_MAIN_LEFTARROW", "wait 0.1", "tap BUTTON_RIGHTARROW", "wait 0.1");
			Assert.True(Shown("CAREER_ENDURANCE"));
			Assert.Equal("TrackBundle1Info", MenuPopUp.Text());
			// Yes on the TrackBundle1Info offer stores bundle id 0 and sends the current scene to
			// the shop.
			game.Do("tap BUTTON_YES", "wait 0.04");
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_BUNDEL_ID, -1));
			Assert.Equal(CONST.DMC_SHOP, PlayerPrefs.GetString(CONST.KEY_CURRENT_SCENE));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void ANewlyOpenedTrackComesFirstBackForgetsALockedTrackAndBestScoresAskForTheBoard()
	{
		using (Game game = new Game())
		{
			game.Do("wait 1");
			// As a won race does: track 2 opens and is featured on the next visit.
			UnlockManager.GetInstance().UnlockItem(UnlockKey.Unlock_Track2, 1);
			PlayerPrefs.SetInt(CONST.KEY_UNLOCKED_TRACK, 1);
			game.Do(MenuPopUp.ToGarage).Do(ToTracks);
			Assert.True(Shown("CAREER_AMATEUR"));
			Assert.False(Shown("UI_PADLOCK_CAREER"));
			// The featured flag is reset to 0 once the opened track has been shown, so it comes
			// first only on that visit.
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_UNLOCKED_TRACK));
			// Backing out to car selection from the locked track right of the featured one saves
			// 0, not that track.
			game.Do("tap BUTTON_MAIN_RIGHTARROW", "wait 0.1", "tap BUTTON_LEFTARROW", "wait 1");
			Assert.Equal("car_selection", Application.loadedLevelName);
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_TRACK, -1));
			game.Do("wait 1").Do(ToTracks);
			Assert.True(Shown("CAREER_BEGINNER"));
			// From the first track one step right is index 1, and the scores button saves it as
			// both track index and last selection.
			game.Do("tap BUTTON_MAIN_RIGHTARROW", "wait 0.1", "tap BUTTON_HIGHSCORES", "wait 0.04");
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_TRACK_INDEX));
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_TRACK));
			Assert.Equal(CONST.LEADER_BOARD, PlayerPrefs.GetString(CONST.KEY_CURRENT_SCENE));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void CupPointsFollowTheDifficultyChosenInOptions()
	{
		using (Game game = new Game())
		{
			// Easy lowers the first track's cups from 50000, 35000 and 25000 to 25000, 17500 and
			// 10000.
			game.Do("wait 8", "tap UI_BUTTON_OPTIONS", "wait 1", "tap DIF_EASY", "wait 0.1", "tap BUTTON_LEFTARROW", "wait 1");
			game.Do(MenuPopUp.ToGarage).Do(ToTracks);
			Assert.Equal(new[] { "25000 pts", "17500 pts", "10000 pts" }, Cups());
			game.Do("tap BUTTON_MAIN_RIGHTARROW", "wait 0.1");
			// The second track drops from 100000, 75000 and 50000 to 75000, 62500 and 50000.
			Assert.Equal(new[] { "75000 pts", "62500 pts", "50000 pts" }, Cups());
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void PracticeInTheFullGameShowsEveryTrackWithItsOwnPadlockAndNoCups()
	{
		// Boot is held back so the version and app type keys are in PlayerPrefs before Host.Boot
		// runs; type 1 is the full game here.
		using (Game game = new Game(boot: false))
		{
			PlayerPrefs.SetString(CONST.KEY_APP_VERSION, CONST.APP_VERSION);
			PlayerPrefs.SetInt(CONST.KEY_APP_TYPE, 1);
			game.Host.Boot();
			// Declining the popup after the practice button leaves KEY_DRIFT_TYPE at
			// CONST.DRIFT_TYPE2.
			game.Do("wait 8", "tap UI_BUTTON_PRACTICE", "wait 2", "tap BUTTON_NO", "wait 0.1").Do(ToTracks);
			Assert.Equal(CONST.DRIFT_TYPE2, PlayerPrefs.GetString(CONST.KEY_DRIFT_TYPE));
			Assert.True(Shown("PRACTICE_BEGINNER"));
			Assert.False(Game.Find("UI_CUPS_PANEL").active);
			game.Do("tap BUTTON_MAIN_RIGHTARROW", "wait 0.1");
			Assert.True(Shown("UI_PADLOCK_PRACTICE"));
			Assert.False(Shown("UI_PADLOCK_CAREER"));
			// Two right steps from the first practice track reach PRACTICE_PRO.
			game.Do("tap BUTTON_MAIN_RIGHTARROW", "wait 0.1");
			Assert.True(Shown("PRACTICE_PRO"));
			Assert.Equal("", game.Errors);
		}
	}
}
