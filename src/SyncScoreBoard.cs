/*
 * Resumes a saved book at the scoring stage.
 */
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class SyncScoreBoard
{
	public SyncScoreBoard(MainGameController mgc, bool changeLogic)
	{
		UnityEngine. Debug.Log(mgc.currentBook.winner);
		
		// A positive winner means the book was decided, so its cards are cleared at once;
		// otherwise the book is scored again.
		if(mgc.currentBook.winner > 0)
		{
			mgc.DoGlobalEvent(this, "on_hide_cards_from_book", mgc.currentBook.winner, 0f);
			mgc.SetActiveLogic("Playing");
		}
		else
		{
			mgc.SetActiveLogic("ScoreBook", mgc.currentBook);
		}
		
	}
}
