/*
 * Routes shop events to Do: on_shop_ready shows the shop and on_shop_hide closes it. Daily bonus
 * spins, instant buys, offers, the no-ads flag and localization each get their own action. Every
 * result is relayed to the active logic unchanged.
 */
using ru.evrevex.logic;
using UnityEngine;

public class ShopAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_shop_ready": Do("Show", args.Args); break;
            case "on_shop_hide": Do("Hide", args.Args); break;
            case "on_dailybonus_spins_buy": Do("BuyDailyBonusSpins", args.Args); break;
            case "on_instant_buy": Do("InstantBuy", args.Args); break;
            case "on_offer_buy": Do("OfferBuy", args.Args); break;
            case "on_set_no_ads": Do("SetNoAds", args.Args); break;
            case "on_localization": Do("Localization", args.Args); break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
