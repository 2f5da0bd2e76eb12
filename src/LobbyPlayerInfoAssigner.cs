/*
 * Refreshes the lobby player info and applies balance effects through Do on their two event names.
 * Every result passes unchanged to the active logic, and other global names are ignored.
 */
using ru.evrevex.logic;
using UnityEngine;

public class LobbyPlayerInfoAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_refresh_lobby_player_info": Do("Refresh", args.Args); break;
            case "on_set_balance_effect": Do("SetBalanceEffect", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
