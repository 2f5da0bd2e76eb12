/*
 * Shows, hides, refreshes and localizes the online lobby through Do and passes every result to the
 * active logic unchanged.
 */
using ru.evrevex.logic;
using UnityEngine;

public class OnlineLobbyAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            // LobbyPagesAssigner also matches on_online_lobby_show and on_online_lobby_hide,
            // calling ShowOnlineLobby and HideOnlineLobby.
            case "on_online_lobby_show":
                Do("Show", args.Args);
                break;
            case "on_online_lobby_hide":
                Do("Hide", args.Args);
                break;
            case "on_online_lobby_refresh":
                Do("Refresh", args.Args);
                break;
            case "on_localization":
                Do("Localization", args.Args);
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
