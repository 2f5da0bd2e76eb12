/*
 * Runs the main lobby screen. On entry it shows the lobby canvas or page, fills the player info
 * bar and hands the controller to the Photon view. Unless paused, it posts a "lobby_info" init
 * request with the account, device and region. Menu buttons switch the controller to other logics.
 * While the shared profile's isCreateNow is false, an entry forwards the social profile and deep
 * link to mods once. The Photon connect starts on the end_lobby_init event, and failed connects
 * are retried with reconnect requests.
 */
using UnityEngine;
using System.Collections.Generic;
using ru.evrevex.spades.models;

namespace ru.evrevex.spades{
    public class Lobby : SpadesUnityLogicAdvanced
    {

        public Lobby()
        {
        }

        public override void OnEnter(params object[] args)
        {
            MainSettings.GA.LogScreen("Main lobby");
            // Hands screen dimming back to the OS.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            // Cleared only for the "pause" key, which skips the init request at the end.
            bool openPage = true;
            this.Controller.MainGameMode = MainGameController.GameMode.Lobby;
            // No arguments shows the whole lobby canvas, which LeaveGame relies on after hiding
            // the game canvas; with a key only the page changes.
            if (args.Length == 0) {
                this.ParentAdvanced.DoGlobalEvent(this, "on_show_canvas", "lobby");
            } else {
                string key = (string)args[0];
                switch (key) {
                    case "pause":
                        openPage = false;
                        break;
                    case "Collections":
                        this.ParentAdvanced.DoGlobalEvent(this, "on_show_page", (int)MainGameController.PAGE.LOBBY);
                        // The sub-logic is activated partway through this OnEnter; the lines below
                        // still run afterwards, so the info-bar refresh and the init request
                        // happen as well.
                        this.Controller.SetActiveLogic("Collections");
                        break;
                    case "Friends":
                        this.ParentAdvanced.DoGlobalEvent(this, "on_show_page", (int)MainGameController.PAGE.LOBBY);
                        this.Controller.SetActiveLogic("Friends");
                        break;
                    default:
                        this.ParentAdvanced.DoGlobalEvent(this, "on_show_page", (int)MainGameController.PAGE.LOBBY);
                        break;
                }
            }
            // Coin balance and level are read from the widgets by type and sent as strings; the
            // final false is passed to the view as is.
            this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_lobby_player_info", 
                this.Controller.selfPlayer.Name,
                ((BalanceWidget)this.Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count.ToString(),
                ((LevelWidget)this.Controller.selfPlayer.Widgets[WidgetTypes.LEVEL]).Level.ToString(),
                this.Controller.selfPlayer.Avatar,
                false);
            this.ParentAdvanced.DoGlobalEvent(this, "on_photon_controller_init", this.Controller);
            this.CheckRegistrationOnInitScene();
            if (openPage) {
                this.Request();
            }
        }
        public override void  End(params object[] args)
        {
            switch ((string)args[0]) {
                case "end_canvas_activated":
                    Debug.Log("LOBBY");
                    this.ParentAdvanced.DoGlobalEvent(this, "on_show_page_fast", (int)MainGameController.PAGE.LOBBY);
                    break;
                case "end_lobby_init":
                    Debug.Log("Lobby - end_lobby_init");
                    this.Controller.photonRequestQueue.Enqueue(new MainConnectRequestCmd(this.Controller));
                    break;
                case "end_photon_connected":
                    Debug.Log("Lobby - end_photon_connected");
                    break;
            }
        }
        public override void  Btn(params object[] args)
        {
            switch ((string)args[0]) {
                case "btn_show_page":
                    var pageArgs = args[1] as object[];
                    switch ((int)pageArgs[0]) {
                        case (int)MainGameController.PAGE.SHOP:
                            this.Controller.SetActiveLogic("Shop");
                            break;
                        case (int)MainGameController.PAGE.LEADERBOARD:
                            this.Controller.SetActiveLogic("Leaderboard");
                            break;
                        case (int)MainGameController.PAGE.HELP:
                            this.Controller.SetActiveLogic("Help");
                            break;
                        case (int)MainGameController.PAGE.OPTIONS:
                            this.Controller.SetActiveLogic("Options");
                            break;
                    }
                    break;
                case "btn_single_game":
                    this.Controller.SetActiveLogic("SingleGameStart");
                    break;
                case "btn_online_lobby":
                    this.Controller.SetActiveLogic("Start");
                    break;
                case "btn_game_with_friends":
                    OneSignal.RegisterForPushNotifications();
                    this.Controller.SetActiveLogic("Start", new object[]{ "GameWithFriends" });
                    break;
                case "btn_get_daily_bonus":
                    this.Controller.SetActiveLogic("DailyBonus");
                    break;
                case "btn_mail":
                    this.Controller.SetActiveLogic("Mail");
                    break;
                case "btn_friends":
                    this.Controller.SetActiveLogic("Friends");
                    break;
                case "btn_collections":
                    this.Controller.SetActiveLogic("Collections");
                    break;
                case "btn_escape_game":
                    // Quitting asks for confirmation through the system message panel; the yes and
                    // no buttons below answer it.
                    this.ParentAdvanced.DoGlobalEvent(this, "on_show_system_message_panel", "escape_game", "system_message_header_6", "system_message_text_6");
                    break;
                case "btn_escape_game_yes":
                    this.ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
                    // Application.Quit is ignored in the Unity editor and takes effect only in a
                    // built player.
                    Application.Quit();
                    break;
                case "btn_escape_game_no":
                    this.ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
                    break;
            }
        }
        public override void  Photon(params object[] args)
        {
            switch ((string)args[0]) {
                case "photon_connected":
                    object[] t = (object[])args[1];
                    if ((bool)t[0]) {
                        // A success goes to End, which only logs it; a failure queues a reconnect,
                        // and no retry count is kept.
                        this.End("end_photon_connected");
                    } else {
                        this.Controller.photonRequestQueue.Enqueue(new ReconnectRequestCmd(this.Controller));
                    }
                    break;
            }
        }

