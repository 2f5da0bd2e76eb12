/*
 * Rebuilds the four hands from a sync snapshot. Each seat gets as many card ids as cardsCount
 * gives for its server index, then seat 4's ids are replaced with the real handCards. It also
 * resets the round, the spades flag and the logic containers, optionally shows the hand, and
 * refreshes the score display.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.helpers;

public class SyncMultiplayerDeal
{
    public SyncMultiplayerDeal(MainGameController mgc, string[] handCards,
        int[] cardsCount, bool showHand = true)
    {
        Camera.main.fieldOfView = 1;

        List<string> deck = DeckFactory.CreateOnlineStringDeck();

        Dictionary<int, List<string>> hands = new Dictionary<int, List<string>>();

        for (int a = 0; a < 4; a++)
        {
            int index = MainSettings.AltIndexTranslator(a, PhotonNetwork.player.ID);
            int count = cardsCount[index];

            Debug.Log("index = " + index + " count = " + count);

            // Every seat takes from the start of the same fresh deck, so the seats hold
            // overlapping ids until seat 4 is overwritten below.
            hands[a + 1] = deck.Take(count).ToList();
        }

        // handCards needs at least as many entries as seat 4's count, or the indexing throws.
        for (int a = 0; a < hands[4].Count; a++)
        {
            hands[4][a] = handCards[a];
        }

        mgc.hands = hands;

        // This new round is the one that SyncMultiplayerBidding.RefreshBids writes bids into.
        mgc.round = new ru.evrevex.spades.models.Round();
        mgc.SpadesBroken = false;

        mgc.logicContainers = new Dictionary<int, ru.evrevex.spades.models.LogicContainer
        >();

        if (showHand)
        {
            mgc.DoGlobalEvent(this, "_on_show_hand");
        }

        mgc.DoGlobalEvent(this, "on_refresh_score_info",
            mgc.game.team1_score, mgc.game.team2_score, mgc.game.team1_bags,
            mgc.game.team2_bags);
    }
}
