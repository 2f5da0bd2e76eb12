/*
 * Opening the options maps to Refresh, and the four fb app actions and localization each map to
 * their own Do action. Results are split: on_refresh_mute is rebroadcast globally, and everything
 * else goes to the active logic.
 */
using ru.evrevex.logic;
using UnityEngine;

public class OptionsAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_options": Do("Refresh", args.Args); break;
            // FBAssigner also matches the invite and request names.
            case "on_fb_app_invite": Do("AppInvite", args.Args); break;
            case "on_fb_app_request": Do("AppRequest", args.Args); break;
            case "on_fb_app_share": Do("AppShare", args.Args); break;
            case "on_fb_app_feed": Do("AppFeed", args.Args); break;
            case "on_localization": Do("Localization", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {

        switch (args.EventName)
        {
            case "on_refresh_mute":
                // The same args object is reused, so the global event keeps the result's name and
                // arguments.
                SendEvent(args);
                break;
            default:
                SendActiveLogic(args.EventName, args.Args);
                break;
        }
    }
}
