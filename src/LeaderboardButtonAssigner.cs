/*
 * Calls Refresh through Do on on_refresh_leaderboard_buttons and relays every result, with its
 * name and arguments, to the active logic.
 */
using ru.evrevex.logic;
using UnityEngine;

public class LeaderboardButtonAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_refresh_leaderboard_buttons": Do("Refresh", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
