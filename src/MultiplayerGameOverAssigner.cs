/*
 * Drives the multiplayer game-over view: show, hide, current value, achievement and bottom-button
 * events become Do actions. Results go to the active logic, except end_hide_game_over, which is
 * rebroadcast globally.
 */
using ru.evrevex.logic;
using UnityEngine;

public class MultiplayerGameOverAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            // GameOverAssigner matches these same show and hide names but calls different action
            // names.
            case "on_show_game_over":
                Do("Show", args.Args);
                break;
            case "on_hide_game_over":
                Do("Hide", args.Args);
                break;
            case "on_set_game_over_current_value":
                Do("SetCurrentValue", args.Args);
                break;
            case "on_show_achievement":
                Do("ShowAchievement", args.Args);
                break;
            case "on_bottom_view_enable_buttons":
                Do("BottomViewEnableButtons", args.Args);
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        if (args.EventName == "end_hide_game_over")
        {
            // The new event carries only the name, so any result arguments are dropped.
            SendEvent(new LogicEventArgs("end_hide_game_over"));
        }
        else
        {
            SendActiveLogic(args.EventName, args.Args);
        }
    }
}
