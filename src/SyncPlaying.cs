/*
 * Restores the trick in progress of a saved single game. It loads the books, the current book, the
 * play logic container and the spades-broken flag, then redraws any cards already on the table. It
 * resumes in ScoreBook when all four seats have played, and otherwise in Playing with "continue".
 */
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class SyncPlaying 
{	
	public SyncPlaying(MainGameController mgc, bool changeLogic, bool showBook = true)
	{

		UnityEngine.Camera.main.fieldOfView = 60f;
		
		mgc.books = mgc.LoadSingleGame_BOOKS();
		mgc.currentBook = mgc.LoadSingleGame_CURRENT_BOOK();
		mgc.playLogicContainer = mgc.LoadSingleGame_PLAY_LOGIC_CONTAINER();
		// A missing preference reads as 0, so spades count as unbroken unless a nonzero value was
		// saved.
		mgc.SpadesBroken = UnityEngine.PlayerPrefs.GetInt("saved_spades_broken", 0) != 0;
		UnityEngine.Debug.Log(mgc.SpadesBroken);
		UnityEngine.Debug.Log(mgc.currentBook);
		
		if(showBook)
		{
			if(mgc.currentBook.player1_card != null)
				mgc.DoGlobalEvent(this, "on_fast_add_card_to_book", 1, mgc.currentBook.player1_card);

			if(mgc.currentBook.player2_card != null)
				mgc.DoGlobalEvent(this, "on_fast_add_card_to_book", 2, mgc.currentBook.player2_card);

			if(mgc.currentBook.player3_card != null)
				mgc.DoGlobalEvent(this, "on_fast_add_card_to_book", 3, mgc.currentBook.player3_card);

			if(mgc.currentBook.player4_card != null)
				mgc.DoGlobalEvent(this, "on_fast_add_card_to_book", 4, mgc.currentBook.player4_card);
		}

		// A full book goes to ScoreBook to be resolved. With changeLogic false, the state is still
		// loaded and drawn, but the active logic stays the same.
		if(mgc.currentBook.player1_card != null && mgc.currentBook.player2_card != null && mgc.currentBook.player3_card != null && mgc.currentBook.player4_card != null)
		{
			if (changeLogic)
			{
				mgc.SetActiveLogic("ScoreBook", mgc.currentBook);
			}
		}
		else
		{	
			if (changeLogic)
			{
				mgc.SetActiveLogic("Playing", "continue");
			}
		}
	}
}
