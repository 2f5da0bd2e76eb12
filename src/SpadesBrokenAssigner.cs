/*
 * Shows the spades-broken display through Do and passes animation completion on to
 * OnAnimationTrigger. Only EventEndShowSpadesBroken is passed back, renamed end_spades_broken for
 * the active logic; other results are dropped.
 */
using ru.evrevex.logic;
using UnityEngine;

public class SpadesBrokenAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_spades_broken": Do("ShowSpadesBroken", args.Args); break;
            case "_on_animation_completed": Do("OnAnimationTrigger", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "EventEndShowSpadesBroken" : SendActiveLogic("end_spades_broken", args.Args); break;
        }
    }
}
