/*
 * Drives the shop page. OnEnter stores the logic to return to, Lobby unless another is passed in
 * args[0], then switches the game mode and shows the shop page. Btn sends navigation buttons to
 * other logics and handles the offer popup. After the page transition, End marks the shop ready
 * and, when the offers source returns details, sends a show_offer request and opens the offer.
 * OnExit hides both the offer and the shop.
 */
using System.Collections.Generic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using ru.evrevex.spades.controllers;

public class Shop : SpadesUnityLogicAdvanced
{
    private string previousLogic;

    public override void OnEnter(params object[] args)
    {
        previousLogic = "Lobby";

        if (args.Length > 0)
        {
            previousLogic = (string)args[0];
        }

        Controller.MainGameMode = MainGameController.GameMode.Shop;
        
        DoGlobalEvent(this, "on_set_no_ads", Controller.AdEnable);

        DoGlobalEvent(this, "on_show_page", (int)MainGameController.PAGE.SHOP);
    }

    /// <summary>
    /// Posts a show_offer command with the device id through the on_afapi_request event.
    /// </summary>
    private void ShowOfferRequest()
    {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("cmd", "show_offer");
        _params.Add("uid", Controller.DeviceId);

        DoGlobalEvent(this, "on_afapi_request", "show_offer", _params, "POST");
    }

    public override void Btn(params object[] args)
    {
        switch ((string)args[0])
        {
            case "btn_show_page":

                args = args[1] as object[];

                // The inner args[0] is a page number compared with MainGameController.PAGE; other
                // pages do nothing.
                switch ((int)args[0])
                {
                    case (int)MainGameController.PAGE.LOBBY:
                        Controller.SetActiveLogic("Lobby", "key");
                        break;
                    case (int)MainGameController.PAGE.LEADERBOARD:
                        Controller.SetActiveLogic("Leaderboard");
                        break;
                    case (int)MainGameController.PAGE.HELP:
                        Controller.SetActiveLogic("Help");
                        break;
                    case (int)MainGameController.PAGE.OPTIONS:
                        Controller.SetActiveLogic("Options");
                        break;
                }
                
                break;

            case "btn_back_to_previous":
                
                // Lobby reopens with "key", OnlineLobby returns to Start, and any other stored
                // name is activated as it is.
                switch (previousLogic)
                {
                    case "Lobby":
                        Controller.SetActiveLogic("Lobby", "key");
                        break;
                    case "OnlineLobby":
                        Controller.SetActiveLogic("Start");
                        break;
                    default:
                        Controller.SetActiveLogic(previousLogic);
                        break;
                }

                break;

            case "btn_offer_close":
                DoGlobalEvent(this, "on_hide_offer");
                break;
            
            case "btn_offer_buy":
                DoGlobalEvent(this, "on_hide_offer");
                
                // The offer closes first, and the purchase event fires only when the offers source
                // returns a purchase.
                var _purchase = Controller.offers.GetPurchase();
                if(_purchase != null)
                    DoGlobalEvent(this, "on_offer_buy", _purchase);

                break;

            // Friends and Collections both open Lobby, with their name passed as its argument.
            case "btn_friends":
                Controller.SetActiveLogic("Lobby", "Friends");
                break;

            case "btn_collections":
                Controller.SetActiveLogic("Lobby", "Collections");
                break;
        }
    }

    public override void End(params object[] args)
    {
        switch ((string)args[0])
        {
            case "end_transition_page":
                
                DoGlobalEvent(this, "on_shop_ready");

                //-- offers ---
                var _data = Controller.offers.GetOfferDetails();
                if (_data != null)
                {
                    ShowOfferRequest();
                    DoGlobalEvent(this, "on_show_offer", _data);
                }

                break;
            
            case "end_offer_timer":
                DoGlobalEvent(this, "on_hide_offer");
                break;
        }
    }

    public override void OnExit(params object[] args)
    {
        DoGlobalEvent(this, "on_hide_offer");
        DoGlobalEvent(this, "on_shop_hide");
    }
}
