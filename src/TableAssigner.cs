/*
 * Sets the table through Do when on_set_table arrives and passes every result to the active logic
 * with its name and arguments unchanged.
 */
using ru.evrevex.logic;
using UnityEngine;

public class TableAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_set_table": Do("SetTable", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
