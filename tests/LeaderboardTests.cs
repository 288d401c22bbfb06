using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Scoreboard;
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
	/// <summary>
	/// The main menu, then the leaderboard as race results leaves for it: a career race on the
	/// given board at easy, its total saved under the race score and the player's name saved.
	/// </summary>
	static Game Board(int boardType, int trackIndex, float score, int submit, params string[] localRows)
	{
		Game game = new Game();
		game.Do("wait 8");
		PlayerPrefs.SetInt(CONST.KEY_LEADER_BOARD_TYPE, boardType);
		PlayerPrefs.SetInt(CONST.KEY_DIFFICULTY_LEVEL, 0);
		PlayerPrefs.SetString(CONST.KEY_DRIFT_TYPE, CONST.DRIFT_TYPE1);
		PlayerPrefs.SetInt(CONST.KEY_TRACK_INDEX, trackIndex);
		PlayerPrefs.SetFloat(CONST.KEY_RACE_SCORE, score);
		PlayerPrefs.SetFloat(CONST.KEY_CAREER_TOATL + "0", 26200f);
		PlayerPrefs.SetString(CONST.KEY_PLAYER_NAME, "AceDriver");
		PlayerPrefs.SetInt(CONST.KEY_SUBMIT_SCORE, submit);
		for (int i = 0; i < localRows.Length; i += 2)
		{
			PlayerPrefs.SetString("Loc_Name" + (i / 2) + trackIndex + "0", localRows[i]);
			PlayerPrefs.SetInt("Loc_Score" + (i / 2) + trackIndex + "0", int.Parse(localRows[i + 1]));
		}
		PlayerPrefs.SetString(CONST.KEY_PREV_SCENE, CONST.RACE_RESULT);
		PlayerPrefs.SetString(CONST.KEY_CURRENT_SCENE, CONST.LEADER_BOARD);
		Application.LoadLevel(CONST.DUMMY_SCENE);
		game.Do("wait 1");
		Assert.Equal("leader_board", Application.loadedLevelName);
		return game;
	}
	
	/// <summary>Row n as "rank name score".</summary>
	static string Row(int n)
	{
		GameObject row = Game.Find("ROW" + n);
		string text = "";
		foreach (string part in new[] { "TEXT_ROW_INDEX", "TEXT_NAME", "TEXT_SCORE" })
		{
			text += (text.Length > 0 ? " " : "") + GameUtil.FindChildByName(row, part).GetComponent<SpriteText>().Text;
		}
		return text;
	}
	
	static string State(string name)
	{
		return Game.Find<UIStateToggleBtn>(name).StateName;
	}
	
	static string PopUp()
	{
		return PopUpManager.GetInstance().IsPopupVisible() ? State("UI_TEXTS") : "none";
	}
	
	[Fact]
	public void LocalBoardInsertsTheSubmittedScoreInOrderAndPagesThroughItsFifteenRows()
	{
		using (Game game = Board(1, 7, 20000f, 1, "Bob", "10000", "Ann", "30000"))
		{
			Assert.Equal(CONST.TRACK8, State("PANEL_TITLE"));
			Assert.Equal("mode_easy", State("PANEL_DIFF_MODE"));
			Assert.Equal("1 Ann 30000", Row(1));
			Assert.Equal("2 AceDriver 20000", Row(2));
			Assert.Equal("3 Bob 10000", Row(3));
			Assert.Equal("4 Empty 0", Row(4));
			// Kept in the first free place of this board and difficulty, once.
			Assert.Equal("AceDriver", PlayerPrefs.GetString("Loc_Name270"));
			Assert.Equal(20000, PlayerPrefs.GetInt("Loc_Score270"));
			Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_SUBMIT_SCORE));
			// Sixteen rows make three pages of five, turning round at either end.
			game.Do("tap BUTTON_MAIN_LEFTARROW", "wait 0.1");
			Assert.Equal("page_3", State("PANEL_PAGE_COUNT"));
			Assert.Equal("11 Empty 0", Row(1));
			// An upward swipe on the rows turns to the next page.
			game.Do("touch began 400 50", "wait 0.034", "touch ended 400 150", "wait 0.1");
			Assert.Equal("page_1", State("PANEL_PAGE_COUNT"));
			// Then the career board, which has no local rows, the combos, and round to track 1.
			game.Do("tap BUTTON_CHANGE_CIRCUIT", "wait 0.1");
			Assert.Equal("career_stats", State("PANEL_TITLE"));
			Assert.Equal("position", State("PANEL_TYPE"));
			Assert.Equal("1 Not Available 0", Row(1));
			game.Do("tap BUTTON_CHANGE_CIRCUIT", "wait 0.1");
			Assert.Equal("best_combos", State("PANEL_TITLE"));
			game.Do("tap BUTTON_CHANGE_CIRCUIT", "wait 0.1");
			Assert.Equal(CONST.TRACK1, State("PANEL_TITLE"));
			Assert.Equal("1 Empty 0", Row(1));
			Assert.Equal("", PlayerPrefs.GetString("Loc_Name000"));
			// From race results, continue goes on to track selection.
			game.Do("tap BUTTON_RIGHTARROW", "wait 0.067");
			Assert.Equal(CONST.TRACK_SELECTION, PlayerPrefs.GetString(CONST.KEY_CURRENT_SCENE));
			Assert.Equal("", game.Errors);
		}
	}
	
	[Fact]
	public void FullLocalBoardGivesTheSlotOfItsLowestScoreToAHigherOne()
	{
		List<string> rows = new List<string>();
		for (int i = 0; i < 15; i++)
		{
			rows.Add("Rival" + i);
			rows.Add(i == 6 ? "500" : (30000 - i * 1000).ToString());
		}
		using (Game game = Board(1, 7, 20000f, 1, rows.ToArray()))
		{
			Assert.Equal("AceDriver", PlayerPrefs.GetString("Loc_Name670"));
			Assert.Equal(20000, PlayerPrefs.GetInt("Loc_Score670"));
			Assert.Equal("Rival14", PlayerPrefs.GetString("Loc_Name1470"));
			Assert.Equal("", game.Errors);
		}
	}
	
	/// <summary>Posts name and value pairs straight to a page of the score server.</summary>
	static string Post(HttpClient client, string address, params string[] pairs)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		for (int i = 0; i < pairs.Length; i += 2)
		{
			fields[pairs[i]] = pairs[i + 1];
		}
		return client.PostAsync(address, new FormUrlEncodedContent(fields)).Result.Content.ReadAsStringAsync().Result;
	}
	
	static string Score(HttpClient client, string url, string name, string score)
	{
		return Post(client, url + "/scoreboard/viewscore.php", "track", "1", "level", "easy", "name", name, "score", score, "hash", ScoreServer.Hash("easy", score));
	}
	
	[Fact]
	public void OnlineBoardPostsTheHashedScoreAndShowsTheServersRowsInPagesOfFive()
	{
		IWebProxy proxy = HttpClient.DefaultProxy;
		using (ScoreServerHandle server = ScoreServer.Start(0))
		using (HttpClient client = new HttpClient())
		{
			for (int i = 1; i <= 6; i++)
			{
				Score(client, server.Url, "Rival" + i, (i * 5000).ToString());
			}
			HttpClient.DefaultProxy = new WebProxy(server.Url);
			try
			{
				using (Game game = Board(0, 0, 25200f, 1))
				{
					game.Do("wait 1");
					Assert.Equal("none", PopUp());
					Assert.Equal("1 Rival6 30000", Row(1));
					Assert.Equal("2 AceDriver 25200", Row(2));
					Assert.Equal("5 Rival3 15000", Row(5));
					Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_SUBMIT_SCORE));
					// Seven rows make two pages.
					game.Do("tap BUTTON_MAIN_RIGHTARROW", "wait 0.1");
					Assert.Equal("page_2", State("PANEL_PAGE_COUNT"));
					Assert.Equal("6 Rival2 10000", Row(1));
					Assert.Equal("7 Rival1 5000", Row(2));
					Assert.Equal("8  ", Row(3));
					game.Do("tap BUTTON_MAIN_RIGHTARROW", "wait 0.1");
					Assert.Equal("page_1", State("PANEL_PAGE_COUNT"));
					Assert.Equal("", game.Errors);
				}
				// The form carried the track, the name and the career total of this player.
				Assert.Contains("2,AceDriver,25200;", Score(client, server.Url, "", "0"));
				Assert.Equal("1,AceDriver,26200;", Post(client, server.Url + "/scoreboard/view_careerscore.php", "level", "easy"));
			}
			finally
			{
				HttpClient.DefaultProxy = proxy;
			}
		}
	}
	
	[Fact]
	public void ServerErrorOffersToSwitchToLocalAndWithoutAScoreShowsLocalRows()
	{
		IWebProxy proxy = HttpClient.DefaultProxy;
		string closed;
		using (ScoreServerHandle server = ScoreServer.Start(0))
		{
			closed = server.Url;
		}
		HttpClient.DefaultProxy = new WebProxy(closed);
		try
		{
			using (Game game = Board(0, 0, 20000f, 1, "Bob", "10000"))
			{
				game.Do("wait 1");
				Assert.Equal("SwitchToLocal", PopUp());
				game.Do("tap BUTTON_YES", "wait 0.1");
				Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_LEADER_BOARD_TYPE));
				Assert.Equal("1 AceDriver 20000", Row(1));
				Assert.Equal("2 Bob 10000", Row(2));
				Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_SUBMIT_SCORE));
				// The screen still asks the server; with nothing to submit its error shows local rows.
				game.Do("tap BUTTON_CHANGE_CIRCUIT", "wait 1");
				Assert.Equal("none", PopUp());
				Assert.Equal(CONST.TRACK2, State("PANEL_TITLE"));
				Assert.Equal("1 Empty 0", Row(1));
				Assert.Equal("", game.Errors);
			}
		}
		finally
		{
			HttpClient.DefaultProxy = proxy;
		}
	}
	
	[Fact]
	public void NoAnswerInTwentySecondsOffersToSwitchToLocal()
	{
		IWebProxy proxy = HttpClient.DefaultProxy;
		// A server that takes the connection and never answers.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port);
		try
		{
			using (Game game = Board(0, 0, 20000f, 1))
			{
				// Frames keep real time while the answer is awaited, so game time runs faster here.
				Time.timeScale = 20f;
				game.Do("wait 0.9");
				Assert.Equal("none", PopUp());
				game.Do("wait 0.2");
				Assert.Equal("SwitchToLocal", PopUp());
				Time.timeScale = 1f;
				// The request was cancelled: its late failure, once the server goes, is dropped.
				string before = game.Output;
				silent.Stop();
				game.Do("wait 0.3");
				Assert.Equal(before, game.Output);
				game.Do("tap BUTTON_YES", "wait 0.1");
				Assert.Equal("1 AceDriver 20000", Row(1));
				Assert.Equal("", game.Errors);
			}
		}
		finally
		{
			silent.Stop();
			HttpClient.DefaultProxy = proxy;
		}
	}
}
