/*
 * Runs the game against a RankServerProcess fed with a players file built by Players and Winner,
 * and sets Host.DeviceId to choose which player the device is. ToRank opens the rank screen, Row
 * reads one row of cells from the screen text, and server.Count counts the requests of one action
 * in the server's log. Each test checks what the screen shows and which requests were sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The weekly ranking on the rank screen, and the game over registering a new best, against the rank server stand-in.
public class RankTests
{
	// count players p01.. (PlayerNN): p01 is first by sum distance and last by best distance; then the extra entries
	static string Players(int count, params string[] extra)
	{
		List<string> players = new List<string>();
		for (int i = 1; i <= count; i++)
			players.Add(string.Format("{{\"id\":\"p{0:00}\",\"name\":\"Player{0:00}\",\"sumDistance\":{1},\"distance\":{2}}}", i, 31000 - i * 1000, 1000 + i * 100));
		players.AddRange(extra);
		// 302400 seconds is three and a half days, which the screen shows as "3 Days 12:00:00" or
		// a moment less.
		return "{ \"remainingTime\": 302400, \"players\": [" + string.Join(",", players) + "] }";
	}

	static string Winner(int lastSumDistRank, int lastDistRank)
	{
		// The two last ranks choose the prize tiers; eventPrize 3 becomes three angry-state items
		// in the prize test.
		return "{\"id\":\"winner\",\"name\":\"Winner\",\"sumDistance\":500,\"distance\":50,\"lastSumDistRank\":" + lastSumDistRank +
			",\"lastDistRank\":" + lastDistRank + ",\"prize\":1,\"eventPrize\":3}";
	}

	// the main menu of a device, then the rank screen
	static GameRun ToRank(RankServerProcess server, string deviceId)
	{
		GameRun run = new GameRun(rankServerUrl: server.Url).ToMainMenu();
		// The device id is set after the main menu loads and before Start is tapped, and the
		// new-player test sees it saved as the "id" PlayerPref.
		Host.DeviceId = deviceId;
		run.Run("tap Start Button", "wait 2");
		return run;
	}

	// row n of the rank list as the screen shows it: "rank name score"
	static string Row(GameRun run, int n)
	{
		string[] lines = run.Screen.Split(Environment.NewLine);
		// Cell takes the first screen line containing "/User n/part: " and keeps the text after
		// the first ": ", so a value holding ": " stays whole; First throws if the row is missing.
		string Cell(string part) => lines.First(l => l.Contains("/User " + n + "/" + part + ": ")).Split(": ", 2)[1];
		return Cell("Rank") + " " + Cell("Name") + " " + Cell("Score");
	}

	[Fact]
	public void NewPlayerPicksAFreeNameAndSeesItsRankAmongTheOthers()
	{
		using RankServerProcess server = new RankServerProcess(Players(30, "{\"id\":\"baba\",\"name\":\"Baba\",\"sumDistance\":100,\"distance\":100}"));
		using GameRun run = ToRank(server, "new-device");
		Assert.Equal("new-device", PlayerPrefs.GetString("id"));
		Assert.True(GameRun.Active("Name Input"));

		// "Baba" is already in the players file, so registering fails and the name input stays
		// open.
		run.Run("type Baba", "tap Register Button", "wait 1");
		Assert.True(GameRun.Active("Name Input"));
		Assert.False(GameRun.Active("Rank Panel Manager(Clone)"));

		// the taken name is corrected with the delete key
		run.Run("key Backspace", "wait 0.1", "type y", "tap Register Button", "wait 1");
		Assert.False(GameRun.Active("Name Input"));
		// Baba's sum of 100 is below all 30 players (the lowest is 1,000), so it ranks 31st, and
		// the new Baby ranks 32nd with 0.
		Assert.Equal("31 Baba 100", Row(run, 6));
		Assert.Equal("32 Baby 0", Row(run, 7));

		run.Run("tap Ready Button", "wait 2");
		Assert.True(GameRun.Active("UI Store"));
	}

	[Fact]
	public void TablesSwitchBetweenSumAndBestDistanceAndBetweenMyAndTopRank()
	{
		using RankServerProcess server = new RankServerProcess(Players(30));
		using GameRun run = ToRank(server, "p28");
		Assert.Equal("28 Player28 3,000", Row(run, 3));
		// 28th of 30 is 93 %; a 3,800 best is 3rd, which is 10 %.
		Assert.Matches("Sum Distance Rank: 28 th \\(93%\\)", run.Screen);
		Assert.Matches("Distance Rank: 3 th \\(10%\\)", run.Screen);
		Assert.Matches("Remaining Time: 3 Days (12:00:00|11:59:5)", run.Screen);

		// two requests at once: each reads its own answer
		WWWRankManager www = WWWRankManager.Instance;
		int myRank = 0, listLength = 0;
		// The two requests are in flight together, and each callback must read its own answer from
		// _responseData.
		www.GetMyRankWrap("sumDistance", state => myRank = www._responseData[0]["rank"].AsInt);
		www.GetRankListWrap("sumDistance", 0, 5, state => listLength = www._responseData.Count);
		run.Run("wait 1");
		Assert.Equal(28, myRank);
		Assert.Equal(5, listLength);

		run.Run("tap Best Distance Toggle", "wait 1");
		Assert.Contains("Best Distance Toggle [x]", run.Screen);
		Assert.Equal("1 Player30 4,000", Row(run, 1));
		Assert.Equal("3 Player28 3,800", Row(run, 3));

		run.Run("tap Sum Distance Toggle", "wait 1");
		Assert.Equal("28 Player28 3,000", Row(run, 3));
		run.Run("tap Top Rank Button", "wait 1");
		Assert.Equal("1 Player01 30,000", Row(run, 1));
		run.Run("tap My Rank Button", "wait 1");
		// The my-rank page starts at 26, so p28 is its third row.
		Assert.Equal("26 Player26 5,000", Row(run, 1));

		run.Run("key Escape", "wait 2");
		Assert.True(GameRun.Active("UI MainMenu"));
	}

	[Fact]
	public void DraggingPastTheEndsOfTheListPagesOnlyWithinTheTable()
	{
		using RankServerProcess server = new RankServerProcess(Players(30));
		using GameRun run = ToRank(server, "p05");
		Assert.Equal("1 Player01 30,000", Row(run, 1));
		int tables = server.Count("rankTable");

		// A drag of 50 does not page and sends no rankTable request.
		run.Run("drag Lank Grid Panel 0 50", "wait 1");
		Assert.Equal(tables, server.Count("rankTable"));

		run.Run("drag Lank Grid Panel 0 100", "wait 1");
		Assert.Equal("26 Player26 5,000", Row(run, 1));
		// Past player 30 the row shows "- - -".
		Assert.Equal("- - -", Row(run, 6));
		run.Run("drag Lank Grid Panel 0 100", "wait 1");
		// The two downward drags of 100 add one rankTable request in all.
		Assert.Equal(tables + 1, server.Count("rankTable"));

		run.Run("drag Lank Grid Panel 0 -100", "wait 1");
		Assert.Equal("1 Player01 30,000", Row(run, 1));
		run.Run("drag Lank Grid Panel 0 -100", "wait 1");
		// Back at the top of the table, the two upward drags bring the total to two extra
		// requests.
		Assert.Equal(tables + 2, server.Count("rankTable"));
	}

	[Fact]
	public void PrizesArePaidOnceAndClearedOnTheServer()
	{
		using RankServerProcess server = new RankServerProcess(Players(30, Winner(2, 40)));
		using GameRun run = new GameRun(rankServerUrl: server.Url).ToMainMenu();
		Host.DeviceId = "winner";
		int rubies = DataManager.Instance.haveRuby.Value, items = DataManager.Instance.angryModeItemCount.Value;

		run.Run("tap Start Button", "wait 2");
		string screen = run.Screen;
		Assert.Contains("Prize List/Sum Distance Rank: Sum Distance : Top 2", screen);
		Assert.Contains("Prize List/Distance Rank: Best Distance : Top 40", screen);
		Assert.Contains("Prize List/Prize Ok Button/Label: Receive Prize", screen);
		Assert.Contains("Event Prize Label: Receive The Angry State Item 3", screen);
		// The event prize of three angry-state items is paid as soon as the rank screen opens,
		// before any tap.
		Assert.Equal(items + 3, DataManager.Instance.angryModeItemCount.Value);

		run.Run("tap Prize Ok Button", "wait 1");
		Assert.False(GameRun.Active("Prize List"));
		// Top 2 by sum distance pays 45,000 and top 40 by best distance pays 20,000.
		Assert.Equal(rubies + 45000 + 20000, DataManager.Instance.haveRuby.Value);

		run.Run("key Escape", "wait 2", "tap Start Button", "wait 2");
		Assert.True(GameRun.Active("Rank Panel Manager(Clone)"));
		Assert.False(GameRun.Active("Prize List"));
		// A second visit neither shows nor pays the prizes again, and each clear request went out
		// once.
		Assert.Equal(rubies + 65000, DataManager.Instance.haveRuby.Value);
		Assert.Equal(items + 3, DataManager.Instance.angryModeItemCount.Value);
		Assert.Equal(1, server.Count("prizeClear"));
		Assert.Equal(1, server.Count("eventPrizeClear"));
	}

	[Theory]
	[InlineData(4, 300, 30000, 15000)]
	[InlineData(301, 1000, 10000, 5000)]
	[InlineData(1001, 1001, 2500, 2500)]
	public void PrizeTiersFollowLastWeeksRanks(int sumRank, int distanceRank, int sumPrize, int distancePrize)
	{
		using RankServerProcess server = new RankServerProcess(Players(0, Winner(sumRank, distanceRank)));
		using GameRun run = ToRank(server, "winner");
		// The trailing line break stops "Prize 2500" from matching a screen showing "Prize 25000".
		Assert.Contains("Sum Distance Prize: Prize " + sumPrize + Environment.NewLine, run.Screen);
		Assert.Contains("Distance Prize: Prize " + distancePrize + Environment.NewLine, run.Screen);
	}

	[Fact]
	public void GameOverRegistersOnlyANewWeeklyBestAndTheRankScreenShowsIt()
	{
		using RankServerProcess server = new RankServerProcess(Players(30));
		using GameRun run = ToRank(server, "p05");
		// p05's sum of 26,000 (31000 − 5000) is loaded from the server.
		Assert.Equal(26000, DataManager.Instance._weeklyHighSumDistance.Value);

		UIController.Instance.SwitchScene(UIController.EUIScene.GameOver);
		run.Run("wait 1");
		Assert.True(GameRun.Active("UI GameOver"));
		run.Run("key Escape", "wait 2");
		Assert.True(GameRun.Active("UI Rank"));
		// A game over without a new best registers nothing.
		Assert.Equal(0, server.Count("registerRecord"));

		// as GameManager.EndGame leaves a game with a new weekly best
		DataManager.Instance._weeklyHighSumDistance.Value = 40000;
		DataManager.Instance._weeklyHighDistance.Value = 5000;
		GameManager.Instance._isRegister = true;
		UIController.Instance.SwitchScene(UIController.EUIScene.GameOver);
		run.Run("wait 1", "tap Game Over Button", "wait 2");
		// One registerRecord request, after which p05 leads with 40,000.
		Assert.Equal(1, server.Count("registerRecord"));
		Assert.Equal("1 Player05 40,000", Row(run, 1));
		Assert.Contains("Sum Distance Score: 40,000m", run.Screen);
		Assert.Contains("Distance Score: 5,000m", run.Screen);
		Assert.Contains("/Distance Rank: 1 th", run.Screen);
	}

	[Fact]
	public void ServerDownShowsNoInternetAndReadyStillReachesTheStore()
	{
		using RankServerProcess server = new RankServerProcess(Players(30));
		using GameRun run = ToRank(server, "p05");
		// Stopping the server shows nothing until the game next asks it for something.
		server.Dispose();
		Assert.False(GameRun.Active("No Internet"));

		run.Run("tap Best Distance Toggle", "wait 1");
		Assert.True(GameRun.Active("No Internet"));

		run.Run("key Escape", "wait 2", "tap Start Button", "wait 2");
		Assert.Contains("No Internet: No internet connection.", run.Screen);
		// With the server down, Start opens neither the name input nor the rank panel, yet Ready
		// still goes on to the store.
		Assert.False(GameRun.Active("Name Input"));
		Assert.False(GameRun.Active("Rank Panel Manager(Clone)"));

		run.Run("tap Ready Button", "wait 2");
		Assert.True(GameRun.Active("UI Store"));
	}
}
