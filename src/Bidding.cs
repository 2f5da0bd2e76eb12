/*
 * Runs the bidding phase of a four-seat spades round, with seats numbered 1 to 4 and seat 4
 * answering through buttons. A fresh entry builds a LogicContainer per seat from Controller.hands,
 * resets every seat's bid label and starts the turn of the seat at Controller.game.leader. Each
 * turn goes Bid, then spadesController.Blind; its BlindResponse, drained in OnUpdate, either
 * records a blind nil or calls Deal, whose DealResponse is recorded by SetBid. SetBid moves
 * currentIndex to the next seat, and the "end_refresh_bid_count" callback then starts that seat's
 * turn. Once the turn returns to the leader, each container is filled with the round's bids and
 * "Playing" becomes active.
 */
using UnityEngine;
using System.Collections.Generic;
using ru.evrevex.spades.models;
using ru.evrevex.spades;
using System.Linq;

/// <summary>
/// Holds the bidding cursor on Controller, so a later OnEnter with arguments can resume it:
/// currentIndex is the seat on turn (1..4), and isShowedPlayerCard records that seat 4 chose to
/// look at its cards instead of bidding blind.
/// </summary>
public class BidLogicContainer {
    public BidLogicContainer() { }

    public int currentIndex { get; set; }
    public bool isShowedPlayerCard { get; set; } 
}

public class Bidding : SpadesUnityLogicAdvanced {

    /// <summary>
    /// Gates the queue draining in OnUpdate; set on every OnEnter and again by "end_cards_flip".
    /// </summary>
    bool isUpdate = false;

    /// <summary>
    /// Sent as the third argument of every "on_refresh_timer" event; a fresh entry resets it to 20.
    /// </summary>
    private float timerStartCount = 20f;

    public override void OnEnter(params object[] args)
    {  
        isUpdate = true;
        Controller.LogicName = "Bidding";

        // No arguments means a new bidding round and rebuilds all state; any arguments means
        // resuming with the existing bidLogicContainer and logic containers.
        if (args.Length == 0)
        {
            timerStartCount = 20;

            Controller.bidLogicContainer = new BidLogicContainer();
            Controller.bidLogicContainer.currentIndex = Controller.game.leader;
            Controller.bidLogicContainer.isShowedPlayerCard = false;

            // Seats are 1-based here, while the UI events below take the zero-based index i-1.
            for (int i = 1; i <= 4; i++)
            {
                var hand = Controller.hands[i].Select(x => new Card(x)).ToList();

                if (i == 4) // Сортировка выбранного (четвертого) игрока
                {
                    // The four suit lists are concatenated as diamonds, clubs, hearts, spades,
                    // each ascending by Rank; e.g. s2, d9, c3, d4 becomes d4, d9, c3, s2. A card
                    // whose Suit is none of these four codes is left out of seat 4's container.
                    List<Card> diamonds = hand.Where(x => x.Suit == "d").OrderBy(x => x.Rank).ToList();
                    List<Card> clubs = hand.Where(x => x.Suit == "c").OrderBy(x => x.Rank).ToList();
                    List<Card> hearts = hand.Where(x => x.Suit == "h").OrderBy(x => x.Rank).ToList();
                    List<Card> spades = hand.Where(x => x.Suit == "s").OrderBy(x => x.Rank).ToList();

                    List<Card> reorder = new List<Card>();

                    foreach (Card card in diamonds) {
                        reorder.Add(card);
                    }

                    foreach (Card card in clubs)
                    {
                        reorder.Add(card);
                    }

                    foreach (Card card in hearts)
                    {
                        reorder.Add(card);
                    }

                    foreach (Card card in spades)
                    {
                        reorder.Add(card);
                    }

                    LogicContainer logicContainer = new LogicContainer(reorder);
                    logicContainer.PlayerId = i;

                    Controller.logicContainers[i] = logicContainer;
                }
                else {
                    LogicContainer logicContainer = new LogicContainer(hand);
                    logicContainer.PlayerId = i;

                    Controller.logicContainers[i] = logicContainer;
                }

                // "-/-" marks a seat that has not bid yet.
                this.DoGlobalEvent(this, "on_refresh_bid_count", i-1, "-/-", string.Empty);
            }

            Debug.Log(Controller.bidLogicContainer.currentIndex);
            this.Bid(Controller.bidLogicContainer.currentIndex);
        }
        else
        {
            Debug.Log("CURRENT INDEX = " + Controller.bidLogicContainer.currentIndex);

            // When resuming after seat 4 already chose to see its cards, only the count panel is
            // reopened, with 15 seconds, so the blind choice is not asked again; in every other
            // case the current seat's turn restarts.
            if (Controller.bidLogicContainer.currentIndex == 4 && Controller.bidLogicContainer.isShowedPlayerCard)
            {
                Controller.DoGlobalEvent(this, "on_show_count_bid_panel", 15f, Controller.game.gameType == GameTypes.ONLINE);
            } else {
                this.Bid(Controller.bidLogicContainer.currentIndex);
            }
        }
    }

