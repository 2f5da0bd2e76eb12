/*
 * Runs the program against a local GameServerStandIn and checks what the lobby, leaderboard,
 * player profile and online lobby show from the server's answers. Every test goes through
 * WithServer. It points MainSettings.apiUrl at the server, creates a TestHost and waits for the
 * first notifications refresh before running the test body. Afterwards it stops the server and
 * puts the old URL back, even when an assertion fails. Tests set up the server's answers by
 * editing server.State directly. They drive the program with host.Send, poll with RunUntil and
 * read the recorded view events through host.Events.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;
using ru.evrevex.spades.models;

public class ApiTests
{
	/// <summary>Starts the program against a stand-in server with the seed's players and waits for the sign-in.</summary>
	public static void WithServer(Action<TestHost, GameServerStandIn> test)
	{
		var server = new GameServerStandIn(GameServerStandIn.FreePort());
		// MainSettings.apiUrl is static and shared by every test, so the old value is kept here
		// and restored in finally; otherwise later tests would call a stopped server.
		string url = MainSettings.apiUrl;
		try {
			server.Start();
			// Set before the TestHost is created, so the program's sign-in goes to this server.
			MainSettings.apiUrl = server.Url;
			var host = new TestHost();
			// The test body runs only after the first notifications refresh, which is the point
			// where sign-in is treated as finished.
			Assert.True(host.RunUntil(() => host.Events("on_lobby_notifiations_refresh").Count > 0, 300));
			test(host, server);
		}
		finally {
			server.Stop();
			MainSettings.apiUrl = url;
		}
	}

	public static int Coins(TestHost host)
	{
		// Reads the coin count from the self player's BALANCE_COINS widget; the cast throws if
		// that widget is not a BalanceWidget.
		return ((BalanceWidget)host.Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count;
	}

	[Fact]
	public void SignInShowsThePlayerTheServerKeepsAndAsksTheLeaderboard()
	{
		WithServer((host, server) => {
			// These edits change only the server's record. The program sees them only after it
			// asks again, which is why the test re-enters Lobby and waits for a second
			// notifications refresh.
			ServerPlayer me = server.State.ByUid(host.Controller.DeviceId);
			me.Balance = 7300;
			me.Exp = 5200;
			me.Mails.Add(new ServerMail { Type = "friendship" });
			host.Controller.SetActiveLogic("Lobby");
			Assert.True(host.RunUntil(() => host.Events("on_lobby_notifiations_refresh").Count > 1, 300));

			// The balance of 7300 reaches the view as the string "7300", not as a number.
			Assert.Equal(new object[] { me.Username, "7300", "5", "", false }, host.Events("on_refresh_lobby_player_info").Last().Args);
			// The one friendship mail added above shows up as the 1 in the middle of this triple.
			Assert.Equal(new object[] { 0, 1, 0 }, host.Events("on_lobby_notifiations_refresh").Last().Args);
			Assert.Equal(0, host.Events("on_daily_bonus_start_timer").Last()[0]);
			Assert.Contains(me.Username, PlayerPrefs.GetString("saved_player_profile", ""));
			// The leaderboard arrives apart from the sign-in answers, so it needs its own wait;
			// its first row comes from the server's seeded players.
			Assert.True(host.RunUntil(() => host.Controller.topLeaderboard.Count > 0, 300));
			Assert.Equal("BlindBaron", host.Controller.topLeaderboard[0].Nickname);
		});
	}

	[Fact]
	public void LeaderboardPageShowsTheServersRowsOfTheBoardChosen()
	{
		WithServer((host, server) => {
			// Page 2 is the leaderboard page here. Its weekly board is topped by SpadeQueen,
			// unlike the board asked at sign-in.
			host.Send("btn_show_page", new object[] { 2 });
			host.Send("btn_week_leaderboard");
			Assert.True(host.RunUntil(() => host.Events("on_leaderboard_leaders_show").Count == 1, 300));
			Assert.Equal("SpadeQueen", host.Controller.topLeaderboard[0].Nickname);

			// Under the friends tab the weekly board asked is the friends' one.
			Engine.RunSeconds(1.1f);
			host.Send("btn_friends_leaderboard");
			Assert.True(host.RunUntil(() => host.Events("on_leaderboard_leaders_show").Count == 2, 300));
			Engine.RunSeconds(1.1f);
			host.Send("btn_week_leaderboard");
			// The second argument of the last on_afapi_request is the request's parameter
			// dictionary; with the friends tab open, its friends entry is 1.
			Assert.Equal(1, ((System.Collections.Generic.Dictionary<string, object>)host.Events("on_afapi_request").Last()[1])["friends"]);
		});
	}

	[Fact]
	public void ErrAnswerPutsTheLeaderboardButtonsBack()
	{
		WithServer((host, server) => {
			host.Send("btn_show_page", new object[] { 2 });
			// With the player's record gone, the server answers the next leaderboard request with
			// an error.
			server.State.Players.Remove(server.State.ByUid(host.Controller.DeviceId));
			// Refreshes that happened before the press are counted so that only the ones after it
			// are compared.
			int n = host.Events("on_refresh_leaderboard_buttons").Count;
			host.Send("btn_week_leaderboard");
			// Exactly three button refreshes must follow; the last one, bottom with 2, is the
			// state the error answer restores.
			Assert.True(host.RunUntil(() => host.Events("on_refresh_leaderboard_buttons").Count == n + 3, 300));
			var buttons = host.Events("on_refresh_leaderboard_buttons").Skip(n).Select(e => e.Args).ToList();
			Assert.Equal(new[] { new object[] { "bottom", 0 }, new object[] { "top", 0 }, new object[] { "bottom", 2 } }, buttons);
			Assert.Empty(host.Events("on_leaderboard_leaders_show"));
		});
	}

	[Fact]
	public void LeaderboardRowOpensThatPlayersProfileAndAddingHidesTheAddButton()
	{
		WithServer((host, server) => {
			host.Send("btn_show_page", new object[] { 2 });
			host.Send("mod_player_info", 2);
			Assert.True(host.RunUntil(() => host.Events("on_show_player_profile").Count > 0, 300));
			Assert.Equal("SpadeQueen", host.Events("on_refresh_pp_main_panel").Last()[0]);
			var add = (AddFriendWidget)host.Controller.offlinePlayer.Widgets[WidgetTypes.ADD_FRIEND];
			Assert.True(add.IsDisplay);
			host.Send("mod_add_friend");
			// The add button hides only once the add has gone through; the server-side friend list
			// is checked after that.
			Assert.True(host.RunUntil(() => !add.IsDisplay, 300));
			Assert.Contains(2, server.State.ByUid(host.Controller.DeviceId).Friends);
		});
	}

	[Fact]
	public void TableLeaderboardInTheOnlineLobbyIsFilledFromTheServer()
	{
		WithServer((host, server) => {
			// Replies maps an event name to what the view sends back; these two answers let the
			// move into OnlineLobby finish.
			host.Screen.Replies["on_deck_generate"] = e => new object[] { "end_deck_generate" };
			host.Screen.Replies["on_online_lobby_show"] = e => new object[] { "end_online_lobby_show" };
			host.Send("btn_online_lobby");
			Assert.True(host.RunUntil(() => host.ActiveName == "OnlineLobby", 300));
			OnlineLobbyItem table = host.Controller.tables.GetItem("black_spades");
			// The table item itself is sent, and its TopLeaderboardCollection is what gets filled.
			host.Send("btn_lb", new object[] { table });
			Assert.True(host.RunUntil(() => host.Events("on_online_lobby_refresh").Count > 0, 300));
			Assert.Equal("black_spades", host.Events("on_online_lobby_refresh")[0][0]);
			Assert.Equal("BlindBaron", table.TopLeaderboardCollection[0].Nickname);
		});
	}
}
