/*
 * Maps the global events gwf_show_friends and gwf_hide_friends to Do calls named Show and Hide,
 * passing along the event's arguments. Every result event is sent back out unchanged through
 * SendActiveLogic.
 */
using ru.evrevex.logic;

public class GWF_FriendsAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "gwf_show_friends":
                Do("Show", args.Args);
                break;
            case "gwf_hide_friends":
                Do("Hide", args.Args);
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
