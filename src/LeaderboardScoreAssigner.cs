/*
 * Init passes its arguments to Do, while show and hide call Do with no arguments, so any payload
 * on those events is dropped. Results reach the active logic carrying only their first argument.
 */
using ru.evrevex.logic;
using UnityEngine;

public class LeaderboardScoreAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_leaderboard_scores_init": Do("Init", args.Args); break;
            case "on_leaderboard_scores_show": Do("Show"); break;
            case "on_leaderboard_scores_hide": Do("Hide"); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        if(args.EventName == "mod_player_info")
        {
            // mod_player_info is also sent globally, carrying only the second argument.
            SendEvent(new LogicEventArgs(args.EventName, args[1]));
        }

        // Runs for every result; args[0] must hold an int or the cast throws.
        SendActiveLogic(args.EventName, (int)args[0]);
    }
}
