/*
 * Rebuilds bidding state after a resync. The constructor makes sure a bid container exists, stores
 * the current seat, turns each seat's hand in mgc.hands into a LogicContainer, and copies bids and
 * taken counts into mgc.round while raising label events. It relies on SyncMultiplayerDeal having
 * just filled mgc.hands for seats 1 to 4 and replaced mgc.round and mgc.logicContainers.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class SyncMultiplayerBidding
{
    public SyncMultiplayerBidding(ru.evrevex.spades.MainGameController mgc,int[] bids, int[] takens, int currentIndex,
        bool showHand = true)
    {
        // The container is created only once, so isShowedPlayerCard is set to false only on
        // creation; an existing container keeps its value.
        if (mgc.bidLogicContainer == null)
        {
            mgc.bidLogicContainer = new BidLogicContainer();
            mgc.bidLogicContainer.isShowedPlayerCard = false;
        }

        mgc.bidLogicContainer.currentIndex = currentIndex;

        RefreshHands(mgc);
        RefreshBids(mgc, bids,takens);
    }

    public void RefreshHands(MainGameController mgc)
    {
        // Seats are 1 to 4 and only seat 4, the local hand, is sorted: diamonds, then clubs,
        // hearts and spades, each by ascending Rank. Cards whose Suit is none of those four
        // strings are left out of seat 4, while the other seats keep the order they were dealt in.
        for (int a = 1; a <= 4; a++)
        {
            List<Card> hand = mgc.hands[a].Select(x => new Card(x)).ToList();

            if (a == 4)
            {
                List<Card> diamond_hand = hand.Where(x => x.Suit == "d").OrderBy(x => x.Rank)
                    .ToList();
                List<Card> clubs_hand = hand.Where(x => x.Suit == "c").OrderBy(x => x.Rank)
                    .ToList();
                List<Card> hearts_hand = hand.Where(x => x.Suit == "h").OrderBy(x => x.Rank)
                    .ToList();
                List<Card> spades_hand = hand.Where(x => x.Suit == "s").OrderBy(x => x.Rank)
                    .ToList();
                List<Card> sort_hand = new List<Card>();

                foreach (Card card in diamond_hand)
                {
                    sort_hand.Add(card);
                }

                foreach (Card card in clubs_hand)
                {
                    sort_hand.Add(card);
                }

                foreach (Card card in hearts_hand)
                {
                    sort_hand.Add(card);
                }

                foreach (Card card in spades_hand)
                {
                    sort_hand.Add(card);
                }

                LogicContainer container = new LogicContainer(sort_hand) {PlayerId = a};
                mgc.logicContainers[a] = container;
            }
            else
            {
                LogicContainer container = new LogicContainer(hand) {PlayerId = a};
                mgc.logicContainers[a] = container;
            }
        }
    }

    /// <summary>
    /// Uses the same seat mapping and label rules as RefreshBids in SyncMultiplayer: -1 is shown as
    /// "00", -2 gives "-/-", and anything else gives "taken/bid".
    /// </summary>
    public void RefreshBids(MainGameController mgc, int[] bids, int[] takens)
    {
        for (int a = 0; a < 4; a++)
        {
            int index = MainSettings.AltIndexTranslator(a, PhotonNetwork.player.ID);
            Debug.Log(index);
            int bidCount = bids[index];
            int takenCount = takens[index];

            switch (a)
            {
                case 0:
                    mgc.round.player1_bid = bidCount;
                    mgc.round.player1_taken = takenCount;
                    break;
                case 1:
                    mgc.round.player2_bid = bidCount;
                    mgc.round.player2_taken = takenCount;
                    break;
                case 2:
                    mgc.round.player3_bid = bidCount;
                    mgc.round.player3_taken = takenCount;
                    break;
                case 3:
                    mgc.round.player4_bid = bidCount;
                    mgc.round.player4_taken = takenCount;
                    break;
            }

            string bidLabel = bidCount.ToString();

            if (bidCount == -1)
            {
                bidLabel = "00";
            }

            if (bidCount == -2)
            {
                mgc.DoGlobalEvent(this,
                    "on_refresh_bid_count", a, "-/-", string.Empty);
            }
            else
            {
                mgc.DoGlobalEvent(this,
                    "on_refresh_bid_count", a,
                    takenCount + "/" + bidLabel,
                    string.Empty);
            }
        }
    }
}
