using ru.evrevex.logic;

/// <summary>
/// Shows and hides the canvases; a shown canvas answers the active logic with end_canvas_activated.
/// </summary>
public class CanvasAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_canvas": Do("ShowCanvas", args.Args); break;
            case "on_hide_canvas": Do("HideCanvas", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "EventCanvasActivated":
                SendActiveLogic("end_canvas_activated", args.Args);
                break;
        }
    }
}
