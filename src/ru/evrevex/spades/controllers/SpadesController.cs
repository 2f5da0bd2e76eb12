using System;
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.spades.ai;
using ru.evrevex.spades.helpers;
using ru.evrevex.spades.models;

namespace ru.evrevex.spades.controllers
{
	/// <summary>
	/// The rules of a single game and its computer players (seats 1..3). Seat 4 is asked through the
	/// UI. Every answer goes into the controller's response queues, which the logic states read. In
	/// an online game the server fills those queues, and only seat 4 is asked here.
	/// </summary>
	public class SpadesController
	{
		MainGameController controller;

		public SpadesController(MainGameController controller)
		{
			this.controller = controller;
		}

		bool IsSingle
		{
			get { return controller.game.gameType == GameTypes.SINGLE; }
		}

		bool IsOnline
		{
			get { return controller.game.gameType == GameTypes.ONLINE; }
		}

		public void Draw()
		{
			if (!IsSingle)
				return;

			List<string> deck = DeckFactory.CreateStringDeck();
			for (int i = deck.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				string card = deck[i];
				deck[i] = deck[j];
				deck[j] = card;
			}

			var hands = new Dictionary<int, List<string>>();
			for (int i = 1; i <= 4; i++)
				hands[i] = deck.Skip((i - 1) * 13).Take(13).ToList();

			controller.drawResponseQueue.Enqueue(new DrawResponse() { deck = hands });
		}

		/// <summary>
		/// Seat 4 chooses blind nil or seeing its cards, unless blind nil is switched off in a single
		/// game; the computer always looks at its cards.
		/// </summary>
		public void Blind(int playerId)
		{
			if (playerId == 4)
			{
				if (IsSingle && !controller.gameOptions.singleGameBlindNil)
					controller.Do("btn_see_cards");
				else
					controller.DoGlobalEvent(this, "on_show_type_bid_panel", 15f, IsOnline);
			}
			else if (IsSingle)
			{
				controller.blindResponseQueue.Enqueue(new BlindResponse() { playerId = playerId, blind = false });
			}
		}

		public void Deal(int playerId, List<string> hand)
		{
			if (playerId == 4)
			{
				controller.DoGlobalEvent(this, "on_show_count_bid_panel", 15f, IsOnline);
			}
			else if (IsSingle)
			{
				int bid = new BidLogic().Bid(hand.Select(x => new Card(x)).ToList());
				controller.dealResponseQueue.Enqueue(new DealResponse() { playerId = playerId, bid = bid });
			}
		}

		/// <summary>
		/// Seat 4 gets its legal cards made active; a computer seat plays one of its legal cards.
		/// </summary>
		public void Play(int playerId, LogicContainer container, Dictionary<int, LogicContainer> containers, Book book, int leader, string leadSuit)
		{
			List<Card> legal = LegalCards(container.HandCards, leadSuit, controller.SpadesBroken);

			if (playerId == 4)
			{
				controller.DoGlobalEvent(this, "on_set_active_cards_in_hand", true, legal.Select(x => x.CardId).ToList());
				return;
			}

			if (!IsSingle)
				return;

			Card card = ChooseCard(playerId, container, legal, book, leadSuit);
			container.HandCards.Remove(card);
			controller.playResponseQueue.Enqueue(new PlayResponse() { playerId = playerId, card = card.CardId });
		}

		public void ScoreBook(Book book)
		{
			if (!IsSingle)
				return;

			controller.scoreBookResponseQueue.Enqueue(new ScoreBookResponse() { winnerId = Winner(book) });
		}

		/// <summary>
		/// A seat keeps nothing of a finished book.
		/// </summary>
		public void Book(LogicContainer container, Book book)
		{
		}

