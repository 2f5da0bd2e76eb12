/*
 * Maps the fb app invite and request event names to Do actions and hands every result to the
 * active logic under its own name and arguments.
 */
using ru.evrevex.logic;
using UnityEngine;

public class FBAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            // OptionsAssigner also matches both of these names.
            case "on_fb_app_invite": Do("AppInvite", args.Args); break;
            case "on_fb_app_request": Do("AppRequest", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
