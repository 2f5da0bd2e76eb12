using ru.evrevex.logic;

/// <summary>
/// Hands every on_afapi_request to the HTTP API client, and each answer to the active logic flat,
/// [name, value], as the logics' Response reads it.
/// </summary>
public class AfApiAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_afapi_request":
                Do("Request", args.Args);
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args[0]);
    }
}
