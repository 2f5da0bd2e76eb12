/*
 * Restores a trick in progress. It makes sure a books list, a play container and a current book
 * exist, then copies in the current seat, the leader from mgc.game and the lead suit, sets
 * SpadesBroken, and fills the book's four card slots from bookCards. When showBook is true, an add
 * event is raised for each filled slot.
 */
using System.Collections.Generic;
using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class SyncMultiplayerPlaying
{
    public SyncMultiplayerPlaying(ru.evrevex.spades.MainGameController mgc, int currentIndex, string[] bookCards,
        string leadSuit, bool spadesBroken, bool showBook = true)
    {
        Camera.main.fieldOfView = 60;

        if (mgc.books == null)
        {
            mgc.books = new List<Book>();
        }

        if (mgc.playLogicContainer == null)
        {
            mgc.playLogicContainer = new PlayLogicContainer();
        }

        mgc.playLogicContainer.currentIndex = currentIndex;
        mgc.playLogicContainer.leader = mgc.game.leader;
        mgc.playLogicContainer.leadSuit = leadSuit;
        mgc.SpadesBroken = spadesBroken;

        // An existing book is reused, so its leader is set only when the book is created here.
        if (mgc.currentBook == null)
        {
            mgc.currentBook = new Book {leader = mgc.playLogicContainer.leader};
        }

        // Local seat a reads bookCards at its server index, and an empty string becomes null,
        // meaning that seat has no card in the book; the switch fills slots only for a from 0 to
        // 3.
        for (int a = 0; a < bookCards.Length; a++)
        {
            int index = MainSettings.AltIndexTranslator(a, PhotonNetwork.player.ID);

            Debug.Log("index = " + index + " cardId = " + bookCards[index]);

            string cardId = null;

            if (bookCards[index].Length > 0)
            {
                cardId = bookCards[index];
            }

            switch (a)
            {
                case 0:
                    mgc.currentBook.player1_card = cardId;
                    break;
                case 1:
                    mgc.currentBook.player2_card = cardId;
                    break;
                case 2:
                    mgc.currentBook.player3_card = cardId;
                    break;
                case 3:
                    mgc.currentBook.player4_card = cardId;
                    break;
            }
        }

        // The event's seat numbers 1 to 4 match the player1 to player4 slots, and empty slots
        // raise nothing.
        if (showBook)
        {
            if (mgc.currentBook.player1_card != null)
            {
                mgc.DoGlobalEvent(this,
                    "on_fast_add_card_to_book", 1,
                    mgc.currentBook.player1_card);
            }

            if (mgc.currentBook.player2_card != null)
            {
                mgc.DoGlobalEvent(this,
                    "on_fast_add_card_to_book", 2,
                    mgc.currentBook.player2_card);
            }

            if (mgc.currentBook.player3_card != null)
            {
                mgc.DoGlobalEvent(this,
                    "on_fast_add_card_to_book", 3,
                    mgc.currentBook.player3_card);
            }

            if (mgc.currentBook.player4_card != null)
            {
                mgc.DoGlobalEvent(this,
                    "on_fast_add_card_to_book", 4,
                    mgc.currentBook.player4_card);
            }
        }
    }
}
