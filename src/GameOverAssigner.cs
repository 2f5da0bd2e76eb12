/*
 * Routes the show and hide game-over events to Do actions, ignores any other global name, and
 * relays every result unchanged to the active logic.
 */
using ru.evrevex.logic;
using UnityEngine;

public class GameOverAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            // MultiplayerGameOverAssigner matches this same name but calls Show instead.
            case "on_show_game_over": Do("ShowGameOver", args.Args); break;
            case "on_hide_game_over": Do("HideGameOver", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
