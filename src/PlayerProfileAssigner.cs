/*
 * Routes player profile events to Do: show, hide, showing the gifts panel, context help and
 * localization. Every result is relayed to the active logic unchanged, and any other global name
 * is ignored.
 */
using ru.evrevex.logic;
using UnityEngine;

public class PlayerProfileAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_player_profile": Do("Show", args.Args); break;
            case "on_show_gifts_panel": Do("ShowGifts", args.Args); break;
            case "on_hide_player_profile": Do("Hide", args.Args); break;
            case "on_set_context_help": Do("ContextHelp", args.Args); break;
            case "on_localization": Do("Localization", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
