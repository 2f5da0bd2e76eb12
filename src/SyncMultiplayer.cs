/*
 * Handles the reconnect-and-resync step of an online spades game. On entry it shows a loader panel
 * and queues a reconnect-and-rejoin request, then reacts to Photon events passed to Photon. A
 * failed connection queues the reconnect again, and an error response leaves the room and switches
 * to LeaveGame. A game-over event only records its reason. A sync response is unpacked from a
 * byte-keyed Photon Hashtable: if the server's last command id lags too far behind, pending
 * commands are resent and the earlier logic resumes, otherwise Sync applies the snapshot through
 * the deal, bidding, playing and score helpers and picks the next logic.
 */
using System.Collections;
using ru.evrevex.spades;
using UnityEngine;

public class
    SyncMultiplayer : ru.evrevex.spades.SpadesUnityLogicAdvanced
{
    /// <summary>
    /// Logic to resume after a resend, taken from OnEnter's first argument; it stays empty when no
    /// argument is passed.
    /// </summary>
    string logicName;
    /// <summary>
    /// Set by a photon_game_over event and read by Sync's state 4 branch, so it only affects that
    /// branch if the event arrives before the sync response; OnEnter resets it.
    /// </summary>
    string reason;

    /// <summary>
    /// Both fields are reset on every entry so values from an earlier visit do not carry over; a
    /// non-string first argument makes the cast throw.
    /// </summary>
    public override void OnEnter(params object[] args)
    {
        logicName = string.Empty;
        reason = string.Empty;

        if (args.Length > 0)
        {
            logicName = (string) args[0];
        }

        Debug.Log(logicName);

        // The loader panel shown here is hidden again in OnExit.
        ParentAdvanced.DoGlobalEvent(this, "on_show_system_loader_panel",
            "RECONNECTING...");

        // The result of this request comes back through Photon as a photon_connected event.
        Controller.photonRequestQueue.Enqueue(new ReconnectAndRejoinRequestCmd(Controller));
    }

    /// <summary>
    /// args[0] is the event name and, where a case reads it, args[1] is an object[] payload that
    /// the case unpacks in place of args.
    /// </summary>
    public override void Photon(params object[] args)
    {
        Debug.Log(" >> " + (string) args[0]);
        string eventName = (string) args[0];
        switch (eventName)
        {
            case "photon_connected":

                // The payload's first element is a success flag; each false result queues another
                // reconnect, so retries repeat for as long as connecting fails.
                args = args[1] as object[];

                if (!(bool) args[0])
                {
                    Controller.photonRequestQueue.Enqueue(new
                        ReconnectAndRejoinRequestCmd(Controller));
                }


                break;

            case "photon_error_response":
                // The leave request is queued before the logic switch, so it is already pending
                // when LeaveGame becomes active.
                Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
                Controller.SetActiveLogic("LeaveGame", "key");
                break;

            case "photon_sync_response":
                args = args[1] as object[];
                // Each byte key holds one field of the snapshot: keys 0, 1, 3, 7, 8 and 9 hold
                // arrays, 2 holds the state, 4 to 6 hold seats, 11 the timer, 12 and 13 the lead
                // suit and spades flag, 14 the round count and 15 the server's last command id.
                ExitGames.Client.Photon.Hashtable syncData = (ExitGames.Client.Photon.Hashtable) args[0];

                string[] handCards = (string[]) syncData[(byte) 0];
                int[] cardsCount = (int[]) syncData[(byte) 1];
                byte state = (byte) syncData[(byte) 2];
                string[] bookCards = (string[]) syncData[(byte) 3];

                int[] bids = (int[]) syncData[(byte) 7];
                int[] takens = (int[]) syncData[(byte) 8];

                // Dealer, leader and current seat are converted with IndexTranslator here, while
                // the per-seat arrays stay in server order and are converted later with
                // AltIndexTranslator.
                Controller.game.dealer = MainSettings.IndexTranslator((int) syncData[(byte) 4], PhotonNetwork.player.ID);
                Controller.game.leader = MainSettings.IndexTranslator((int) syncData[(byte) 5], PhotonNetwork.player.ID);
                int currentIndex =
                    MainSettings.IndexTranslator((int) syncData[(byte) 6], PhotonNetwork.player.ID);

                string leadSuit = (string) syncData[(byte) 12];
                bool spadesBroken = (bool) syncData[(byte) 13];
                int[] scoreRound = (int[]) syncData[(byte) 9];

                int countRound = (int) syncData[(byte) 14];
                int action_timer = (int) syncData[(byte) 11];
                int last_cmdId = (int) syncData[(byte) 15];

                Debug.Log("STATE = " + state);

                Debug.LogError(last_cmdId + " " + Controller.requestCmdCollection.lastCmdId);
                //если команда на сервере не совпадает с входящей командой и последняя команда не выводится окно achievements
                if (last_cmdId < Controller.requestCmdCollection.lastCmdId - 1 && state != 4)
                {
                    // Example: with a local lastCmdId of 10 and a server value of 7, 7 < 9, so
                    // commands 8, 9 and 10 are queued again; a server value of 9 falls through to
                    // Sync, and state 4 always falls through.
                    foreach (ResendRequestCmd command in Controller.requestCmdCollection.commands)
                    {
                        if (command.CmdId > last_cmdId)
                        {
                            Controller.photonRequestQueue.Enqueue(command.Request);
                        }
                    }

                    Debug.Log("LOGIC NAME = " + logicName);
                    // Bid labels are refreshed before resuming the logic named on entry, and the
                    // return skips Sync entirely.
                    RefreshBids(Controller, bids, takens);

                    Controller.SetActiveLogic(logicName, "sync", 15f);
                    return;
                }

                Debug.Log(" + > + < +");

                // The local counter is cleared and then seeded from the server, e.g. a server id
                // of 7 passes 8 to SetLastId.
                Controller.requestCmdCollection.lastCmdId = 0;
                Controller.requestCmdCollection.SetLastId(last_cmdId + 1);

                Sync(state, handCards, cardsCount, bids, takens, currentIndex, bookCards,
                    leadSuit, spadesBroken, scoreRound, countRound, action_timer);
                break;

            case "photon_game_over":

                args = args[1] as object[];

                // Only the reason is stored here; the logic switch that uses it happens in a later
                // Sync.
                reason = (string) args[0];
                break;
        }
    }

    /// <summary>
    /// The state byte selects the branch, and each helper does its work in its constructor. The
    /// deal helper must run before the bidding helper, because it fills Controller.hands and clears
    /// logicContainers, and the bidding helper then reads and rebuilds those.
    /// </summary>
    void Sync(byte state, string[] handCards, int[] cardsCount, int[] bids,
        int[] takens, int currentIndex, string[] bookCards, string leadSuit, bool spadesBroken,
        int[] scoreRound, int countRound, int actionTimer)
    {
        SyncMultiplayerDeal update_deal = null;
        SyncMultiplayerBidding update_bidding = null;
        SyncMultiplayerPlaying update_playing = null;
        SyncMultiplayerScoreRound update_score = null;

        switch (state)
        {
            case 0: //dealing

                update_deal = new SyncMultiplayerDeal(Controller, handCards, cardsCount);
                update_bidding = new SyncMultiplayerBidding(Controller, bids, takens,
                    currentIndex);
                Controller.SetActiveLogic("Bidding", "sync");
                break;

            case 1: //playing

                update_deal = new SyncMultiplayerDeal(Controller, handCards, cardsCount);
                update_bidding = new SyncMultiplayerBidding(Controller, bids, takens,
                    currentIndex);

                // The hand refresh reads logicContainers[4], which the bidding helper has just
                // rebuilt with the sorted local hand.
                Controller.DoGlobalEvent(this, "on_fast_hide_cards", 4);
                Controller.DoGlobalEvent(this, "on_fast_refresh_hand",
                    Controller.logicContainers[4].HandCards);

                update_playing = new SyncMultiplayerPlaying(Controller, currentIndex, bookCards, leadSuit,
                    spadesBroken);

                Controller.SetActiveLogic("Playing", "sync", (float) actionTimer);
                break;

            case 2: //scoreround

                // This branch only logs, so no new logic is activated.
                Debug.LogError("SERVER STATUS INCORRECT");

                break;

            case 3: //gameover

                // If the local round number is past the server's count, the hand is shown and
                // dealing restarts. Otherwise the table is cleared and ScoreRound opens, and the
                // score queue is refilled only while scoreRoundInfoList.Count <= countRound: for
                // example, 2 entries with a count of 2 refills the queue, while 3 entries passes
                // "scoreround" instead.
                if (Controller.game.roundNumber > countRound)
                {
                    Controller.DoGlobalEvent(this, "_on_show_hand");
                    Controller.SetActiveLogic("Deal", "sync");
                }
                else
                {
                    Controller.DoGlobalEvent(this, "on_fast_hide_cards", 4);
                    Controller.DoGlobalEvent(this, "on_refresh_deck");
                    Controller.DoGlobalEvent(this, "on_refresh_hand");

                    if (Controller.scoreRoundInfoList.Count <= countRound)
                    {
                        update_score = new SyncMultiplayerScoreRound(Controller, scoreRound);

                        Controller.SetActiveLogic("ScoreRound");
                    }
                    else
                    {
                        Controller.SetActiveLogic("ScoreRound", "scoreround");
                    }
                }
                break;

            case 4: //achievements
                Debug.Log(">> ach count = " + Controller.achievements.Count);
                // A surrender goes straight to GameOver. Pending achievements take the same
                // ScoreRound path as state 3 but pass "gameover", and with no achievements the
                // logic moves to FillRoom.
                if (reason == "surrender")
                {
                    Controller.SetActiveLogic("GameOver", "key");
                }
                else
                {
                    if (Controller.achievements.Count > 0)
                    {
                        Controller.DoGlobalEvent(this, "on_fast_hide_cards", 4);
                        Controller.DoGlobalEvent(this, "on_refresh_deck");
                        Controller.DoGlobalEvent(this, "on_refresh_hand");

                        if (Controller.scoreRoundInfoList.Count <= countRound)
                        {
                            update_score = new SyncMultiplayerScoreRound(Controller, scoreRound);

                            Controller.SetActiveLogic("ScoreRound");
                        }
                        else
                        {
                            Controller.SetActiveLogic("ScoreRound", "gameover");
                        }
                    }
                    else
                    {
                        Debug.Log(" >>> " +
                                  PhotonNetwork.player.customProperties["ready"]);

                        Controller.SetActiveLogic("FillRoom", "sync");
                    }
                }


                break;
        }
    }

    /// <summary>
    /// For each local seat a from 0 to 3, AltIndexTranslator picks the server index, its bid and
    /// taken values go into player{a+1}, and a label event is raised. A bid of -1 is shown as "00"
    /// and a bid of -2 as "-/-". Example: taken 3 and bid 4 gives "3/4", and taken 2 with bid -1
    /// gives "2/00".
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

    /// <summary>
    /// Hides the loader panel that OnEnter showed.
    /// </summary>
    public override void OnExit(params object[] args)
    {
        ParentAdvanced.DoGlobalEvent(this,
            "on_hide_system_loader_panel");
    }
}
