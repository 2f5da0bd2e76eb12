/*
 * Updates the player panels: bids, timers, avatars, balances and gift icons are driven through Do
 * from global events. Every result goes unchanged to the active logic.
 */
using ru.evrevex.logic;
using UnityEngine;

using ExitGames.Client.Photon;

public class PlayersPanelAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_refresh_bid_count": Do("RefreshBid", args.Args); break;
            // Both the plain and the underscore-prefixed refresh names reach RefreshPlayerPanel.
            case "_on_refresh_player_panel":
            case "on_refresh_player_panel": Do("RefreshPlayerPanel", args.Args); break;
            case "on_refresh_timer": Do("RefreshTimer", args.Args); break;
            case "_on_refresh_avatar": Do("RefreshAvatar", args.Args); break;
            case "_on_refresh_player_balance": Do("RefreshBalance", args.Args); break;
        
            // Hiding the gifts panel shows the gift icon here, while PPSendGiftsAssigner maps the
            // same name to HideGifts.
            case "on_hide_gifts": Do("ShowGiftsIcon", args.Args); break;
            case "_on_hide_gift_icon": Do("HideGiftIcon", args.Args); break;
            // _on_hide_gift likewise maps to ShowGiftIcon here, while PPSendGiftsAssigner maps it
            // to HideGift.
            case "_on_hide_gift": Do("ShowGiftIcon", args.Args); break;
            case "on_default_gifts_show": Do("ShowDefaultGifts", args.Args); break;
            case "on_default_gifts_hide": Do("HideDefaultGifts", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
