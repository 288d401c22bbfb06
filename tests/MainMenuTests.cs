/*
 * Checks the main menu's buttons and screens. Options leaves through a loader scene, and the
 * backgrounds cross-fade. Career and practice set the drift mode. Links ask before opening, and
 * the exit button goes through the native alert. Most tests drive a Game in this process; the exit
 * test runs the example program in a child process and reads its output.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void OptionsButtonLeavesThroughTheDummyLoaderForTheOptionsScreen()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_OPTIONS", "wait 1");
			Assert.Equal("options", Application.loadedLevelName);
			// Removing carriage returns lets the two log lines match whatever line ending the
			// output uses.
			Assert.Contains("Loading level dummy_loader\nLoading level options", game.Output.Replace("\r", ""));
			// The menu records itself as the previous scene, so back from the options returns to
			// it.
			Assert.Equal("mainMenu", PlayerPrefs.GetString(CONST.KEY_PREV_SCENE));
			Assert.NotNull(Game.Find("DIF_NORMAL"));
			Assert.Equal("", game.Errors);
		}
	}

	/// <summary>
	/// A background's opacity, read from its button colour.
	/// </summary>
	static float Alpha(string name)
	{
		return Game.Find<UIButton>(name).color.a;
	}

	[Fact]
	public void BackgroundsCrossFadeAndTheFadedOutCanvasTakesTheNextImage()
	{
		using (Game game = new Game())
		{
			// The first fade runs from about 7.1 s to 8.1 s: image 1 out, image 2 in.
			game.Do("wait 8");
			Assert.InRange(Alpha("UI_BACKGROUND1"), 0.01f, 0.3f);
			// During the cross-fade the two images' alphas add up to 1.
			Assert.Equal(1f, Alpha("UI_BACKGROUND1") + Alpha("UI_BACKGROUND2"), 3);
			// The second (about 9.1 s to 10.1 s) brings image 3 in on the first canvas over image 2.
			game.Do("wait 2.5");
			Assert.InRange(Alpha("UI_BACKGROUND3"), 0.95f, 1f);
			Assert.InRange(Alpha("UI_BACKGROUND2"), 0f, 0.05f);
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void CareerSetsTheCareerModeAndLeavesForCarSelection()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_CAREER", "wait 1");
			Assert.Equal(CONST.CAR_SELECTION, Application.loadedLevelName);
			Assert.Equal(CONST.CAR_SELECTION, PlayerPrefs.GetString(CONST.KEY_CURRENT_SCENE));
			Assert.Equal(CONST.DRIFT_TYPE1, PlayerPrefs.GetString(CONST.KEY_DRIFT_TYPE));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void LiteMenuOffersUpgradeAndARestoredFullVersionSwapsInPractice()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8");
			// The lite menu shows the upgrade button in place of practice.
			Assert.True(Game.Find<UIButton>("UI_BUTTON_PRACTICE").IsHidden());
			Assert.False(Game.Find<UIButton>("UI_BUTTON_UPGRADE").IsHidden());
			// The store restores the full version, then reports the restore done.
			UnlockManager.GetInstance().purchaseSucceededEvent(CONST.BUNDEL3, "");
			IABAndroid.restoreTransactions();
			Assert.False(Game.Find<UIButton>("UI_BUTTON_PRACTICE").IsHidden());
			Assert.True(Game.Find<UIButton>("UI_BUTTON_UPGRADE").IsHidden());
			// Practice sets the same garage scene as career but the second drift type; the short
			// wait checks these values just after the tap.
			game.Do("tap UI_BUTTON_PRACTICE", "wait 0.067");
			Assert.Equal(CONST.CAR_SELECTION, PlayerPrefs.GetString(CONST.KEY_CURRENT_SCENE));
			Assert.Equal(CONST.DRIFT_TYPE2, PlayerPrefs.GetString(CONST.KEY_DRIFT_TYPE));
			Assert.Equal("", game.Errors);
		}
	}

	[Fact]
	public void OtherGamesAskFirstAndTheSequelOpensInTheTargetMarket()
	{
		using (Game game = new Game())
		{
			game.Do("wait 8", "tap UI_BUTTON_VIEW_GAMES", "wait 0.1", "tap BUTTON_NO", "wait 0.1");
			Assert.DoesNotContain("Opening URL", game.Output);
			game.Do("tap UI_BUTTON_VIEW_GAMES", "wait 0.1", "tap BUTTON_YES", "wait 0.1");
			Assert.Contains("Opening URL http://games.example/dmc2_sponsors/panel_android/", game.Output);
			game.Do("tap UI_DOWNLOAD_DMC2", "wait 0.1");
			Assert.Contains("Opening URL " + CONST.DMC2_GOOGLE_URL, game.Output);
			// The market setting is read on each tap, so changing it chooses the other store's
			// address.
			CONST.TARGET_MARKET = CONST.AndroidMarket.Amazon;
			game.Do("tap UI_DOWNLOAD_DMC2", "wait 0.1");
			Assert.Contains("Opening URL " + CONST.DMC2_AMAZON_URL, game.Output);
			Assert.Equal("mainMenu", Application.loadedLevelName);
			Assert.Equal("", game.Errors);
		}
	}

	// The example program in a child process, since a Yes ends the process.
	static string RunExample(string answer, out int exitCode)
	{
		// dotnet sets DOTNET_HOST_PATH for the processes it starts, and without it the plain
		// dotnet command on the path is used; example.dll is run from the test's output folder.
		ProcessStartInfo info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", "example.dll");
		info.WorkingDirectory = AppContext.BaseDirectory;
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		using (Process process = Process.Start(info))
		{
			// The script goes in as standard input. After the alert is answered, "show
			// UI_BUTTON_CAREER" proves the program is still running, and closing the input ends
			// the script.
			process.StandardInput.Write("wait 8\ntap UI_BUTTON_EXIT\nwait 1\nalert " + answer + "\nwait 1\nshow UI_BUTTON_CAREER\nquit\n");
			process.StandardInput.Close();
			// The output is read before waiting for the exit, so a full pipe cannot block the
			// child.
			string output = process.StandardOutput.ReadToEnd();
			Assert.True(process.WaitForExit(60000));
			exitCode = process.ExitCode;
			return output;
		}
	}

	[Fact]
	public void ExitAsksThroughTheNativeAlertAndYesEndsTheProgram()
	{
		int exitCode;
		string output = RunExample("No", out exitCode);
		Assert.Contains("EtceteraAndroid: alert \"EXIT GAME\": \"Are you sure?\" [Yes] [No]", output);
		// After a No the menu is still up, and the program ends normally with code 0.
		Assert.Contains("UI_BUTTON_CAREER: active=True", output);
		Assert.Equal(0, exitCode);
		output = RunExample("Yes", out exitCode);
		Assert.Contains("alertButtonClickedEvent: Yes", output);
		// A Yes ends the program before the show step, with a non-zero exit code.
		Assert.DoesNotContain("UI_BUTTON_CAREER: active", output);
		Assert.NotEqual(0, exitCode);
	}
}
