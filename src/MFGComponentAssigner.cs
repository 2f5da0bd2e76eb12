/*
 * Serves the mail, friends and collections panels with one set of actions. The init, show and hide
 * events of all three panels collapse onto Init, Show and Hide. Do receives only the action name
 * and args.Args, not which panel's event arrived. Localization is handled too, and every result
 * goes unchanged to the active logic.
 */
using ru.evrevex.logic;
using UnityEngine;

public class MFGComponentAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_init_mail":
            case "on_init_friends":
            case "on_init_collections":
                Do("Init", args.Args);
                break;
            case "on_show_mail":
            case "on_show_friends":
            case "on_show_collections":
                Do("Show", args.Args);
                break;
            case "on_hide_mail":
            case "on_hide_friends":
            case "on_hide_collections":
                Do("Hide", args.Args);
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
