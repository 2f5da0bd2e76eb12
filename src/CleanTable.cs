/*
 * Clears the table after a game: it hides the profile, gifts, cards, score, panels, shop and chat,
 * empties the self player's gift widget and zeroes the score display. It then saves a
 * single-player game and always switches to "Start" with "Invitation". Online games first queue a
 * LeaveRoomRequestCmd. Photon and End only log their first argument, cast to string.
 */
using UnityEngine;
using ru.evrevex.spades.models;
using ru.evrevex.spades;

public class CleanTable : SpadesUnityLogicAdvanced 
{
	public override void OnEnter(params object[] args)
	{
        this.Mod("mod_hide_player_profile");
        this.DoGlobalEvent(this, "on_hide_gifts");
        Controller.selfPlayer.Widgets[WidgetTypes.MY_GIFTS].Do("clean");
        this.DoGlobalEvent(this, "on_refresh_score_info", 0, 0, 0, 0);
        this.DoGlobalEvent(this, "on_fast_hide_cards", 4);
        this.DoGlobalEvent(this, "on_refresh_deck");
        this.DoGlobalEvent(this, "on_refresh_hand");
        this.DoGlobalEvent(this, "on_hide_score_round");
        this.DoGlobalEvent(this, "on_hide_system_message_panel");
        this.DoGlobalEvent(this, "on_hide_game_menu_panel");
        this.DoGlobalEvent(this, "on_hide_count_bid_panel");
        this.DoGlobalEvent(this, "on_hide_type_bid_panel");
        this.DoGlobalEvent(this, "on_hide_ingame_shop");
        this.DoGlobalEvent(this, "on_clear_chat");

        if (Controller.game.gameType == GameTypes.SINGLE)
        {
            Controller.SaveSingleGame();
        }

        if (Controller.game.gameType == GameTypes.ONLINE)
        {
            // The leave request is only queued; the logic switch below happens at once, without
            // waiting for it to finish.
            Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
            Controller.SetActiveLogic("Start", "Invitation");
        }
        else {
            Controller.SetActiveLogic("Start", "Invitation");
        }
    }

    public override void Photon(params object[] args)
    {
        Debug.Log((string)args[0]);
    }

    public override void End(params object[] args)
    {
        Debug.Log((string)args[0]);
    }
}
