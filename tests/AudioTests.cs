/*
 * Checks that the menu music and interface sounds follow the stored volume levels, and that
 * starting a race silences the music. Each test boots a fresh Game and waits out the intro so the
 * main menu is up. It then drives the game with scripted taps and waits and reads the scene's
 * audio sources. It ends by requiring an empty error log.
 */
using UnityEngine;
using Xunit;

public class AudioTests
{
	[Fact]
	public void MenuMusicLoopsAtTheMusicVolumeAndInterfaceSoundsPlayAtTheEffectsVolume()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8");
			AudioSource music = Game.Find<AudioSource>("UIMusicController");
			Assert.Equal("intro_loop", music.clip.name);
			Assert.True(music.loop && music.isPlaying);
			// The first-run music level is 5 (see CareerTests), so the source plays at 5 / 10 =
			// 0.5.
			Assert.Equal(0.5f, music.volume, 3);
			// Volumes are stored on a 0 to 10 scale; the next screen plays the music at the new one.
			PlayerPrefs.SetFloat(CONST.KEY_MUSIC_VOLUME_LEVEL, 8f);
			PlayerPrefs.SetFloat(CONST.KEY_SFX_VOLUME_LEVEL, 3f);
			game.Do("tap UI_BUTTON_BONUS", "wait 1", "tap UI_PHOTO_THUMB1", "wait 0.1");
			// Level 8 becomes 0.8, so the new screen has read the stored value again rather than
			// keeping the old volume.
			Assert.Equal(0.8f, music.volume, 3);
			Assert.True(music.isPlaying);
			AudioSource sound = Game.Find<AudioSource>("Bonus");
			Assert.Equal("CHANGE_SELECTION_SOUND", sound.clip.name);
			// The effects level of 3 gives 0.3 on the bonus screen's selection sound.
			Assert.Equal(0.3f, sound.volume, 3);
			Assert.True(sound.isPlaying);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void StartingARaceStopsTheMenuMusicAndTheRaceKeepsItOff()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8");
			Application.LoadLevel(CONST.TRACK_SELECTION);
			// The wait of 0.034 s checks the music just after the tap, before the track has
			// loaded, and the later wait 1 checks that the race keeps it off.
			game.Do("wait 1", "tap BUTTON_RIGHTARROW", "wait 0.034");
			AudioSource music = Game.Find<AudioSource>("UIMusicController");
			Assert.False(music.isPlaying);
			// The tap records its request to stop the music in this flag.
			Assert.Equal(1, PlayerPrefs.GetInt("_stop_music"));
			game.Do("wait 1");
			Assert.Equal("track_1", Application.loadedLevelName);
			Assert.False(music.isPlaying);
			Assert.Equal("", game.Errors);
		}
	}
}
