/*
 * Translates deck event names into named Do actions and turns results into outgoing events. A
 * finished draw becomes the global on_show_hand event with the same arguments. A finished deck
 * generation goes to the active logic as end_deck_generate, and any other result is dropped.
 */
using ru.evrevex.logic;
using UnityEngine;

public class DeckAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_deck_generate": Do("DeckGenerate", args.Args); break;
            case "on_cards_draw": Do("CardsDraw", args.Args); break;
            case "on_refresh_deck": Do("RefreshDeck", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "EventOnDrawCompleted":
                SendEvent(new LogicEventArgs("on_show_hand", args.Args));
                break;
            case "EventOnDeckGenerateCompleted":
                SendActiveLogic("end_deck_generate", args.Args);
                break;
        }
    }
}
