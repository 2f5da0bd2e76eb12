/*
 * Maps gwf_refresh_table to a Do call named Refresh and gwf_set_table_button to SetButtonActive,
 * each with the event's arguments, and sends every result event back out unchanged through
 * SendActiveLogic.
 */
using ru.evrevex.logic;

public class GWF_TableAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "gwf_refresh_table":
                Do("Refresh", args.Args);
                break;
            case "gwf_set_table_button":
                Do("SetButtonActive", args.Args);
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
