/*
 * Maps the in-game time bonus show, hide, start, pause and localization events to Do actions and
 * relays every result unchanged to the active logic.
 */
using ru.evrevex.logic;
using UnityEngine;

public class IngameTimeBonusAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_ingame_time_bonus_show": Do("Show", args.Args); break;
            case "on_ingame_time_bonus_hide": Do("Hide", args.Args); break;
            // Start is matched only under its underscore-prefixed name and maps to Ready, not
            // Start.
            case "_on_ingame_time_bonus_start": Do("Ready", args.Args); break;
            case "on_ingame_time_bonus_pause": Do("Pause", args.Args); break;
            case "on_localization": Do("Localization", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
