using ru.evrevex.logic;

/// <summary>
/// The lobby's daily bonus button: starts its timer; its click goes to the active logic.
/// </summary>
public class DailyBonusIndicatorAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_daily_bonus_start_timer": Do("StartTimer", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