    public override void OnUpdate(params object[] args)
    {
        // At most one response from each queue is handled per frame, and the blind queue is
        // checked before the deal queue.
        if (Controller.blindResponseQueue.Count > 0 && isUpdate)
        {
            this.BlindResponseResult(Controller.blindResponseQueue.Dequeue());
        }

        if (Controller.dealResponseQueue.Count > 0 && isUpdate)
        {
            this.DealResponseResult(Controller.dealResponseQueue.Dequeue());
        }
    }

    /// <summary>
    /// Seats 1 to 3 get timer index p-1, while seat 4 gets -1. The blind decision for seat p is
    /// then requested, and its result is handled when a BlindResponse reaches blindResponseQueue.
    /// </summary>
    void Bid(int p) {
        if (p != 4)
        {
            this.DoGlobalEvent(this, "on_refresh_timer", p - 1, 20f, timerStartCount, Controller.game.gameType == GameTypes.ONLINE);
        }
        else {
            this.DoGlobalEvent(this, "on_refresh_timer", -1, 20f, timerStartCount, Controller.game.gameType == GameTypes.ONLINE);
        }

        Controller.spadesController.Blind(p);
    }

    void BlindResponseResult(BlindResponse result) {
        // A blind response is recorded at once as bid -1 (blind nil); otherwise the seat's hand
        // goes to Deal to get a numeric bid.
        if (result.blind)
        {
            this.SetBid(result.playerId, -1);
        } else {
            Controller.spadesController.Deal(result.playerId, Controller.hands[result.playerId]);
        }
    }

    void DealResponseResult(DealResponse result)
    {
        this.SetBid(result.playerId, result.bid);
    }

    /// <summary>
    /// Stores the bid for seatId 1..4 on Controller.round; an id outside that range stores nothing
    /// but still advances the turn.
    /// </summary>
    void SetBid(int playerId, int bid) {
        switch (playerId) {
            case 1:
                Controller.round.player1_bid = bid;
                break;
            case 2:
                Controller.round.player2_bid = bid;
                break;
            case 3:
                Controller.round.player3_bid = bid;
                break;
            case 4:
                Controller.round.player4_bid = bid;
                this.DoGlobalEvent(this, "on_hide_type_bid_panel");
                this.DoGlobalEvent(this, "on_hide_count_bid_panel");
                break;
        }

        Debug.Log("Player #" + playerId + " bid " + bid);

        string bidLabel = bid.ToString();

        // Blind nil is shown as "00", so bid 3 shows "0/3" and blind nil shows "0/00".
        if (bid == -1)
        {
            bidLabel = "00";
        }
       

        SaveStatistics(playerId, bid);

        if (Controller.game.gameType == GameTypes.ONLINE) {
            this.DoGlobalEvent(this, "on_refresh_timer", -1, 20f, timerStartCount, Controller.game.gameType == GameTypes.ONLINE);
        }

        // Wraps to the next seat: 4 becomes 5 and then 1. The next turn does not start here but in
        // End, once "on_refresh_bid_count" reports "end_refresh_bid_count".
        Controller.bidLogicContainer.currentIndex++;
        int indexBuffer = Controller.bidLogicContainer.currentIndex > 4 ? Controller.bidLogicContainer.currentIndex - 4 : Controller.bidLogicContainer.currentIndex;

        Controller.bidLogicContainer.currentIndex = indexBuffer;

        this.DoGlobalEvent(this, "on_refresh_bid_count", playerId -1, "0/" + bidLabel, "bidding");
    }

