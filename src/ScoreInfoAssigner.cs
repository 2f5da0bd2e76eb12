/*
 * Refreshes the score info and toggles its button through Do on their two event names. Every
 * result is relayed to the active logic with its name and arguments intact.
 */
using ru.evrevex.logic;
using UnityEngine;

public class ScoreInfoAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_refresh_score_info": Do("RefreshScoreInfo", args.Args); break;
            case "on_set_enable_score_info": Do("SetButtonEnable", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
