/*
 * Maps the global events gwf_show_rooms and gwf_hide_rooms to Do calls named Show and Hide with
 * the event's arguments, and sends every result event back out unchanged through SendActiveLogic.
 */
using ru.evrevex.logic;

public class GWF_RoomsAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "gwf_show_rooms":
                Do("Show", args.Args);
                break;
            case "gwf_hide_rooms":
                Do("Hide", args.Args);
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
