/*
 * Checks the stored career across runs: what a first run unlocks and hides, what later runs keep,
 * and the per-track, per-car and per-camera values that CONST fills in. Unlock state is queried by
 * key and by difficulty 0 to 2. Tests created with boot: false write PlayerPrefs before calling
 * Host.Boot, so start-up sees a run that is not the first. The last test calls the CONST
 * initialisers directly.
 */
using UnityEngine;
using Xunit;

public class CareerTests
{
	[Fact]
	public void FirstRunOpensCarOneAndTrackOneAtEveryDifficultyAndHidesTheLiteItems()
	{
		using (Game game = new Game())
		{
			game.Do("wait 1");
			UnlockManager unlock = UnlockManager.GetInstance();
			for (int diff = 0; diff < 3; diff++)
			{
				for (int n = 1; n <= 11; n++)
				{
					// Only item 1 starts open: cars 2 to 11 are locked at every difficulty.
					Assert.Equal(n > 1, unlock.IsLocked(unlock.NameToKey("Unlock_Car" + n), diff));
				}
				for (int n = 1; n <= 8; n++)
				{
					Assert.Equal(n > 1, unlock.IsLocked(unlock.NameToKey("Unlock_Track" + n), diff));
				}
			}
			for (int n = 1; n <= 11; n++)
			{
				// The lite game hides cars 4 to 7 and tracks 3 to 5; the full version shows them
				// all.
				Assert.Equal(n >= 4 && n <= 7, unlock.IsHidden(unlock.NameToKey("Unlock_Car" + n)));
			}
			for (int n = 1; n <= 8; n++)
			{
				Assert.Equal(n >= 3 && n <= 5, unlock.IsHidden(unlock.NameToKey("Unlock_Track" + n)));
			}
			// A first run marks the install and sets normal difficulty, the tutorial offer, a
			// music level of 5 of 10 and the default track.
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_APP_INSTALL));
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL));
			Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_SHOW_TUTORIAL));
			Assert.Equal(5f, PlayerPrefs.GetFloat(CONST.KEY_MUSIC_VOLUME_LEVEL));
			Assert.Equal(CONST.DEFAULT_TRACK, PlayerPrefs.GetString(CONST.KEY_TRACK_NAME));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void LaterRunKeepsTheCareerAndTheFullVersionShowsEveryItem()
	{
		using (Game game = new Game(boot: false))
		{
			// Storing the current version keeps start-up from wiping the data set below (see
			// IntroTests).
			PlayerPrefs.SetString(CONST.KEY_APP_VERSION, CONST.APP_VERSION);
			PlayerPrefs.SetInt(CONST.KEY_APP_INSTALL, 1);
			// An unlock is stored under the item's name followed by the difficulty digit, here car
			// 3 at hard.
			PlayerPrefs.SetInt("Unlock_Car3" + "2", 1);
			PlayerPrefs.SetInt(CONST.KEY_DIFFICULTY_LEVEL, 2);
			game.Host.Boot();
			game.Do("wait 1");
			Assert.False(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Car3, 2));
			Assert.Equal(2, PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL));
			Assert.Equal("", game.Errors);
		}
		using (Game game = new Game(boot: false))
		{
			PlayerPrefs.SetString(CONST.KEY_APP_VERSION, CONST.APP_VERSION);
			// App type 1 makes this the full version.
			PlayerPrefs.SetInt(CONST.KEY_APP_TYPE, 1);
			game.Host.Boot();
			game.Do("wait 1");
			UnlockManager unlock = UnlockManager.GetInstance();
			for (int n = 1; n <= 11; n++)
			{
				Assert.False(unlock.IsHidden(unlock.NameToKey("Unlock_Car" + n)));
			}
			for (int n = 1; n <= 8; n++)
			{
				Assert.False(unlock.IsHidden(unlock.NameToKey("Unlock_Track" + n)));
			}
			// Full version shows every item but unlocks nothing: car 2 stays locked at normal.
			Assert.True(unlock.IsLocked(UnlockKey.Unlock_Car2, 1));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void TrackNamesIndexTheTrackRulesAndEachCarAndCameraLevelHasItsOwn()
	{
		using (Game game = new Game(boot: false))
		{
			string[] tracks = { CONST.TRACK1, CONST.TRACK2, CONST.TRACK3, CONST.TRACK4, CONST.TRACK5, CONST.TRACK6, CONST.TRACK7, CONST.TRACK8 };
			float[] normalGold = { 50000f, 100000f, 150000f, 300000f, 350000f, 300000f, 150000f, 175000f };
			int[] laps = { 3, 4, 5, 5, 5, 10, 5, 5 };
			for (int i = 0; i < tracks.Length; i++)
			{
				// A track's index is its place in the list, so the first track is index 0.
				Assert.Equal(i, CONST.GetTrackIndex(tracks[i]));
				// InitProperty takes the difficulty and then the track index; at normal the
				// gold-cup score and lap count change per track.
				CONST.InitProperty(1, CONST.GetTrackIndex(tracks[i]));
				Assert.Equal(normalGold[i], CONST.GOLDEN_CUP_PTS);
				Assert.Equal(laps[i], CONST.LAP_COUNT);
			}
			// An unknown track name gives index 0, the first track, and is not an error.
			Assert.Equal(0, CONST.GetTrackIndex("no_circuit"));
			CONST.InitProperty(0, 0);
			Assert.Equal(new[] { 25000f, 17500f, 10000f, 210f }, new[] { CONST.GOLDEN_CUP_PTS, CONST.SILVER_CUP_PTS, CONST.BRONZE_CUP_PTS, CONST.RACE_TIME });
			// Hard on track index 5 is the last valid call, so RACE_TIME is 480 before the two
			// calls below.
			CONST.InitProperty(2, 5);
			Assert.Equal(new[] { 350000f, 325000f, 300000f, 480f, 35f }, new[] { CONST.GOLDEN_CUP_PTS, CONST.SILVER_CUP_PTS, CONST.BRONZE_CUP_PTS, CONST.RACE_TIME, CONST.SPEED_MIN });
			// Out of range changes nothing.
			CONST.InitProperty(3, 0);
			CONST.InitProperty(0, 8);
			Assert.Equal(480f, CONST.RACE_TIME);

			// InitCarProperty takes the car's index: car 0 gives 160 torque and the first engine
			// sound, and car 5 gives 215.
			CONST.InitCarProperty(0);
			Assert.Equal(160, CONST.MAX_TORQUE);
			Assert.Equal("carengine_01", CONST.ENGINE_SOUND);
			CONST.InitCarProperty(5);
			Assert.Equal(215, CONST.MAX_TORQUE);
			Assert.Equal(1.25f, CONST.AUTO_UPDATE_INTERVAL);
			CONST.InitCarProperty(10);
			Assert.Equal("carengine_04", CONST.ENGINE_SOUND);

			// Camera level 0 (low) and level 2 (high) give different camera heights and offsets.
			CONST.InitCameraProperty(0);
			Assert.Equal(new[] { -5f, -18f }, new[] { CONST.CAMERA_HEIGHT, CONST.CAMERA_X_FACTOR });
			CONST.InitCameraProperty(2);
			Assert.Equal(new[] { 0.25f, -16f }, new[] { CONST.CAMERA_HEIGHT, CONST.CAMERA_X_FACTOR });
			PlayerPrefs.SetInt(CONST.KEY_REPLAY_CAM_FOV, 40);
			// Level 7 leaves the height at level 2's 0.25; the stored replay field of view and
			// CONST.REPLAY_CAM_FOV then agree.
			CONST.InitCameraProperty(7);
			Assert.Equal(0.25f, CONST.CAMERA_HEIGHT);
			Assert.Equal(CONST.REPLAY_CAM_FOV, PlayerPrefs.GetInt(CONST.KEY_REPLAY_CAM_FOV));
			Assert.Equal("", game.Errors);
		}
	}
}
