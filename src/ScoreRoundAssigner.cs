/*
 * Shows, hides and localizes the round score view through Do and relays every result unchanged to
 * the active logic.
 */
using ru.evrevex.logic;
using UnityEngine;

public class ScoreRoundAssigner : AssignerBase, IAssigner
{
   

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_score_round": Do("ShowScoreRound", args.Args); break;
            // Both hide names, with and without the _new suffix, reach HideScoreRound.
            case "on_hide_score_round":
            case "on_hide_score_round_new": 
                Do("HideScoreRound", args.Args); break;
            case "on_localization": Do("Localization", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