    /// <summary>
    /// Copies the round's bids into one seat's container relative to that seat: the partner is two
    /// seats ahead, left is the next seat and right is the previous one (seat 1: partner 3, left 2,
    /// right 4). A bid that was never set reads as 0, while a blind nil stays -1.
    /// </summary>
    private void RefreshLogicContainers(int playerId, Round round) {
        var lc = Controller.logicContainers[playerId];
        
        if (playerId == 1)
        {
            lc.PlayerBid = round.player1_bid.HasValue ? round.player1_bid.Value : 0;
            lc.PartnerBid = round.player3_bid.HasValue ? round.player3_bid.Value : 0;
            lc.LeftBid = round.player2_bid.HasValue ? round.player2_bid.Value : 0;
            lc.RightBid = round.player4_bid.HasValue ? round.player4_bid.Value : 0;
        }

        if (playerId == 2)
        {
            lc.PlayerBid = round.player2_bid.HasValue ? round.player2_bid.Value : 0;
            lc.PartnerBid = round.player4_bid.HasValue ? round.player4_bid.Value : 0;
            lc.LeftBid = round.player3_bid.HasValue ? round.player3_bid.Value : 0;
            lc.RightBid = round.player1_bid.HasValue ? round.player1_bid.Value : 0;
        }

        if (playerId == 3)
        {
            lc.PlayerBid = round.player3_bid.HasValue ? round.player3_bid.Value : 0;
            lc.PartnerBid = round.player1_bid.HasValue ? round.player1_bid.Value : 0;
            lc.LeftBid = round.player4_bid.HasValue ? round.player4_bid.Value : 0;
            lc.RightBid = round.player2_bid.HasValue ? round.player2_bid.Value : 0;
        }

        if (playerId == 4)
        {
            lc.PlayerBid = round.player4_bid.HasValue ? round.player4_bid.Value : 0;
            lc.PartnerBid = round.player2_bid.HasValue ? round.player2_bid.Value : 0;
            lc.LeftBid = round.player1_bid.HasValue ? round.player1_bid.Value : 0;
            lc.RightBid = round.player3_bid.HasValue ? round.player3_bid.Value : 0;
        }
    }

