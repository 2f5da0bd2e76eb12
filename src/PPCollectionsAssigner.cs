/*
 * Sets up the collection widgets through Do on on_set_collections_widgets and passes every result
 * unchanged to the active logic; other global names fall through.
 */
using ru.evrevex.logic;
using UnityEngine;

public class PPCollectionsAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_set_collections_widgets": Do("SetWidgets", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
