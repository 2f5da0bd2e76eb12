using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class SyncScoreRound 
{	
	/// <summary>
	/// A finished round always resumes by clearing the table and dealing again, the dealer moved on
	/// one seat as after the round's score.
	/// </summary>
	public SyncScoreRound(MainGameController mgc, bool changeLogic)
	{
		mgc.game.dealer = mgc.game.dealer == 4 ? 1 : mgc.game.dealer + 1;
		mgc.game.leader = mgc.game.dealer == 4 ? 1 : mgc.game.dealer + 1;
		mgc.DoGlobalEvent(this, "on_refresh_deck");
		mgc.DoGlobalEvent(this, "on_refresh_hand");
		mgc.SetActiveLogic("Deal");
	}					
}
