/*
 * Runs the deal phase of a round. Entering with no arguments starts a new round: it resets the
 * per-round controller state, bumps the round number and starts the card-draw animation. Entering
 * with arguments skips all of that. Queued draw results are consumed only after the animation
 * ends, or straight away on the argument path, and the first one stores the hands and passes
 * control to Bidding.
 */
using System.Collections.Generic;
using ru.evrevex.spades.models;
using ru.evrevex.spades;
using UnityEngine;

public class Deal : SpadesUnityLogicAdvanced
{
    bool isUpdate;

    public Deal() : base() { }

    public override void OnEnter(params object[] args)
    {
        isUpdate = false;
        Controller.LogicName = "Deal";
        ParentAdvanced.DoGlobalEvent(this,"on_set_menu_button", true);
        ParentAdvanced.DoGlobalEvent(this, "on_load_interstitial");
        // No arguments means a new round. Any argument means re-entry, so nothing is reset and
        // queued draw results may be consumed at once.
        if (args.Length == 0)
        {
            Controller.spadesController.Draw();
            //If new game for current user
            Controller.round = new Round();

            //clean game
            Controller.SpadesBroken = false;
            Controller.logicContainers = new Dictionary<int, LogicContainer>();
            Controller.bidLogicContainer = null;
            Controller.hands = null;
            Controller.game.roundNumber++;
            Camera.main.fieldOfView = 1f;
            //Refresh panels
            ParentAdvanced.DoGlobalEvent(this, "on_refresh_score_info", Controller.game.team1_score, Controller.game.team2_score, Controller.game.team1_bags, Controller.game.team2_bags);
            ParentAdvanced.DoGlobalEvent(this, "on_cards_draw");
        }
        else
        {
            isUpdate = true;
        }

    }

    public override void OnUpdate(params object[] args)
    {
        // The isUpdate gate keeps the dealt hands from reaching Bidding before on_cards_draw
        // finishes. Photon responses are drained regardless, one per frame.
        if (Controller.drawResponseQueue.Count > 0 && isUpdate )
        {
            DrawResponseResult(Controller.drawResponseQueue.Dequeue());
        }
        if (Controller.photonResponseQueue.Count > 0)
        {
            PhotonResponseResult(Controller.photonResponseQueue.Dequeue());
        }
    }

    public void DrawResponseResult(DrawResponse result)
    {
        Controller.hands = result.deck;
        Controller.SetActiveLogic("Bidding");
    }

    void PhotonResponseResult(PhotonResponse result)
    {
        Debug.Log("PhotonResponseResult " + result.nameEvent);
        switch (result.nameEvent)
        {
            case "buy_round":
                ParentAdvanced.DoGlobalEvent(this, "on_show_system_buy_round", (string)result.content[0]);
                break;
        }
    }

    public override void End(params object[] args)
    {
        switch ((string)args[0])
        {
            #region end_cards_draw
            case "end_cards_draw":
                isUpdate = true;
                break;
            #endregion

        }
    }

}
