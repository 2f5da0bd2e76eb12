using ru.evrevex.logic;

/// <summary>
/// Hands the controller to PhotonMultiplayerController, and its results on: on_ events to every
/// listener as _on_ events, the others to the active logic.
/// </summary>
public class PhotonMultiplayerAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_photon_controller_init": Do("Init", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        if (args.EventName.StartsWith("on_"))
            SendEvent(args);
        else
            SendActiveLogic(args.EventName, args.Args);
    }
}
