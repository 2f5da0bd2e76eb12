/*
 * Tears down a finished or abandoned game and sends the player onward. It clears table widgets and
 * panels, saves single-player games and shows an interstitial if the game had started. It then
 * hides the game canvas and activates Lobby or Start, or goes to JoinOrCreate. OnEnter picks the
 * target from its arguments, and the menu buttons in Btn reuse the same helpers. On each leaving
 * path Hide, Save and Ads run in that order.
 */
using UnityEngine;
using ru.evrevex.spades.models;

namespace ru.evrevex.spades{
    public class LeaveGame : SpadesUnityLogicAdvanced {

        public LeaveGame()  {}

        public override void OnEnter (params object[] args) {
            Mod("mod_hide_player_profile");
            this.ParentAdvanced.DoGlobalEvent(this, "on_hide_gifts");
            string key = string.Empty;
            // With no arguments the player goes to Lobby; any argument, such as the "key" sent
            // from JoinOrCreate, leads to Start instead.
            if (args.Length > 0) {
                key = (string)args[0];
            }
            // not_press_ready only shows a message and does not tear anything down; the teardown
            // then comes from a btn_leave_online or btn_new_game_online press.
            if (key == "not_press_ready") {
                this.ParentAdvanced.DoGlobalEvent(this, "on_show_system_message_panel", "not_press_ready", "system_message_header_5", "system_message_text_5");
            } else {
                this.Hide();
                this.Save();
                this.Ads();
                if (args.Length == 0) {
                    // Only the game canvas is hidden here, because Lobby, entered without
                    // arguments, shows the lobby canvas in its own OnEnter.
                    this.Exit();
                    this.Controller.SetActiveLogic("Lobby");
                } else {
                    // Start is activated instead of Lobby, so the lobby canvas is shown here
                    // before the game canvas is hidden.
                    this.ParentAdvanced.DoGlobalEvent(this, "on_show_canvas", "lobby");
                    this.Exit();
                    this.Controller.SetActiveLogic("Start");
                }
            }
        }
        public override void  Btn(params object[] args)
        {
            switch ((string)args[0]) {
                case "btn_leave_online":
                    this.Hide();
                    this.Save();
                    this.Ads();
                    this.ParentAdvanced.DoGlobalEvent(this, "on_show_canvas", "lobby");
                    this.Exit();
                    this.Controller.SetActiveLogic("Start");
                    break;
                // A new online game leaves the game canvas up and goes straight to JoinOrCreate.
                case "btn_new_game_online":
                    this.Hide();
                    this.Save();
                    this.Ads();
                    this.Controller.SetActiveLogic("JoinOrCreate");
                    break;
            }
        }
        public override void  Photon(params object[] args)
        {
            Debug.Log("Leave game >>>> >>>> >>>> " + (string)args[0]);
        }

        private void  Hide()
        {
            // Empties the local player's gift widget, zeroes the four score values, hides the
            // cards (passing 4), and closes every in-game panel and the chat.
            this.Controller.selfPlayer.Widgets[WidgetTypes.MY_GIFTS].Do("clean");
            this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_score_info", 0, 0, 0, 0);
            this.ParentAdvanced.DoGlobalEvent(this, "on_fast_hide_cards", 4);
            this.ParentAdvanced.DoGlobalEvent(this, "on_hide_score_round");
            this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_deck");
            this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_hand");
            this.ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
            this.ParentAdvanced.DoGlobalEvent(this, "on_hide_game_menu_panel");
            this.ParentAdvanced.DoGlobalEvent(this, "on_hide_count_bid_panel");
            this.ParentAdvanced.DoGlobalEvent(this, "on_hide_type_bid_panel");
            this.ParentAdvanced.DoGlobalEvent(this, "on_hide_ingame_shop");
            this.ParentAdvanced.DoGlobalEvent(this, "on_clear_chat");
        }

        private void  Ads()
        {
            // The interstitial is shown only for a started game, so leaving before the start shows
            // no ad.
            if (this.Controller.game.isStarted) {
                this.ParentAdvanced.DoGlobalEvent(this, "on_show_interstitial");
            }
        }

        private void  Save()
        {
            // Only single-player games are saved here.
            if (this.Controller.game.gameType == GameTypes.SINGLE) {
                this.Controller.SaveSingleGame();
            }
        }

        private void  Exit()
        {
            this.ParentAdvanced.DoGlobalEvent(this, "on_hide_canvas", "game");
        }

    }

}
