/*
 * Checks the controller core: how view results and messages are routed, the order in which logics
 * exit and enter, and the SpadesController rules for legal cards, book winners and round scores. A
 * last test lets the computer seats play two full rounds. Rules starts a single game and swaps in
 * a fresh Round, so the rule methods can be called directly. Score builds a Round from bids and
 * books taken, plus a Game with both teams on 100. It runs ScoreRound and takes the response the
 * controller queued.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ru.evrevex.spades;
using ru.evrevex.spades.controllers;
using ru.evrevex.spades.models;

public class CoreTests
{
	[Fact]
	public void ViewResultReachesActiveLogicAndIsRebroadcastWithUnderscore()
	{
		var host = new TestHost();
		// Builds a minimal deck scene: a card prefab with an animation and an image, a DeckView
		// with four hand positions, and its DeckAssigner.
		GameObject prefab = new GameObject("FlatCard");
		FlatCardView flat = prefab.AddComponent<FlatCardView>();
		flat.animation = prefab.AddComponent<Animation>();
		flat.mainSpr = prefab.AddComponent<Image>();
		GameObject deck = new GameObject("Deck");
		DeckView view = deck.AddComponent<DeckView>();
		view.cardPrefab = prefab;
		view.container = deck.transform;
		view.positionsInHand = Enumerable.Range(0, 4).Select(i => new GameObject("pos" + i).transform).ToArray();
		deck.AddComponent<DeckAssigner>();
		// One frame is run so the new components have had a frame before the button is sent.
		Engine.RunFrames(1);

		// DeckView's EventOnDeckGenerateCompleted comes to SingleGameStart as end_deck_generate.
		host.Send("btn_single_game");
		Assert.True(host.RunUntil(() => host.ActiveName == "Deal"));

		// EventOnDrawCompleted is re-broadcast to every listener as _on_show_hand.
		Assert.True(host.RunUntil(() => host.Events("_on_show_hand").Count == 1));
	}

	[Fact]
	public void LinesAreRoutedByPrefixAndTheOldLogicExitsBeforeTheNewEnters()
	{
		GameObject lobby = null;
		// The canvases are made in beforeStart, so CanvasAssigner already exists when the program
		// starts.
		var host = new TestHost(beforeStart: () => {
			var go = new GameObject("Canvases");
			lobby = new GameObject("lobby");
			go.AddComponent<CanvasView>().canvases = new[] { lobby, new GameObject("game") };
			go.AddComponent<CanvasAssigner>();
		});
		host.Send("btn_show_page", new object[] { 1 });

		// Events are cleared so that the order check below covers only this change of logic.
		host.Screen.Events.Clear();
		host.Send("btn_back_to_previous");
		Assert.Equal("Lobby", host.ActiveName);
		var names = host.Screen.Events.Select(e => e.EventName).ToList();
		// The old page's exit event must come before the lobby's init event.
		Assert.True(names.IndexOf("on_shop_hide") < names.IndexOf("on_photon_controller_init"));

		// The lobby canvas shown answers end_canvas_activated, which the lobby takes.
		lobby.SetActive(false);
		host.Screen.Events.Clear();
		host.Controller.SetActiveLogic("Lobby");
		Assert.True(lobby.activeSelf);
		Assert.Single(host.Events("on_show_page_fast"));
		// A failed connection queues a reconnect request.
		host.Screen.Send("photon_connected", new object[] { false });
		Assert.Equal("reconnect", host.Controller.photonRequestQueue.Last().Cmd);
		// An ERR answer to init leaves Lobby active.
		host.Send("response_jsonrpc", LitJson.JsonMapper.ToObject("{\"cmd\":\"init\",\"status\":\"ERR\"}"));
		Assert.Equal("Lobby", host.ActiveName);
	}

	static SpadesController Rules(TestHost host)
	{
		host.Send("btn_single_game");
		// A fresh Round is set so the rule calls do not depend on the game that was just started.
		host.Controller.round = new Round();
		return host.Controller.spadesController;
	}

	static List<Card> Cards(params string[] ids)
	{
		return ids.Select(x => new Card(x)).ToList();
	}

	[Fact]
	public void LegalCardsFollowSuitAndWaitForSpadesToBreak()
	{
		var host = new TestHost();
		var rules = Rules(host);
		// Four empty containers for seats 1 to 4; only seat 4's hand is filled.
		Dictionary<int, LogicContainer> containers = Enumerable.Range(1, 4).ToDictionary(i => i, i => new LogicContainer(new List<Card>()));
		containers[4].HandCards = Cards("2s", "Kh", "3h", "As");

		// Spades are not broken and seat 4 leads with no lead suit, so only the two hearts may be
		// led.
		host.Controller.SpadesBroken = false;
		rules.Play(4, containers[4], containers, new Book { leader = 4 }, 4, string.Empty);
		Assert.Equal(new List<string> { "Kh", "3h" }, host.Events("on_set_active_cards_in_hand").Last().Args[1]);

		// A diamond was led and seat 4 holds none, so all four cards are legal.
		rules.Play(4, containers[4], containers, new Book { leader = 1, player1_card = "5d" }, 1, "d");
		Assert.Equal(4, ((List<string>)host.Events("on_set_active_cards_in_hand").Last().Args[1]).Count);

		// A heart was led, so seat 4 must follow with its hearts.
		rules.Play(4, containers[4], containers, new Book { leader = 1, player1_card = "5h" }, 1, "h");
		Assert.Equal(new List<string> { "Kh", "3h" }, host.Events("on_set_active_cards_in_hand").Last().Args[1]);

		containers[4].HandCards = Cards("2s", "As");
		// A hand of only spades may lead a spade even before spades are broken.
		rules.Play(4, containers[4], containers, new Book { leader = 4 }, 4, string.Empty);
		Assert.Equal(2, ((List<string>)host.Events("on_set_active_cards_in_hand").Last().Args[1]).Count);
	}

	[Fact]
	public void BookGoesToHighestSpadeElseHighestOfLedSuit()
	{
		var host = new TestHost();
		var rules = Rules(host);
		// In the first book seat 2 leads hearts and seat 1's club cannot win, so the queen of
		// hearts takes it for seat 3. In the second book seat 4's spade wins over every heart.
		// Responses are queued in that order.
		rules.ScoreBook(new Book { leader = 2, player1_card = "Ac", player2_card = "9h", player3_card = "Qh", player4_card = "2h" });
		rules.ScoreBook(new Book { leader = 2, player1_card = "Ah", player2_card = "9h", player3_card = "Qh", player4_card = "2s" });
		Assert.Equal(3, host.Controller.scoreBookResponseQueue.Dequeue().winnerId);
		Assert.Equal(4, host.Controller.scoreBookResponseQueue.Dequeue().winnerId);
	}

	static ScoreRoundResponse Score(SpadesController rules, TestHost host, int[] bids, int[] taken, int bags1 = 0, int bags2 = 0)
	{
		var round = new Round { player1_bid = bids[0], player2_bid = bids[1], player3_bid = bids[2], player4_bid = bids[3],
			player1_taken = taken[0], player2_taken = taken[1], player3_taken = taken[2], player4_taken = taken[3] };
		// Both teams start on 100, so each score below is 100 plus the round points.
		var game = new Game { gameType = GameTypes.SINGLE, team1_score = 100, team2_score = 100, team1_bags = bags1, team2_bags = bags2 };
		rules.ScoreRound(round, game);
		return host.Controller.scoreRoundResponseQueue.Dequeue();
	}

	[Fact]
	public void RoundScoresBidsNilBlindNilAndTenBags()
	{
		var host = new TestHost();
		var rules = Rules(host);

		// Team 1 bids 3 + 2 and takes 6: 50 and a bag; team 2 bids 4 + 3 and takes 3 + 4: 70.
		var made = Score(rules, host, new[] { 3, 4, 2, 3 }, new[] { 4, 3, 2, 4 });
		Assert.Equal(new[] { 51, 151, 1 }, new[] { made.team1_round_points, made.team1_score, made.team1_bags });
		Assert.Equal(new[] { 70, 170 }, new[] { made.team2_round_points, made.team2_score });
		// Team 1 bids 5 + 3 = 8 and takes only 7, so it loses 80; team 2 bids 7 and takes 6, so it
		// loses 70.
		var set = Score(rules, host, new[] { 5, 4, 3, 3 }, new[] { 4, 4, 3, 2 });
		Assert.Equal(-80, set.team1_round_points);
		Assert.Equal(-70, set.team2_round_points);

		// Seat 4 nil made (100), seat 1 blind nil lost (-200, its book a bag); partners take their bids.
		var nil = Score(rules, host, new[] { -1, 5, 6, 0 }, new[] { 1, 6, 6, 0 });
		Assert.Equal(new[] { -200, 100 }, new[] { nil.player1_bonus, nil.player4_bonus });
		Assert.Equal(60 + 1 - 200, nil.team1_round_points);
		Assert.Equal(50 + 1 + 100, nil.team2_round_points);

		// Two bags on top of nine cost 100 and leave one.
		var bags = Score(rules, host, new[] { 3, 3, 3, 3 }, new[] { 4, 3, 4, 2 }, bags1: 9);
		Assert.Equal(new[] { -100, 1 }, new[] { bags.team1_10bag_penalty, bags.team1_bags });
		Assert.Equal(100 + 62 - 100, bags.team1_score);
	}

	[Fact]
	public void ComputerAlwaysPlaysALegalCard()
	{
		var host = new TestHost();
		UnityEngine.Random.InitState(5);
		SingleGameTests.PlaySeatFour(host);
		int plays = 0;
		bool broken = false;
		// broken is reset at each new deal and set whenever any seat plays a spade; seat 4's own
		// plays arrive through on_add_player_card_to_book.
		host.Screen.Replies["on_cards_draw"] = e => { broken = false; return new object[] { "end_cards_draw" }; };
		host.Screen.Replies["on_add_player_card_to_book"] = e => { broken |= ((CardView)e.Args[1]).model.Suit == "s"; return new object[] { "end_add_card_to_book" }; };
		host.Screen.Replies["on_add_card_to_book"] = e => {
			int seat = (int)e.Args[0];
			Card card = new Card((string)e.Args[1]);
			var c = host.Controller.playLogicContainer;
			// The played card is added back to the seat's hand, so the check sees the hand as it
			// was when the card was chosen.
			var hand = host.Controller.hands[seat].Select(x => new Card(x)).Concat(new[] { card }).ToList();
			// A leader may lead a spade only once spades are broken or when it holds nothing else;
			// a follower holding the led suit must play it.
			if (seat == c.leader)
				Assert.True(card.Suit != "s" || broken || hand.All(x => x.Suit == "s"));
			else if (hand.Any(x => x.Suit == c.leadSuit))
				Assert.Equal(c.leadSuit, card.Suit);
			broken |= card.Suit == "s";
			plays++;
			return new object[] { "end_add_card_to_book" };
		};
		host.Send("btn_single_game");
		Assert.True(host.RunUntil(() => host.Controller.scoreRoundInfoList != null && host.Controller.scoreRoundInfoList.Count == 2));
		// Two rounds of 13 books, each with three computer seats playing, give 2 × 13 × 3 = 78
		// plays; seat 4's plays are not counted here.
		Assert.Equal(78, plays);
	}
}
