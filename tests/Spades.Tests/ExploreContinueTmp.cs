using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Newtonsoft.Json;
using ru.evrevex.spades.models;

public class ExploreContinueTmp
{
	[Theory]
	[InlineData("on_cards_draw", 0)]
	[InlineData("on_hide_cards_from_book", 2)]
	[InlineData("on_show_score_round", 0)]
	[InlineData("on_add_card_to_book", 3)]
	public void Leave(string at, int skip)
	{
		UnityEngine.Random.InitState(7);
		var host = new TestHost();
		SingleGameTests.PlaySeatFour(host);
		bool hold = false;
		var reply = host.Screen.Replies[at];
		int n = 0;
		host.Screen.Replies[at] = e => { if (n++ == skip) hold = true; return hold ? null : reply(e); };
		host.Send("btn_single_game");
		Assert.True(host.RunUntil(() => hold));
		Engine.RunFrames(5);
		var c = host.Controller;
		Console.WriteLine(at + " left in " + host.ActiveName + " " + c.LogicName + " dealer " + c.game.dealer + " leader " + c.game.leader + " round " + c.game.roundNumber + " score " + c.game.team1_score);
		host.Send("mod_game_menu");
		host.Send("mod_game_leave");
		host.Send("btn_escape_game_yes");
		var again = new TestHost(host.PrefsFile);
		SingleGameTests.PlaySeatFour(again);
		again.Send("btn_single_game");
		again.Send("btn_continue_single");
		Engine.RunFrames(3);
		c = again.Controller;
		Console.WriteLine(" now " + again.ActiveName + " dealer " + c.game.dealer + " leader " + c.game.leader + " round " + c.game.roundNumber+ " score " + c.game.team1_score);
		bool ok = again.RunUntil(() => again.Events("on_show_score_round").Any(e => (bool)e.Args[1]));
		Console.WriteLine(" end " + ok + " " + again.ActiveName + " " + string.Join(",", c.scoreRoundInfoList.Select(i => i.player1_taken + i.player2_taken + i.player3_taken + i.player4_taken)));
		Assert.True(ok);
	}
}