        /// <summary>
        /// acc_type and refer_type both carry AuthType as an int, and onesignal falls back to an
        /// empty string when no id is stored.
        /// </summary>
        private void  Request()
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("cmd", "init");
            param.Add("uid", this.Controller.DeviceId);
            param.Add("username", this.Controller.selfPlayer.Name);
            param.Add("version", this.Controller.Version);
            param.Add("acc_type", (int)this.Controller.AuthType);
            param.Add("acc_id", this.Controller.UserID);
            param.Add("avatar", this.Controller.selfPlayer.Avatar);
            param.Add("device", this.Controller.DeviceModel);
            param.Add("onesignal", PlayerPrefs.GetString("onesignal_userid", string.Empty));
            param.Add("refer_type", (int)this.Controller.AuthType);
            param.Add("refer_id", this.Controller.DeepLinkFriendId);
            // Region is "ru" only for a Russian system language, otherwise "en".
            string lang = Application.systemLanguage == SystemLanguage.Russian? "ru": "en";
            param.Add("region", lang);
            this.ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "lobby_info", param, "POST");
        }

		private void  CheckRegistrationOnInitScene() {
			Debug.Log("CheckRegistrationOnInitScene " + ProfileSingleton.Instance.isCreateNow);
			// isCreateNow on the shared profile works as a once flag: while it is false, the
			// profile and deep link go to mods, and it is then set true, so later entries skip
			// this.
			if (!ProfileSingleton.Instance.isCreateNow) {
				this.Mod("mod_get_social_profile", new object[]{
					ProfileSingleton.Instance.id,
					ProfileSingleton.Instance.name,
					ProfileSingleton.Instance.avatar,
					ProfileSingleton.Instance.auth,
					ProfileSingleton.Instance.friends
				});
				this.Mod("mod_get_deep_link", new object[]{
					ProfileSingleton.Instance.link
				});
				ProfileSingleton.Instance.isCreateNow = true;
			}
		}
		
	}

}
