/*
 * Checks the options screen: radio buttons, toggle and sliders show the stored settings, the tabs
 * switch panels and title, and each control writes its PlayerPrefs key. Values are read again on
 * the next visit. The erase-career button confirms first and then resets the career and the
 * controls. On and Title read the radio states and the title toggle's state name.
 */
using UnityEngine;
using Xunit;

public class OptionsTests
{
	static bool On(string radio)
	{
		return Game.Find<UIRadioBtn>(radio).Value;
	}

	static string Title()
	{
		// The title is the state name of the UI_TITLES child under SETTINGS_827.
		return GameUtil.FindChildByName(Game.Find("SETTINGS_827"), "UI_TITLES").GetComponent<UIStateToggleBtn>().StateName;
	}

	[Fact]
	public void OptionsShowTheStoredSettingsAndTheTabsSwitchPanelAndTitle()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_OPTIONS", "wait 1");
			Assert.True(On("DIF_NORMAL") && On("CAMERA_NORMAL") && On("LEADERBOARDS_ONLINE") && On("ACCELERATION_THROTTLE") && On("CROWDSOUNDS_ENABLED"));
			Assert.False(On("DIF_HARD") || On("CAMERA_LOW") || On("LEADERBOARDS_LOCAL") || On("ACCELERATION_PEDAL") || On("CROWDSOUNDS_DISABLED"));
			Assert.Equal("stabiliser_on", Game.Find<UIStateToggleBtn>("GS_TOGGLE_CAMSTABILISER").StateName);
			// The stored music level of 5 out of 10 shows as 0.5 on the slider.
			Assert.Equal(0.5f, Game.Find<UISlider>("AS_SLIDER_MUSIC").Value);
			Assert.Equal("title_GameSettings", Title());
			Assert.True(Game.Find("UI_PANEL_GAME_SETTINGS").active);
			Assert.False(Game.Find("UI_PANEL_AUDIO_SETTINGS").active);
			game.Do("tap AUDIO_SETTINGS", "wait 0.1");
			Assert.Equal("title_AudioSettings", Title());
			Assert.False(Game.Find("UI_PANEL_GAME_SETTINGS").active);
			Assert.True(Game.Find("AS_SLIDER_SOUNDFX").active);
			game.Do("tap GAME_SETTINGS", "wait 0.1");
			Assert.Equal("title_GameSettings", Title());
			Assert.True(Game.Find("DIF_EASY").active);
			Assert.False(Game.Find("UI_PANEL_AUDIO_SETTINGS").active);
			game.Do("tap BUTTON_LEFTARROW", "wait 1");
			Assert.Equal("mainMenu", Application.loadedLevelName);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void EachControlWritesItsSettingAndTheNextVisitShowsIt()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_OPTIONS", "wait 1");
			game.Do("tap DIF_EASY", "wait 0.1");
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL));
			game.Do("tap DIF_HARD", "wait 0.1");
			Assert.Equal(2, PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL));
			game.Do("tap CAMERA_HIGH", "wait 0.1");
			// Camera levels are 0 low, 1 normal and 2 high, and a tap also updates
			// CONST.CAMERA_HEIGHT at once.
			Assert.Equal(2, PlayerPrefs.GetInt(CONST.KEY_CAMERA_LEVEL));
			Assert.Equal(0.25f, CONST.CAMERA_HEIGHT);
			game.Do("tap CAMERA_LOW", "wait 0.1");
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_CAMERA_LEVEL));
			Assert.Equal(-5f, CONST.CAMERA_HEIGHT);
			game.Do("tap LEADERBOARDS_LOCAL", "wait 0.1");
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_LEADER_BOARD_TYPE));
			game.Do("tap ACCELERATION_PEDAL", "wait 0.1");
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_GAS_SOURCE));
			game.Do("tap GS_TOGGLE_CAMSTABILISER", "wait 0.1");
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_CAMERA_STABILIZER_STATE));
			game.Do("slide GS_SLIDER_STEERING 0.3", "wait 0.1");
			// Sliders store ten times their value: 0.3 becomes 3.
			Assert.Equal(3f, PlayerPrefs.GetFloat(CONST.KEY_STEERING_SENSITIVITY), 3);
			game.Do("tap AUDIO_SETTINGS", "wait 0.1", "tap CROWDSOUNDS_DISABLED", "wait 0.1");
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_CROWD_SOUND_STATE));
			game.Do("slide AS_SLIDER_MUSIC 0.7", "wait 0.1");
			Assert.Equal(7f, PlayerPrefs.GetFloat(CONST.KEY_MUSIC_VOLUME_LEVEL), 3);
			// The music level is applied to the music controller's audio at once, as 0.7.
			Assert.Equal(0.7f, UIMusicController.GetInstance().audio.volume, 3);
			game.Do("slide AS_SLIDER_SOUNDFX 0.05", "wait 0.1");
			// A slider at 0.05 is stored as 0, not as 0.5.
			Assert.Equal(0f, PlayerPrefs.GetFloat(CONST.KEY_SFX_VOLUME_LEVEL));

			// Three seconds back on the main menu lets it finish loading before options is tapped
			// again.
			game.Do("tap BUTTON_LEFTARROW", "wait 3", "tap UI_BUTTON_OPTIONS", "wait 1");
			Assert.Equal("options", Application.loadedLevelName);
			Assert.True(On("DIF_HARD") && On("CAMERA_LOW") && On("LEADERBOARDS_LOCAL") && On("ACCELERATION_PEDAL") && On("CROWDSOUNDS_DISABLED"));
			Assert.Equal("stabiliser_off", Game.Find<UIStateToggleBtn>("GS_TOGGLE_CAMSTABILISER").StateName);
			Assert.Equal(0.3f, Game.Find<UISlider>("GS_SLIDER_STEERING").Value, 3);
			game.Do("tap LEADERBOARDS_ONLINE", "wait 0.1", "tap CAMERA_NORMAL", "wait 0.1");
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_LEADER_BOARD_TYPE));
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_CAMERA_LEVEL));

			// With no network the scores can only be kept on the device.
			iPhoneSettings.internetReachability = iPhoneNetworkReachability.NotReachable;
			game.Do("tap BUTTON_LEFTARROW", "wait 3", "tap UI_BUTTON_OPTIONS", "wait 1");
			// The online choice was stored as 0, but reopening options with no network stores
			// local (1) again.
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_LEADER_BOARD_TYPE));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void EraseCareerAsksFirstAndOnYesResetsTheCareerAndTheControls()
	{
		using (Game game = new Game())
		{
			game.Do("wait 1");
			// Car 2 opens at hard, so the erase has something to undo.
			UnlockManager.GetInstance().UnlockItem(UnlockKey.Unlock_Car2, 2);
			// The 1 s and 7 s waits add up to the 8 s the other tests take to reach the menu.
			game.Do("wait 7", "tap UI_BUTTON_OPTIONS", "wait 1", "tap DIF_HARD", "wait 0.1", "tap GS_TOGGLE_CAMSTABILISER", "wait 0.1", "tap GS_BUTTON_ERASE_CAREER", "wait 0.1");
			Assert.Equal("EraseOpt", MenuPopUp.Text());
			game.Do("tap BUTTON_NO", "wait 0.1");
			// A No keeps both the hard difficulty and car 2's unlock.
			Assert.Equal(2, PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL));
			Assert.False(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Car2, 2));
			game.Do("tap GS_BUTTON_ERASE_CAREER", "wait 0.1", "tap BUTTON_YES", "wait 0.1");
			Assert.Equal("", MenuPopUp.Text());
			// A Yes brings back normal difficulty, the stabiliser, the tutorial offer and car 2's
			// lock, and the screen stays on the options.
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL));
			Assert.True(On("DIF_NORMAL"));
			Assert.False(On("DIF_HARD"));
			Assert.Equal("stabiliser_on", Game.Find<UIStateToggleBtn>("GS_TOGGLE_CAMSTABILISER").StateName);
			Assert.True(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Car2, 2));
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_SHOW_TUTORIAL));
			Assert.Equal("options", Application.loadedLevelName);
			Assert.Equal("", game.Errors);
		}
	}
}
