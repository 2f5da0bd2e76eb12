/*
 * Routes the five book events from the controller to this object's component by method name, and
 * turns its two completion results into end_ events for the active logic; any other event or
 * result is ignored.
 */
using ru.evrevex.logic;

/// <summary>
/// Hands the book events to BookView; its finished animations go to the active logic as end_ events.
/// </summary>
public class BookAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_add_card_to_book": Do("AddCard", args.Args); break;
            case "on_add_player_card_to_book": Do("AddPlayerCard", args.Args); break;
            case "on_fast_add_card_to_book": Do("FastAddCard", args.Args); break;
            case "on_hide_cards_from_book": Do("HideCards", args.Args); break;
            case "on_fast_hide_cards": Do("FastHideCards", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "EventEndAddCardToBook":
                // The result's values go on nested as one array after the event name, not spread
                // out.
                SendActiveLogic("end_add_card_to_book", args.Args);
                break;
            case "EventEndHideCardsFromBook":
                SendActiveLogic("end_hide_cards_from_book", args.Args);
                break;
        }
    }
}
