/*
 * Scores one finished book. OnEnter hands the book to spadesController.ScoreBook. OnUpdate applies
 * each ScoreBookResponse: it credits the winner's trick, updates that seat's bid label, passes the
 * book to every seat's container, makes the winner the next leader and stores the book. When the
 * cards have left the table, End returns to Playing, which opens the next book from that leader.
 */
using ru.evrevex.spades;
using ru.evrevex.spades.controllers;
using ru.evrevex.spades.models;
using UnityEngine;

public class ScoreBook : SpadesUnityLogicAdvanced
{
    private Book book;

    public override void OnEnter(params object[] args)
    {
        Controller.LogicName = "ScoreBook";

        Debug.Log("SCORE BOOK ON ENTER");

        // Only a single argument replaces the stored book; any other entry scores the book kept
        // from the previous call.
        if (args.Length == 1)
        {
            book = (Book)args[0];
        }

        Controller.spadesController.ScoreBook(book);
    }

    public override void OnUpdate(params object[] args)
    {
        if (Controller.scoreBookResponseQueue.Count > 0)
        {
            ScoreBookResponseResult(Controller.scoreBookResponseQueue.Dequeue());
        }
    }

    private void ScoreBookResponseResult(ScoreBookResponse result)
    {
        string count = string.Empty;

        book.winner = result.winnerId;

        switch (book.winner)
        {
            case 1:
                Controller.round.player1_taken++;
                // Labels read taken/bid, and a bid of -1 shows as 00. For example, 2 taken on a
                // bid of 3 reads 2/3, and on -1 reads 2/00. Label indices are the seat minus one.
                count = Controller.round.player1_bid.ToString();
                if (Controller.round.player1_bid == -1)
                    count = "00";
                DoGlobalEvent(this, "on_refresh_bid_count", 0, Controller.round.player1_taken + "/" + count, "playing");
                break;
            case 2:
                Controller.round.player2_taken++;
                count = Controller.round.player2_bid.ToString();
                if (Controller.round.player2_bid == -1)
                    count = "00";
                DoGlobalEvent(this, "on_refresh_bid_count", 1, Controller.round.player2_taken + "/" + count, "playing");
                break;
            case 3:
                Controller.round.player3_taken++;
                count = Controller.round.player3_bid.ToString();
                if (Controller.round.player3_bid == -1)
                    count = "00";
                DoGlobalEvent(this, "on_refresh_bid_count", 2, Controller.round.player3_taken + "/" + count, "playing");
                break;
            case 4:
                Controller.round.player4_taken++;
                count = Controller.round.player4_bid.ToString();
                if (Controller.round.player4_bid == -1)
                    count = "00";
                DoGlobalEvent(this, "on_refresh_bid_count", 3, Controller.round.player4_taken + "/" + count, "playing");
                break;
        }

        // Each seat's container from 1 to 4 is given the scored book.
        for (int i = 1; i <= 4; i++)
        {
            Controller.spadesController.Book(Controller.logicContainers[i], book);
        }

        // Playing reads game.leader when it enters without arguments, so the winner leads the next
        // book.
        Controller.game.leader = book.winner;
        Controller.books.Add(book);

        Debug.Log("Book winner #" + book.winner);

        DoGlobalEvent(this, "on_hide_cards_from_book",
            book.winner, 0.5f);
    }

    public override void End(params object[] args)
    {
        switch ((string)args[0])
        {
            case "end_hide_cards_from_book":
                Controller.SetActiveLogic("Playing");
                break;
        }
    }
}
