using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class SyncScoreRound 
{	
	/// <summary>
	/// A finished round always resumes by clearing the table and dealing again.
	/// </summary>
	public SyncScoreRound(MainGameController mgc, bool changeLogic)
	{
		mgc.DoGlobalEvent(this, "on_refresh_deck");
		mgc.DoGlobalEvent(this, "on_refresh_hand");
		mgc.SetActiveLogic("Deal");
	}					
}
