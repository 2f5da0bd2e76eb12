/*
 * Routes lobby page navigation events to Do and relays every result to the active logic unchanged.
 */
using ru.evrevex.logic;
using UnityEngine;

public class LobbyPagesAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            //lobby
            case "on_show_page": Do("ShowPage", args.Args); break;
            // The fast show and hide variants are separate actions from ShowPage.
            case "on_show_page_fast": Do("ShowPageFast", args.Args); break;
            case "on_hide_pages_fast": Do("HidePagesFast", args.Args); break;
            // Two event names share each action: the online lobby show and hide names and the gwf
            // table names both reach ShowOnlineLobby or HideOnlineLobby.
            case "on_online_lobby_show":
            case "gwf_show_table": Do("ShowOnlineLobby", args.Args); break;
            case "on_online_lobby_hide":
            case "gwf_hide_table": Do("HideOnlineLobby", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
