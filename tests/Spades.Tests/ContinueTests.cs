using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Newtonsoft.Json;
using ru.evrevex.spades.models;

public class ContinueTests
{
	static bool hold;

	/// <summary>
	/// Seat 4 plays as in SingleGameTests, but waits while hold is set; the first time seat 4 is asked
	/// after a start, the table is written to state.
	/// </summary>
	static TestHost Start(string prefsFile, Action<string> state)
	{
		hold = false;
		var host = new TestHost(prefsFile);
		SingleGameTests.PlaySeatFour(host);
		foreach (string name in new[] { "on_show_count_bid_panel", "on_set_active_cards_in_hand" })
		{
			var reply = host.Screen.Replies[name];
			host.Screen.Replies[name] = e => {
				if (state != null && (name == "on_show_count_bid_panel" || (bool)e.Args[0]))
					state(Table(host));
				state = null;
				return hold ? null : reply(e);
			};
		}
		host.Send("btn_single_game");
		return host;
	}

	static string Table(TestHost host)
	{
		var c = host.Controller;
		return JsonConvert.SerializeObject(new object[] { c.hands, c.round, c.game, c.scoreRoundInfoList, c.currentBook,
			c.bidLogicContainer, c.Active is Playing ? c.playLogicContainer : null, c.logicContainers[4].HandCards });
	}

	/// <summary>
	/// Leaves through the game menu, quits from the lobby, starts again on the same PlayerPrefs and
	/// continues: the table seat 4 is asked on is the one it left.
	/// </summary>
	static TestHost LeaveAndContinue(TestHost host)
	{
		string left = Table(host), restored = null;
		host.Send("mod_game_menu");
		host.Send("mod_game_leave");
		Assert.Equal("Lobby", host.ActiveName);
		host.Send("btn_escape_game");
		host.Send("btn_escape_game_yes");
		Assert.True(Engine.IsQuitting);

		var again = Start(host.PrefsFile, t => restored = t);
		Assert.True(again.RunUntil(() => again.Events("on_show_system_message_panel").Any(e => (string)e.Args[0] == "start_single_game")));
		again.Send("btn_continue_single");
		Assert.True(again.RunUntil(() => restored != null));
		Assert.Equal(left, restored);
		return again;
	}

	[Fact]
	public void GameLeftInBiddingAndInPlayIsContinuedToItsEnd()
	{
		UnityEngine.Random.InitState(5);
		var host = Start(null, null);
		hold = true;
		Assert.True(host.RunUntil(() => host.Events("on_show_count_bid_panel").Count > 0));
		host = LeaveAndContinue(host);

		Assert.True(host.RunUntil(() => host.ActiveName == "Playing" && host.Controller.hands[4].Count == 10));
		hold = true;
		int asked = host.Events("on_set_active_cards_in_hand").Count(e => (bool)e.Args[0]);
		Assert.True(host.RunUntil(() => host.Events("on_set_active_cards_in_hand").Count(e => (bool)e.Args[0]) > asked));
		host = LeaveAndContinue(host);

		Assert.True(host.RunUntil(() => host.Events("on_show_score_round").Any(e => (bool)e.Args[1])));
		foreach (ScoreRoundInfo info in host.Controller.scoreRoundInfoList)
			Assert.Equal(13, info.player1_taken + info.player2_taken + info.player3_taken + info.player4_taken);
	}
}
