/*
 * Calls Refresh through Do only for the exact name on_lobby_notifiations_refresh and relays every
 * result unchanged to the active logic.
 */
using ru.evrevex.logic;
using UnityEngine;

public class MfgButtonsContainerAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_lobby_notifiations_refresh":
                Do("Refresh", args.Args);
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
