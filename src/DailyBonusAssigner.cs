using ru.evrevex.logic;

/// <summary>
/// Daily bonus screen: show, hide, the row bonus, the total win and the buttons; results go to the
/// active logic.
/// </summary>
public class DailyBonusAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_dailybonus": Do("Show", args.Args); break;
            case "on_hide_dailybonus": Do("Hide", args.Args); break;
            case "on_do_rowbonus": Do("DoRowBonus", args.Args); break;
            case "on_do_totalwin": Do("DoTotalWin", args.Args); break;
            case "on_refresh_dailybonus_buttons": Do("RefreshButtons", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
