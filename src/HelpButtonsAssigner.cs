/*
 * Turns on_refresh_help into a Refresh action and passes every result straight to the active
 * logic; other global names are ignored.
 */
using ru.evrevex.logic;
using UnityEngine;

public class HelpButtonsAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_refresh_help": Do("Refresh", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
