/*
 * Turns the global gwf_set_player event into a Do call named SetPlayer with the event's arguments,
 * and sends every result event back out unchanged through SendActiveLogic.
 */
using ru.evrevex.logic;

public class GWF_PlayersAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "gwf_set_player":
                Do("SetPlayer", args.Args);
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
