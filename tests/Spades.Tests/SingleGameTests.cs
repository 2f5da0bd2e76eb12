/*
 * Plays single games against the computer with seat 4 answered by PlaySeatFour, which the online,
 * options and shop tests reuse. One test plays a whole game and checks the score arithmetic round
 * by round; the other plays a card outside the legal list and checks that it is handed back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ru.evrevex.logic;
using ru.evrevex.spades.models;

public class SingleGameTests
{
	/// <summary>
	/// The views' answers a single game waits for; seat 4 sees its cards, bids and plays its first
	/// legal card.
	/// </summary>
	public static void PlaySeatFour(TestHost host, string bid = "3")
	{
		var r = host.Screen.Replies;
		r["on_deck_generate"] = e => new object[] { "end_deck_generate" };
		r["on_cards_draw"] = e => new object[] { "end_cards_draw" };
		r["on_refresh_bid_count"] = e => (string)e.Args[2] == "bidding" ? new object[] { "end_refresh_bid_count" } : null;
		r["on_show_type_bid_panel"] = e => new object[] { "btn_see_cards" };
		r["on_show_count_bid_panel"] = e => new object[] { "btn_bid", new object[] { bid } };
		r["on_set_active_cards_in_hand"] = e => (bool)e.Args[0] ? Select(((List<string>)e.Args[1])[0]) : null;
		r["on_add_card_to_book"] = e => new object[] { "end_add_card_to_book" };
		r["on_add_player_card_to_book"] = e => new object[] { "end_add_card_to_book" };
		r["on_show_spades_broken"] = e => new object[] { "end_spades_broken" };
		r["on_hide_cards_from_book"] = e => new object[] { "end_hide_cards_from_book" };
		r["on_show_score_round"] = e => new object[] { "btn_continue_game" };
		r["on_hide_score_round"] = e => new object[] { "end_hide_score_round" };
		r["on_hide_score_round_new"] = e => new object[] { "end_hide_score_round" };
	}

	public static object[] Select(string cardId)
	{
		CardView view = new GameObject(cardId).AddComponent<CardView>();
		view.model = new Card(cardId);
		return new object[] { "end_card_selected", new object[] { view, cardId } };
	}

	[Fact]
	public void SingleGameIsPlayedToGameOverWithScoresFromBidsAndBooks()
	{
		var host = new TestHost();
		PlaySeatFour(host);
		host.Send("btn_single_game");

		// Args[1] true marks the score shown at game over.
		Assert.True(host.RunUntil(() => host.Events("on_show_score_round").Any(e => (bool)e.Args[1])));

		var rounds = host.Controller.scoreRoundInfoList;
		int team1 = 0, team2 = 0;
		foreach (ScoreRoundInfo info in rounds)
		{
			// Each round's 13 books are shared among the four seats.
			Assert.Equal(13, info.player1_taken + info.player2_taken + info.player3_taken + info.player4_taken);
			// Running totals: each round's points plus its 10-bag penalty must add up to that
			// round's cumulative team score.
			team1 += info.team1_round_points + info.team1_10bag_penalty;
			team2 += info.team2_round_points + info.team2_10bag_penalty;
			Assert.Equal(team1, info.team1_score);
			Assert.Equal(team2, info.team2_score);
		}

		var score = host.Events("on_refresh_score_info").Last();
		Assert.Equal(new object[] { team1, team2, rounds.Last().team1_bags, rounds.Last().team2_bags }, score.Args);
		// The game ends once either team reaches 500 or more, or -200 or less.
		Assert.True(team1 >= 500 || team2 >= 500 || team1 <= -200 || team2 <= -200);

		// After the last score, a new game is dealt.
		Assert.True(host.RunUntil(() => host.ActiveName == "Bidding"));
		// The new game starts again from zero.
		Assert.Equal(0, host.Controller.game.team1_score);
	}

	[Fact]
	public void CardThatBreaksTheRulesIsRefused()
	{
		var host = new TestHost();
		// A fixed seed fixes the deal, so seat 4's hand can hold a card outside the legal list.
		UnityEngine.Random.InitState(3);
		PlaySeatFour(host);
		string refused = null;
		host.Screen.Replies["on_set_active_cards_in_hand"] = e => {
			if (!(bool)e.Args[0])
				return null;
			var legal = (List<string>)e.Args[1];
			// ?? keeps the first refused card, so the same card is offered each time the hand is
			// active.
			refused = refused ?? host.Controller.logicContainers[4].HandCards.Select(c => c.CardId).FirstOrDefault(c => !legal.Contains(c));
			// The refused card is selected while there is one; legal[0] otherwise.
			return Select(refused ?? legal[0]);
		};
		host.Send("btn_single_game");

		Assert.True(host.RunUntil(() => host.Events("on_set_player_card_to_hand").Count > 0));
		Assert.Equal(refused, (string)host.Events("on_set_player_card_to_hand")[0].Args[1]);
		Assert.Contains(refused, host.Controller.hands[4]);
		// The turn stays with seat 4 after the refusal.
		Assert.Equal(4, host.Controller.playLogicContainer.currentIndex);
		// Once seat 4 plays a legal card, its own hand is fanned again.
		host.Send(Select(((List<string>)host.Events("on_set_active_cards_in_hand")[0].Args[1])[0]));
		Assert.Same(host.Controller.hands[4], host.Events("on_refresh_angle")[0].Args[0]);
	}
}