    /// <summary>
    /// Handles seat 4's panels. The blind nil and numeric bid buttons also queue a
    /// PlayerBidRequestCmd for Photon and keep it in requestCmdCollection.
    /// </summary>
    public override void Btn(params object[] args)
    {
        switch ((string)args[0])
        {
            case "btn_see_cards":
                this.DoGlobalEvent(this, "on_hide_type_bid_panel");
                this.DoGlobalEvent(this, "on_see_cards", Controller.logicContainers[4].HandCards);
                Controller.bidLogicContainer.isShowedPlayerCard = true;
                // A non-blind response makes BlindResponseResult call Deal for the seat on turn,
                // which is 4 while these panels are shown.
                Controller.blindResponseQueue.Enqueue(new BlindResponse() { playerId = Controller.bidLogicContainer.currentIndex, blind = false });

                break;

            case "btn_blind_nil":
                this.DoGlobalEvent(this, "on_hide_type_bid_panel");
                this.DoGlobalEvent(this, "on_see_cards", Controller.logicContainers[4].HandCards);
                Controller.blindResponseQueue.Enqueue(new BlindResponse() { playerId = Controller.bidLogicContainer.currentIndex, blind = true });

                var photonPBR = new PlayerBidRequestCmd(Controller, -1);
                Controller.requestCmdCollection.Add(new object[] { photonPBR });
                Controller.photonRequestQueue.Enqueue(photonPBR);

                break;

            case "btn_bid":
                // The bid button carries its own argument array, whose first element is the bid as
                // a string; int.Parse throws FormatException if it is not numeric.
                args = args[1] as object[];
                this.DoGlobalEvent(this, "on_hide_count_bid_panel");
                Controller.dealResponseQueue.Enqueue(new DealResponse() { playerId = Controller.bidLogicContainer.currentIndex, bid = int.Parse((string)args[0]) });

                var photonPB = new PlayerBidRequestCmd(Controller, int.Parse((string)args[0]));
                Controller.requestCmdCollection.Add(new object[] { photonPB });
                Controller.photonRequestQueue.Enqueue(photonPB);

                break;
            default:
                break;
        }
    }

    public override void End(params object[] args)
    {
        switch ((string)args[0])
        {
            case "end_cards_flip":
                isUpdate = true;
                break;
            case "end_refresh_bid_count":
                // currentIndex is already wrapped by SetBid, so this fold only repeats that guard.
                int indexBuffer = Controller.bidLogicContainer.currentIndex > 4 ? Controller.bidLogicContainer.currentIndex - 4 : Controller.bidLogicContainer.currentIndex;
                // Bidding ends when the turn comes back round to the leader, i.e. after four bids:
                // with leader 2 the seats bid 2, 3, 4, 1 and then 2 is reached again.
                if (indexBuffer != Controller.game.leader)
                {
                    this.Bid(indexBuffer);
                }
                else
                {
                    for (int i = 1; i <= 4; i++)
                    {
                        this.RefreshLogicContainers(i, Controller.round);
                    }
                    Controller.SetActiveLogic("Playing");
                }
                break;
            case "end_timer_is_over":
                args = (args[1]) as object[];
                // When the type panel times out, it is treated as pressing "see cards", never as
                // blind nil. When the count panel times out, the panel is only hidden and no bid
                // is queued.
                switch ((string)args[0])
                {
                    case "type_bid":
                        this.Btn("btn_see_cards");
                        break;

                    case "count_bid":
                        this.DoGlobalEvent(this, "on_hide_count_bid_panel");
                        break;
                }
                break;
            default:
                break;
        }
    }

    public override void OnExit(params object[] args)
    {
        this.DoGlobalEvent(this, "on_hide_type_bid_panel");
        this.DoGlobalEvent(this, "on_hide_count_bid_panel");
        // Also sets the main camera's field of view back to 60.
        UnityEngine.Camera.main.fieldOfView = 60f;
    }

    private void SaveStatistics(int playerId, int bid) {
        if (Controller.game.gameType != GameTypes.SINGLE)
        {
            return;
        }

        // Folds seat 4 to index 0, so Controller.players is read at 0 for seat 4 and at 1..3 for
        // the other seats.
        int id = playerId >= 4 ? playerId - 4 : playerId;
        // Only the local player, in single-player games, gets nil and blind-nil counts.
        if (Controller.players[id].PlayerType == PlayerTypes.SELF) {
            // save player #id statistics...
            if (bid == 0)
            {
                Controller.players[id].Widgets[WidgetTypes.STATISTICS_LOCAL].Do("refresh_local", "statistics_nil");
            }
            else if (bid == -1) {
                Controller.players[id].Widgets[WidgetTypes.STATISTICS_LOCAL].Do("refresh_local", "statistics_blind_nil");
            }
        }
    }
}
