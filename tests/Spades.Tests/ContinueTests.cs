/*
 * Checks that a single game left part-way, followed by a restart on the same PlayerPrefs file, is
 * offered again and restored exactly. Start launches a TestHost with seat 4 played by
 * SingleGameTests.PlaySeatFour and wraps three of its replies. Through these wrappers the static
 * hold field can leave one event unanswered, which freezes the game at that point. The wrappers
 * also hand a JSON snapshot of the table to a callback the first time seat 4 is asked to act.
 * Continue takes a snapshot, leaves and restarts through LeaveQuitAndStart, and requires the
 * snapshot taken after continuing to match it string for string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;
using Newtonsoft.Json;
using ru.evrevex.spades.models;

public class ContinueTests
{
	/// <summary>
	/// The name of the event whose reply is withheld; null means every event is answered.
	/// </summary>
	static string hold;

	/// <summary>
	/// Starts the program on that PlayerPrefs file and a single game; seat 4 plays as in
	/// SingleGameTests but does not answer the event named by hold. The first time seat 4 is
	/// asked to bid or play, the table is handed to asked.
	/// </summary>
	static TestHost Start(string prefsFile, Action<string> asked = null)
	{
		// hold is static, so it is cleared here; otherwise a value would carry over from an
		// earlier test.
		hold = null;
		var host = new TestHost(prefsFile);
		host.RunUntil(() => host.Events("on_lobby_notifiations_refresh").Count > 0, 300);
		SingleGameTests.PlaySeatFour(host);
		foreach (string name in new[] { "on_show_count_bid_panel", "on_set_active_cards_in_hand", "on_show_score_round" })
		{
			// Wrapping happens after PlaySeatFour, so this is PlaySeatFour's own reply, which the
			// wrapper still calls when the event is not held.
			var reply = host.Screen.Replies[name];
			host.Screen.Replies[name] = e => {
				// && binds tighter than ||, so any bid panel counts, but a cards-in-hand event
				// counts only when its first argument is true. Setting asked to null changes the
				// one captured parameter shared by all three wrappers, so the snapshot is taken
				// once.
				if (asked != null && (name == "on_show_count_bid_panel" || name == "on_set_active_cards_in_hand" && (bool)e.Args[0])) {
					asked(Table(host));
					asked = null;
				}
				// A null reply leaves the event unanswered, and that is what stops the game at the
				// held point.
				return hold == name ? null : reply(e);
			};
		}
		host.Send("btn_single_game");
		return host;
	}

	/// <summary>
	/// Packs the whole table state into one JSON string so that two moments can be compared by
	/// string equality; the play container is included only while Playing is active.
	/// </summary>
	static string Table(TestHost host)
	{
		var c = host.Controller;
		return JsonConvert.SerializeObject(new object[] { c.hands, c.round, c.game, c.scoreRoundInfoList, c.currentBook,
			c.bidLogicContainer, c.Active is Playing ? c.playLogicContainer : null, c.logicContainers[4].HandCards });
	}

	/// <summary>
	/// Leaves through the game menu and quits from the lobby, or quits at the table through the
	/// engine as the host does when its input ends; then starts again on the same PlayerPrefs and
	/// the start offers the saved game.
	/// </summary>
	static TestHost LeaveQuitAndStart(TestHost host, Action<string> asked = null, bool atTable = false)
	{
		// The atTable path quits through the engine directly and never returns to the lobby.
		if (atTable)
			UnityEngine.Application.Quit();
		else {
			host.Send("mod_game_menu");
			host.Send("mod_game_leave");
			Assert.Equal("Lobby", host.ActiveName);
			host.Send("btn_escape_game");
			Assert.Equal("escape_game", host.Events("on_show_system_message_panel").Last().Args[0]);
			host.Send("btn_escape_game_yes");
		}
		// Both paths must leave Engine.IsQuitting set before the program is started again.
		Assert.True(Engine.IsQuitting);

		// Reuses the same PlayerPrefs file so the saved game is found, and passes asked so the
		// restored table is captured.
		var again = Start(host.PrefsFile, asked);
		// The start_single_game message panel is the offer of the saved game that the next button
		// answers.
		Assert.True(again.RunUntil(() => again.Events("on_show_system_message_panel").Any(e => (string)e.Args[0] == "start_single_game")));
		return again;
	}

	static TestHost Continue(TestHost host, bool atTable = false)
	{
		// left is taken before leaving. restored is filled by the callback at seat 4's first ask
		// after continuing, and RunUntil waits for that.
		string left = Table(host), restored = null;
		var again = LeaveQuitAndStart(host, t => restored = t, atTable);
		again.Send("btn_continue_single");
		Assert.True(again.RunUntil(() => restored != null));
		Assert.Equal(left, restored);
		return again;
	}

	static void HoldSeatFour(TestHost host)
	{
		hold = "on_set_active_cards_in_hand";
		// Counts the existing asks to play first, so the wait below ends only on a new one and the
		// game stops with seat 4 asked but unanswered.
		int asked = host.Events("on_set_active_cards_in_hand").Count(e => (bool)e.Args[0]);
		Assert.True(host.RunUntil(() => host.Events("on_set_active_cards_in_hand").Count(e => (bool)e.Args[0]) > asked));
	}

	[Fact]
	public void GameLeftInBiddingAndInPlayOrQuitAtTheTableIsContinuedToItsEnd()
	{
		var server = new GameServerStandIn(GameServerStandIn.FreePort());
		string url = MainSettings.apiUrl;
		try {
			server.Start();
			MainSettings.apiUrl = server.Url;
			// Seeds UnityEngine.Random so the deal and the computer's plays repeat from run to
			// run.
			UnityEngine.Random.InitState(5);
			var host = Start(null);
			// The first leave happens during bidding, with seat 4's bid panel unanswered.
			hold = "on_show_count_bid_panel";
			Assert.True(host.RunUntil(() => host.Events("on_show_count_bid_panel").Count > 0));
			host = Continue(host);

			Assert.True(host.RunUntil(() => host.ActiveName == "Playing" && host.Controller.hands[4].Count == 10));
			HoldSeatFour(host);
			host = Continue(host);

			Assert.True(host.RunUntil(() => host.ActiveName == "Playing" && host.Controller.hands[4].Count == 7));
			HoldSeatFour(host);
			host = Continue(host, true);

			// After three restores, each round's taken books must still add up to 13, so no book
			// was lost or counted twice.
			Assert.True(host.RunUntil(() => host.Events("on_show_score_round").Any(e => (bool)e.Args[1])));
			foreach (ScoreRoundInfo info in host.Controller.scoreRoundInfoList)
				Assert.Equal(13, info.player1_taken + info.player2_taken + info.player3_taken + info.player4_taken);
		}
		finally {
			server.Stop();
			MainSettings.apiUrl = url;
		}
	}

	[Fact]
	public void DecliningTheSavedGameDealsANewOne()
	{
		var host = Start(null);
		HoldSeatFour(host);
		// This keeps the old host's hands object; it is compared by JSON with the new deal, which
		// this test does not seed.
		var left = host.Controller.hands;
		host = LeaveQuitAndStart(host);
		host.Send("btn_new_game_single");
		Assert.True(host.RunUntil(() => host.ActiveName == "Bidding"));
		// Round 0 with a full 13-card hand shows that a fresh deal was made, not the saved one.
		Assert.Equal(0, host.Controller.game.roundNumber);
		Assert.Equal(13, host.Controller.hands[4].Count);
		Assert.NotEqual(JsonConvert.SerializeObject(left), JsonConvert.SerializeObject(host.Controller.hands));
	}

	[Fact]
	public void GameLeftAtTheRoundScoreGoesOnWithTheNextDealer()
	{
		var host = Start(null);
		// The leave happens while the round score is shown and unanswered.
		hold = "on_show_score_round";
		Assert.True(host.RunUntil(() => host.Events("on_show_score_round").Count > 0));
		var game = host.Controller.game;
		host = LeaveQuitAndStart(host);
		host.Send("btn_continue_single");
		Assert.True(host.RunUntil(() => host.ActiveName == "Bidding"));
		// Continuing starts the next round with the dealer moved one seat and the leader one seat
		// further; for example, dealer 1 becomes dealer 2 with leader 3.
		Assert.Equal(game.dealer + 1, host.Controller.game.dealer);
		Assert.Equal(game.dealer + 2, host.Controller.game.leader);
		Assert.Equal(game.team1_score, host.Controller.game.team1_score);
	}

	[Fact]
	public void MenuShowsTheTableAndRestartsTheGame()
	{
		var host = Start(null);
		Assert.True(host.RunUntil(() => host.Controller.scoreRoundInfoList.Count == 1 && host.ActiveName == "Playing"));
		HoldSeatFour(host);

		host.Send("btn_show_score_round");
		var history = host.Events("on_show_score_round").Last();
		// The view receives the controller's own list, not a copy, and the second argument is
		// false when the score is opened from the button.
		Assert.Same(host.Controller.scoreRoundInfoList, history.Args[0]);
		Assert.False((bool)history.Args[1]);

		host.Send("mod_game_menu");
		Assert.Equal(new object[] { true, "0", "-200/500" }, host.Events("on_show_game_menu_panel").Last().Args);
		host.Send("mod_game_resume");
		Assert.Single(host.Events("on_hide_game_menu_panel"));

		host.Send("mod_game_restart");
		// The hold is dropped so that the restarted game can run on.
		hold = null;
		Assert.True(host.RunUntil(() => host.ActiveName == "Bidding"));
		Assert.Empty(host.Controller.scoreRoundInfoList);
		Assert.Equal(new[] { 0, 0 }, new[] { host.Controller.game.roundNumber, host.Controller.game.team1_score });
		// The restarted game must play through to its first round score.
		Assert.True(host.RunUntil(() => host.Controller.scoreRoundInfoList.Count == 1));
	}
}