		/// <summary>
		/// Team 1 is seats 1 and 3, team 2 seats 2 and 4. A team that takes its bid scores ten a
		/// book bid plus one a bag; a set team loses ten a book bid. Nil scores 100 and blind nil 200,
		/// won or lost; a nil bidder's books count as its team's bags. Ten bags cost 100.
		/// </summary>
		public void ScoreRound(Round round, Game game)
		{
			if (!IsSingle)
				return;

			int[] bids = { 0, round.player1_bid.Value, round.player2_bid.Value, round.player3_bid.Value, round.player4_bid.Value };
			int[] taken = { 0, round.player1_taken, round.player2_taken, round.player3_taken, round.player4_taken };
			int[] bonus = new int[5];
			int[] points = new int[3];
			int[] bags = { 0, game.team1_bags, game.team2_bags };
			int[] penalty = new int[3];

			for (int team = 1; team <= 2; team++)
			{
				int bid = 0, books = 0, roundBags = 0;

				foreach (int seat in new[] { team, team + 2 })
				{
					if (bids[seat] > 0)
					{
						bid += bids[seat];
						books += taken[seat];
					}
					else
					{
						int value = bids[seat] == 0 ? 100 : 200;
						bonus[seat] = taken[seat] == 0 ? value : -value;
						roundBags += taken[seat];
					}
				}

				if (books >= bid)
				{
					roundBags += books - bid;
					points[team] = bid * 10 + roundBags;
				}
				else
				{
					points[team] = -bid * 10 + roundBags;
				}
				points[team] += bonus[team] + bonus[team + 2];

				bags[team] += roundBags;
				if (bags[team] >= 10)
				{
					bags[team] -= 10;
					penalty[team] = -100;
				}
			}

			controller.scoreRoundResponseQueue.Enqueue(new ScoreRoundResponse()
			{
				team1_score = game.team1_score + points[1] + penalty[1],
				team2_score = game.team2_score + points[2] + penalty[2],
				team1_bags = bags[1],
				team2_bags = bags[2],
				player1_bonus = bonus[1],
				player2_bonus = bonus[2],
				player3_bonus = bonus[3],
				player4_bonus = bonus[4],
				team1_round_points = points[1],
				team2_round_points = points[2],
				team1_10bag_penalty = penalty[1],
				team2_10bag_penalty = penalty[2]
			});
		}

		/// <summary>
		/// The leader may not lead spades before they are broken unless the hand holds only spades;
		/// the others follow the led suit when they can.
		/// </summary>
		public static List<Card> LegalCards(List<Card> hand, string leadSuit, bool spadesBroken)
		{
			List<Card> legal;
			if (string.IsNullOrEmpty(leadSuit))
				legal = spadesBroken ? hand : hand.Where(x => x.Suit != "s").ToList();
			else
				legal = hand.Where(x => x.Suit == leadSuit).ToList();

			return legal.Count > 0 ? legal : hand;
		}

		/// <summary>
		/// The highest spade takes the book, else the highest card of the suit its leader led.
		/// </summary>
		public static int Winner(Book book)
		{
			Dictionary<int, string> cards = BookCards(book);
			string leadSuit = new Card(cards[book.leader]).Suit;

			return cards.OrderByDescending(x => Strength(new Card(x.Value), leadSuit)).First().Key;
		}

		static int Strength(Card card, string leadSuit)
		{
			if (card.Suit == "s")
				return 100 + card.Rank;

			return card.Suit == leadSuit ? card.Rank : 0;
		}

		static Dictionary<int, string> BookCards(Book book)
		{
			var cards = new Dictionary<int, string>();
			string[] played = { book.player1_card, book.player2_card, book.player3_card, book.player4_card };
			for (int i = 0; i < 4; i++)
				if (played[i] != null)
					cards[i + 1] = played[i];

			return cards;
		}

		/// <summary>
		/// A nil bidder plays its highest card that does not take the book; a team that still needs
		/// books plays its lowest card that takes it; otherwise the lowest legal card.
		/// </summary>
		Card ChooseCard(int playerId, LogicContainer container, List<Card> legal, Book book, string leadSuit)
		{
			List<Card> low = legal.OrderBy(x => x.Suit == "s").ThenBy(x => x.Rank).ToList();
			Dictionary<int, string> played = BookCards(book);

			Func<Card, bool> takes = card => {
				if (played.Count == 0)
					return false;
				string suit = string.IsNullOrEmpty(leadSuit) ? card.Suit : leadSuit;
				int best = played.Values.Max(x => Strength(new Card(x), suit));
				return Strength(card, suit) > best;
			};

			if (container.PlayerBid <= 0)
			{
				Card safe = low.LastOrDefault(x => !takes(x) && played.Count > 0);
				return safe ?? low.First();
			}

			if (TeamTaken(playerId) < container.PlayerBid + Math.Max(container.PartnerBid, 0))
			{
				if (played.Count == 0)
					return low.Last();

				Card winning = low.FirstOrDefault(takes);
				if (winning != null)
					return winning;
			}

			return low.First();
		}

		int TeamTaken(int playerId)
		{
			Round r = controller.round;
			return playerId % 2 == 1 ? r.player1_taken + r.player3_taken : r.player2_taken + r.player4_taken;
		}
	}
}
