/*
 * Refreshes the main panel through Do on on_refresh_pp_main_panel and relays every result, with
 * its name and arguments, to the active logic; other names are ignored.
 */
using ru.evrevex.logic;
using UnityEngine;

public class PPMainPanelAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_refresh_pp_main_panel":
                Do("Refresh", args.Args);
                break;
        }
        
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
