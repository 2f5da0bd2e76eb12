/*
 * Restores the bidding stage of a saved single game and picks where play resumes. The constructor
 * loads the bid logic container, rebuilds every seat's hand and redraws the taken/bid counts. It
 * then switches to Bidding with "sync" while any bid is missing, or to Playing once all four bids
 * exist.
 */
using System.Linq;
using System.Collections.Generic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class SyncBidding
{
	public SyncBidding(MainGameController mgc, bool changeLogic, bool showHand = true)
	{
		mgc.bidLogicContainer = mgc.LoadSingleGame_BID_LOGIC_CONTAINER();
		
		RefreshHands(mgc);
		RefreshBids(mgc);

		// A null bid marks a seat that has not bid yet.
		if(!mgc.round.player1_bid.HasValue || !mgc.round.player2_bid.HasValue || !mgc.round.player3_bid.HasValue || !mgc.round.player4_bid.HasValue)
		{
			// While bidding, seat 4's hand is redrawn only if it was already revealed or that seat
			// bid -1.
			if(mgc.bidLogicContainer.isShowedPlayerCard || mgc.round.player4_bid == -1)
			{
				mgc.DoGlobalEvent(this, "on_fast_refresh_hand", mgc.logicContainers[4].HandCards);
			}
			
			if(showHand)
			{
				mgc.DoGlobalEvent(this, "_on_show_hand");
			}
			
			if (changeLogic)
			{
				mgc.SetActiveLogic("Bidding", "sync");
			}
		}
		else
		{
			mgc.DoGlobalEvent(this, "on_fast_refresh_hand", mgc.logicContainers[4].HandCards);
			
			if(showHand)
			{
				mgc.DoGlobalEvent(this, "_on_show_hand");
			}
			
			if (changeLogic)
			{
				mgc.SetActiveLogic("Playing");
			}
		}
	}

	public void RefreshHands(MainGameController mgc)
	{
		
		// Saved hands are keyed 1 to 4, like logicContainers. Only seat 4's hand is sorted, by
		// suit in the order diamonds, clubs, hearts, spades, then by ascending Rank.
		for(int i = 1; i <= 4; ++i)
		{
			List<Card> cards = mgc.hands[i].Select(x => new Card(x)).ToList();
			
			if(i == 4)
			{
				List<Card> diamonds = cards.Where(x => x.Suit == "d").OrderBy(x => x.Rank).ToList();
				List<Card> clubs = cards.Where(x => x.Suit == "c").OrderBy(x => x.Rank).ToList();
				List<Card> hearts = cards.Where(x => x.Suit == "h").OrderBy(x => x.Rank).ToList();
				List<Card> spades = cards.Where(x => x.Suit == "s").OrderBy(x => x.Rank).ToList();
				List<Card> sortedCards = new List<Card>();

				foreach(Card card in diamonds)
					sortedCards.Add(card);

				foreach(Card card in clubs)
					sortedCards.Add(card);

				foreach(Card card in hearts)
					sortedCards.Add(card);

				foreach(Card card in spades)
					sortedCards.Add(card);

				mgc.logicContainers[i].HandCards = sortedCards;
			}
			else
				mgc.logicContainers[i].HandCards = cards;
		}
	}

	public void RefreshBids(MainGameController mgc)
	{
		for (int i = 0; i < 4; ++i)
		{
			// Index i is panel 0 to 3 and reads player i+1's fields. A seat with a null bid sends
			// no event, so its panel keeps its current text.
			int? bid = 0;
			int? taken = 0;
			
			switch (i)
			{
				case 0:
					bid = mgc.round.player1_bid;
					taken = mgc.round.player1_taken;
					break;
				case 1:
					bid = mgc.round.player2_bid;
					taken = mgc.round.player2_taken;
					break;
				case 2:
					bid = mgc.round.player3_bid;
					taken = mgc.round.player3_taken;
					break;
				case 3:
					bid = mgc.round.player4_bid;
					taken = mgc.round.player4_taken;
					break;
			}

			if(bid != null)
			{
				string bidString = bid.ToString();
				// A bid of -1 shows as "00": for example, taken 2 with bid 4 gives "2/4", and
				// taken 0 with bid -1 gives "0/00".
				if (bid == -1) { bidString = "00"; }
				mgc.DoGlobalEvent(this, "on_refresh_bid_count", i, "" + taken + "/" + bidString, string.Empty);
			}
		}		
	}
}
