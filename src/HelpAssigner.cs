/*
 * Drives the help screen: the init, show and hide events become Init, Show and Hide through Do.
 * Every result is relayed to the active logic with its name and arguments unchanged.
 */
using ru.evrevex.logic;
using UnityEngine;

public class HelpAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_init_help": Do("Init", args.Args); break;
            case "on_show_help": Do("Show", args.Args); break;
            case "on_hide_help": Do("Hide", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
