/*
 * Resumes a saved game by constructing Sync objects for every phase up to the one named in
 * Controller.LogicName. The saved phase gets true as its second constructor argument and earlier
 * phases get false. Every phase except "ScoreRound" passes true as the third argument to SyncDeal,
 * SyncBidding and SyncPlaying, while "ScoreRound" passes false. Any other LogicName constructs
 * nothing, and the objects are only constructed here, with no further calls on them.
 */
using UnityEngine;
using ru.evrevex.spades;

public class ContinueGame : SpadesUnityLogicAdvanced
{
	public override void OnEnter(params object[] args)
	{
        Debug.Log("saved_logic_name = " + Controller.LogicName);
        SyncDeal sd = null;
        SyncBidding sb = null;
        SyncPlaying sp = null;
        SyncScoreBoard ssb = null;
        SyncScoreRound ssr = null;

        switch (Controller.LogicName)
        { 
            case "Deal":
                
                sd = new SyncDeal(Controller, true, true);

                break;
            case "Bidding":

                sd = new SyncDeal(Controller, false, true);
                sb = new SyncBidding(Controller, true, true);
                
                break;
            case "Playing":

                sd = new SyncDeal(Controller, false, true);
                sb = new SyncBidding(Controller, false, true);
                sp = new SyncPlaying(Controller, true, true);
                
                break;
            case "ScoreBook":

                sd = new SyncDeal(Controller, false, true);
                sb = new SyncBidding(Controller, false, true);
                sp = new SyncPlaying(Controller, false, true);
                ssb = new SyncScoreBoard(Controller, true);

                break;
            case "ScoreRound":

                sd = new SyncDeal(Controller, false, false);
                sb = new SyncBidding(Controller, false, false);
                sp = new SyncPlaying(Controller, false, false);
                ssr = new SyncScoreRound(Controller, true);

                break;
        }   
	}
}
