/*
 * Runs the card-play phase of a round, one card per turn. FillBook asks the spades controller to
 * play for the seat in currentIndex and turns polling back on. OnUpdate then takes one
 * PlayResponse, and PlayResponseResult records it through BookOperation and fires
 * on_add_card_to_book. The matching end_add_card_to_book event in End calls NextPlayer, which
 * either starts the next seat's turn or, once the turn is back at the leader, passes the finished
 * book to ScoreBook. The self player's card comes in through end_card_selected instead, which
 * checks the suit rules before recording it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using ru.evrevex.spades.controllers;

public class Playing : SpadesUnityLogicAdvanced
{
    /// <summary>
    /// Seconds the next turn's timer starts from. A resumed online turn lowers it once, and
    /// FillBook sets it back to 15 after using it.
    /// </summary>
    private float timerStartCount = 15f;

    /// <summary>
    /// Gates OnUpdate so only one PlayResponse is handled per turn. It is cleared when a response
    /// is taken and set again by FillBook.
    /// </summary>
    private bool isUpdate;
    /// <summary>
    /// Set when a card first breaks spades, so the next end_add_card_to_book plays the
    /// spades-broken animation before the turn moves on.
    /// </summary>
    private bool isAnimSpadesBroken;

    /// <summary>
    /// With no arguments this starts a new book from the game's leader. With arguments it resumes
    /// the stored container and asks the stored current seat again.
    /// </summary>
    public override void OnEnter(params object[] args)
    {
        isUpdate = true;
        isAnimSpadesBroken = false;

        Controller.LogicName = "Playing";

        if (args.Length == 0)
        {
            timerStartCount = 15f;

            // A new books list and container drop the previous trick's state. The leader comes
            // from game.leader, which ScoreBook sets to the last book's winner.
            Controller.books = new List<Book>();
            Controller.playLogicContainer = new PlayLogicContainer();

            Controller.playLogicContainer.leader = Controller.game.leader;
            Controller.playLogicContainer.currentIndex = Controller.playLogicContainer.leader;

            // Stays empty until the leader plays, when BookOperation stores the led suit.
            Controller.playLogicContainer.leadSuit = string.Empty;

            Debug.Log(Controller.hands[Controller.playLogicContainer.leader].Count);

            // Score info is enabled only once at least one round has been scored.
            if (Controller.scoreRoundInfoList.Count > 0)
            {
                DoGlobalEvent(this, "on_set_enable_score_info", true);
            }

            // Timer indices are zero-based, so seat 1 maps to 0 and seat 4 maps to 3.
            DoGlobalEvent(this, "on_refresh_timer",
                Controller.playLogicContainer.currentIndex - 1, 15f,
                timerStartCount, Controller.game.gameType == GameTypes.ONLINE);

            // If the leader has no cards left, the round goes to ScoreRound instead of opening a
            // new book.
            if (Controller.hands[Controller.playLogicContainer.leader].Count > 0)
            {
                Controller.currentBook = new Book { leader = Controller.playLogicContainer.leader };
                FillBook(Controller.playLogicContainer.leader);
            }
            else
            {
                Controller.SetActiveLogic("ScoreRound");
            }
        }
        else
        {
            if (Controller.game.gameType == GameTypes.ONLINE)
            {
                // args[1] is read as a float, and the timer starts 5 lower, clamped at zero. For
                // example, 12 gives 7 and 3 gives 0.
                timerStartCount = (float)args[1] - 5f;
                if (timerStartCount < 0f)
                {
                    timerStartCount = 0f;
                }
            }

            // The container and current book are kept, so the same seat is asked to play again.
            FillBook(Controller.playLogicContainer.leader);
        }
    }

    public override void OnUpdate(params object[] args)
    {
        if (isUpdate)
        {
            if (Controller.playResponseQueue.Count > 0)
            {
                // Cleared before handling, so further queued responses wait until FillBook
                // requests the next turn.
                isUpdate = false;
                PlayResponseResult(Controller.playResponseQueue.Dequeue());
            }
        }
    }

    /// <summary>
    /// Applies one queued play: records the card in the book and hand, updates the timer and views,
    /// then advances currentIndex. Moving to the next seat waits for End.
    /// </summary>
    private void PlayResponseResult(PlayResponse result)
    {
        Card card = new Card(result.card);
        int idx = result.playerId;

        BookOperation(idx, card);

        if (Controller.game.gameType == GameTypes.ONLINE)
        {
            DoGlobalEvent(this, "on_refresh_timer", -1, 15f, 0f, Controller.game.gameType == GameTypes.ONLINE);
        }

        // Other seats get their card animated into the book. For the self seat, its card view is
        // looked up, the hand is locked, and the hand is re-laid from the remaining cards.
        if (idx != 4) // 4-self player
        {
            DoGlobalEvent(this, "on_add_card_to_book", idx, card.CardId);
        }
        else
        {
            DoGlobalEvent(this, "on_get_card_view_by_id", idx, card.CardId);

            DoGlobalEvent(this, "on_set_active_cards_in_hand", false);

            DoGlobalEvent(this, "on_refresh_angle", Controller.hands[idx]);
        }

        // Seats wrap from 4 back to 1: after seat 4 the index becomes 5, which is turned into 1.
        Controller.playLogicContainer.currentIndex++;

        int next = Controller.playLogicContainer.currentIndex > 4 ?
            Controller.playLogicContainer.currentIndex - 4 : Controller.playLogicContainer.currentIndex;

        Controller.playLogicContainer.currentIndex = next;
    }

    /// <summary>
    /// Records a card for seat p. It sets the led suit when p leads, flags spades broken on the
    /// first spade, writes the card into p's book slot and removes it from p's hand.
    /// </summary>
    private void BookOperation(int p, Card card)
    {
        if (p == Controller.playLogicContainer.leader)
        {
            Controller.playLogicContainer.leadSuit = card.Suit;

            // A leader opening with a spade breaks spades.
            if ((card.Suit == "s" && !Controller.SpadesBroken))
            {
                if (!Controller.SpadesBroken)
                {
                    isAnimSpadesBroken = true;
                }

                Controller.SpadesBroken = true;
            }
        }
        else if (card.Suit == "s")
        {
            // Any spade played by a follower also breaks spades, but the animation flag is raised
            // only the first time.
            if (!Controller.SpadesBroken)
            {
                isAnimSpadesBroken = true;
            }

            Controller.SpadesBroken = true;
        }

        // Each seat number 1 to 4 owns one book slot.
        if (p == 1)
        {
            Controller.currentBook.player1_card = card.ToString();
        }

        if (p == 2)
        {
            Controller.currentBook.player2_card = card.ToString();
        }

        if (p == 3)
        {
            Controller.currentBook.player3_card = card.ToString();
        }

        if (p == 4)
        {
            Controller.currentBook.player4_card = card.ToString();
        }

        // Seat 4 is players[0], while seats 1 to 3 use the same index in players.
        int playerIndex = p == 4 ? 0 : p;

        // For online seats played by other players, the first hand entry is removed rather than
        // the named card, so the hand shrinks by one whatever its entries are.
        if (Controller.game.gameType == GameTypes.ONLINE && Controller.players[playerIndex].PlayerType == PlayerTypes.ONLINE)
        {
            Controller.hands[p].RemoveAt(0);
        }
        else
        {
            // All other seats remove the card by its string form.
            Controller.hands[p].Remove(card.ToString());
        }

        Debug.Log("Player #" + Controller.playLogicContainer.currentIndex + " -> " + card.ToString() +
            " cards count = " + Controller.hands[p].Count +
            " (" + Controller.logicContainers[p].HandCards.Count + ")");
    }

    /// <summary>
    /// Runs after a card's animation ends. With leader 2, seats play 2, 3, 4 and 1; after seat 1
    /// the index wraps to 2, which equals the leader, so the book is scored.
    /// </summary>
    private void NextPlayer()
    {
        Debug.Log("NextPlayer" + Controller.playLogicContainer.currentIndex);
        int next = Controller.playLogicContainer.currentIndex > 4 ?
            Controller.playLogicContainer.currentIndex - 4 : Controller.playLogicContainer.currentIndex;

        Controller.playLogicContainer.currentIndex = next;

        if (next != Controller.game.leader)
        {
            FillBook(Controller.playLogicContainer.leader);
        }
        else
        {
            Controller.SetActiveLogic("ScoreBook", Controller.currentBook);
        }
    }

    /// <summary>
    /// Starts one seat's turn. It restarts that seat's timer, then calls spadesController.Play with
    /// the current seat, every seat's container, the current book, the leader and the led suit.
    /// </summary>
    private void FillBook(int leader)
    {
        DoGlobalEvent(this, "on_refresh_timer", Controller.playLogicContainer.currentIndex - 1, 15f,
            timerStartCount, Controller.game.gameType == GameTypes.ONLINE);

        // The shortened resume value applies to this one turn only.
        timerStartCount = 15f;

        Controller.spadesController.Play(Controller.playLogicContainer.currentIndex,
             Controller.logicContainers[Controller.playLogicContainer.currentIndex],
             Controller.logicContainers, Controller.currentBook,
             Controller.playLogicContainer.leader, Controller.playLogicContainer.leadSuit);

        // Polling is turned on after Play, so a response queued during Play is still picked up on
        // the next update.
        isUpdate = true;
    }

    /// <summary>
    /// Handles completion events from the views. args[0] names the event, and for some events
    /// args[1] holds an inner argument array.
    /// </summary>
    public override void End(params object[] args)
    {
        switch ((string)args[0])
        {
            case "end_add_card_to_book":

                Debug.Log("end_add_card_to_book");

                // When spades just broke, the spades-broken animation runs first and its
                // end_spades_broken event moves the turn on, so NextPlayer is reached once either
                // way.
                if (isAnimSpadesBroken)
                {
                    isAnimSpadesBroken = false;
                    DoGlobalEvent(this, "on_show_spades_broken");
                }
                else
                {
                    // In single games the timer is cleared between turns here.
                    if (Controller.game.gameType == GameTypes.SINGLE)
                    {
                        DoGlobalEvent(this, "on_refresh_timer", -1, 15f, 0f,
                            Controller.game.gameType == GameTypes.ONLINE);
                    }

                    NextPlayer();
                }

                break;
            case "end_spades_broken":

                if (Controller.game.gameType == GameTypes.SINGLE)
                {
                    DoGlobalEvent(this, "on_refresh_timer", -1, 15f, 0f,
                        Controller.game.gameType == GameTypes.ONLINE);
                }

                NextPlayer();

                break;
            // The self player picked a card. The inner args hold its CardView and a string that is
            // passed back if the card is refused.
            case "end_card_selected":
                {
                    args = args[1] as object[];

                    // A leader may not open with a spade before spades are broken while holding
                    // any other suit. In that case the card goes back to the hand and nothing else
                    // changes.
                    if (Controller.playLogicContainer.currentIndex == Controller.playLogicContainer.leader)
                    {
                        if (((CardView)args[0]).model.Suit == "s" && !Controller.SpadesBroken)
                        {
                            if (Controller.hands[Controller.playLogicContainer.currentIndex]
                                .Any(x => new Card(x).Suit != "s"))
                            {
                                Debug.Log("prematurely broken spades");

                                Debug.Log(Controller.hands[Controller.playLogicContainer.currentIndex]
                                    .IndexOf(((CardView)args[0]).name) + " " +
                                    Controller.hands[Controller.playLogicContainer.currentIndex].Count);

                                DoGlobalEvent(this, "on_set_player_card_to_hand", (CardView)args[0], (string)args[1]);
                                return;
                            }
                        }
                    }
                    else
                    {
                        // A follower holding any card of leadSuit must play that suit; a card of
                        // another suit is sent back to the hand.
                        if (Controller.hands[Controller.playLogicContainer.currentIndex]
                            .Any(x => new Card(x).Suit == Controller.playLogicContainer.leadSuit))
                        {
                            if (((CardView)args[0]).model.Suit != Controller.playLogicContainer.leadSuit)
                            {
                                Debug.Log("did not follow suit when able");

                                Debug.Log(Controller.hands[Controller.playLogicContainer.currentIndex]
                                    .IndexOf(((CardView)args[0]).name) + " " +
                                    Controller.hands[Controller.playLogicContainer.currentIndex].Count);

                                DoGlobalEvent(this, "on_set_player_card_to_hand", (CardView)args[0], (string)args[1]);
                                return;
                            }
                        }
                    }

                    // The card is accepted. It is removed from seat 4's container, recorded, and
                    // sent as a PlayerCardRequestCmd that is both stored in requestCmdCollection
                    // and queued for Photon.
                    Controller.logicContainers[4].HandCards.Remove(((CardView)args[0]).model);
                    BookOperation(Controller.playLogicContainer.currentIndex, ((CardView)args[0]).model);

                    var action = new PlayerCardRequestCmd(Controller, ((CardView)args[0]).model.CardId);
                    Controller.requestCmdCollection.Add(new object[] { action });
                    Controller.photonRequestQueue.Enqueue(action);

                    DoGlobalEvent(this, "on_refresh_timer", -1, 15f, 0f,Controller.game.gameType == GameTypes.ONLINE);

                    DoGlobalEvent(this, "on_add_player_card_to_book",
                        Controller.playLogicContainer.currentIndex, (CardView)args[0]);

                    // currentIndex is advanced here because this path does not go through
                    // PlayResponseResult.
                    Controller.playLogicContainer.currentIndex++;

                    int next = Controller.playLogicContainer.currentIndex > 4 ?
                        Controller.playLogicContainer.currentIndex - 4 : Controller.playLogicContainer.currentIndex;

                    Controller.playLogicContainer.currentIndex = next;

                    DoGlobalEvent(this, "on_set_active_cards_in_hand", false);

                    DoGlobalEvent(this, "on_refresh_angle", Controller.hands[4]);
                }
                break;

            // When the self player's turn timer runs out, the hand is locked and nothing else
            // happens in this state.
            case "end_timer_is_over":

                args = args[1] as object[];

                if ((string)args[0] == "player_step")
                {
                    DoGlobalEvent(this, "on_set_active_cards_in_hand", false);
                }

                break;
        }
    }

    /// <summary>
    /// Opens the round table mid-play with the rounds scored so far; game over is passed as false
    /// and both team scores as 0.
    /// </summary>
    public override void Btn(params object[] args)
    {
        switch ((string)args[0])
        {
            case "btn_show_score_round":

                Debug.LogError(Controller.players[0].Name     + " "  +
                                Controller.players[1].Name    + " "  +
                                Controller.players[2].Name    + " "  +
                                Controller.players[3].Name);
                string[]    _scoreRoundNames = new string[] { Controller.players[0].Name,
                                                              Controller.players[1].Name,
                                                              Controller.players[2].Name,
                                                              Controller.players[3].Name };
                int[]        _scoreRoundLevel;

                // Levels are read from each player's level widget, except in single games, where
                // every level is -1.
                if (Controller.game.gameType != GameTypes.SINGLE)
                {
                    _scoreRoundLevel = new int[] { ((LevelWidget)Controller.players[0].Widgets[WidgetTypes.LEVEL]).Level,
                                                   ((LevelWidget)Controller.players[1].Widgets[WidgetTypes.LEVEL]).Level,
                                                   ((LevelWidget)Controller.players[2].Widgets[WidgetTypes.LEVEL]).Level,
                                                   ((LevelWidget)Controller.players[3].Widgets[WidgetTypes.LEVEL]).Level };
                }
                else
                {
                    _scoreRoundLevel = new int[] { -1, -1, -1, -1 };
                }

                DoGlobalEvent(this, "on_show_score_round", Controller.scoreRoundInfoList, false, 0, 0,
                    _scoreRoundNames, _scoreRoundLevel);
                break;

            case "btn_continue_game":
                DoGlobalEvent(this, "on_hide_score_round");
                break;
        }
    }

    /// <summary>
    /// Hides the score info that OnEnter may have enabled.
    /// </summary>
    public override void OnExit(params object[] args)
    {
        DoGlobalEvent(this, "on_set_enable_score_info", false);
    }
}
