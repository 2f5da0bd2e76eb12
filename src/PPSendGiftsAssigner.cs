/*
 * Handles gift sending: widget setup, sending, and hiding one gift or all gifts are routed to Do.
 * A result named on_hide_gift_icon is rebroadcast as it is, and every other result goes to the
 * active logic.
 */
using ru.evrevex.logic;

public class PPSendGiftsAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_set_send_gifts_widgets": Do("SetWidgets", args.Args); break;
            case "_on_send_gift": Do("SendGift", args.Args); break;
            // PlayersPanelAssigner also matches on_hide_gifts and _on_hide_gift, mapping them to
            // other actions.
            case "on_hide_gifts": Do("HideGifts", args.Args); break;
            case "_on_hide_gift": Do("HideGift", args.Args); break;
        }
        
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        if (args.EventName == "on_hide_gift_icon")
        {
            SendEvent(args);
        }
        else
        {
            SendActiveLogic(args.EventName, args.Args);
        }
    }
}
