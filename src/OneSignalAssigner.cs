/*
 * Ignores every global event and only forwards result events unchanged through SendActiveLogic.
 */
using ru.evrevex.logic;

public class OneSignalAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {

    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
