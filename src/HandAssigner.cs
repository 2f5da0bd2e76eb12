/*
 * Connects the card hand to the event system. Global events about angle, card visibility,
 * activation, placement and refreshes become named Do actions. Flip, draw and selection results
 * are renamed from their Event form to end_ names for the active logic. Hidden-card and card-view
 * lookup results are broadcast as new global events. Unlisted names are dropped in both
 * directions.
 */
using ru.evrevex.logic;
using UnityEngine;

public class HandAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_refresh_angle": Do("RefreshAngle", args.Args); break;
            case "on_see_cards": Do("SeeCards", args.Args); break;
            case "on_refresh_cards": Do("RefreshCards", args.Args); break;
            // DeckAssigner's on_show_hand arrives re-broadcast, as _on_show_hand.
            case "_on_show_hand": Do("Show", args.Args); break;
            case "on_set_active_cards_in_hand": Do("SetActiveCardsInHand", args.Args); break;
            case "on_set_player_card_to_hand": Do("SetCardToHand", args.Args); break;
            case "on_refresh_hand": Do("RefreshHand", args.Args); break;
            case "on_fast_refresh_hand": Do("FastRefreshHand", args.Args); break;
           
            // Lookup request whose answer comes back as EventGetCardViewById and is rebroadcast as
            // _end_get_card_view_by_id.
            case "on_get_card_view_by_id": Do("GetCardViewById", args.Args); break;
        }
    }

    /// <summary>
    /// Only the five listed result names are forwarded, and any other result is ignored, unlike the
    /// assigners that relay everything.
    /// </summary>
    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "EventEndCardsFlip":
                SendActiveLogic("end_cards_flip", args.Args);
                break;          
            case "EventEndCardsDraw":
                SendActiveLogic("end_cards_draw", args.Args);
                break;
            case "EventEndCardSelected": 
                SendActiveLogic("end_card_selected", args.Args);
                break;
            case "EventHideCardInBookContainer":
                SendEvent(new LogicEventArgs("on_hide_card_in_book_container", args.Args));
                break;
            // The lookup answer goes out globally as end_get_card_view_by_id and carries the
            // original arguments.
            case "EventGetCardViewById":
                SendEvent(new LogicEventArgs("end_get_card_view_by_id", args.Args));
                break;
        }
    }
}
