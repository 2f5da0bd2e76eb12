/*
 * Runs the leaderboard page. It shows the lists the controller already holds, then on each tab
 * press posts a "leaderboard_around" request and rebuilds Controller.topLeaderboard and
 * scoresLeaderboard from the JSON reply. The tabs form two groups: top (0 main, 1 friends) and
 * bottom (0 weekly, 1 monthly, 2 lifetime). The selection before each press is kept, so an ERR
 * reply can restore it. A successful reply clears refreshViews, and OnUpdate sets it again once
 * the accumulated update deltas pass 1, which limits how often presses are accepted.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using ru.evrevex.spades.models;

namespace ru.evrevex.spades{
    public class Leaderboard : SpadesUnityLogicAdvanced
    {
        /// <summary>
        /// Selected top tab: 0 for main, 1 for friends. It is also sent as the friends flag of the
        /// bottom-tab requests.
        /// </summary>
        private int currentTopIndexButton;
        private int currentBottomIndexButton;

        /// <summary>
        /// Selection from before the last press; the ERR branch of AnalysisData restores it.
        /// </summary>
        private int oldTopIndexButton;
        private int oldBottomIndexButton;
        /// <summary>
        /// Sum of the OnUpdate deltas since the last successful load.
        /// </summary>
        private float df;
        /// <summary>
        /// True while tab presses are accepted; it is cleared after each successful load.
        /// </summary>
        private bool refreshViews;

        public Leaderboard()
        {
        }

        public override void OnEnter(params object[] args)
        {

            this.Controller.MainGameMode = MainGameController.GameMode.Leaderboard;
            this.Controller.LoadLeaderboard();
            this.ParentAdvanced.DoGlobalEvent(this, "on_show_page", (int)MainGameController.PAGE.LEADERBOARD);
            // Starts true, so the first press after entering is accepted at once.
            this.refreshViews = true;
            this.df = 0f;
            // The default selection is main lifetime, top 0 and bottom 2, the same as
            // btn_main_leaderboard selects.
            this.currentTopIndexButton = 0;
            this.currentBottomIndexButton = 2;
            this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "top", 0);
            this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "bottom", 2);
            // The views get whatever the controller lists hold after LoadLeaderboard; no request
            // is made on entry.
            this.ParentAdvanced.DoGlobalEvent(this, "on_leaderboard_leaders_init", Controller.topLeaderboard);
            this.ParentAdvanced.DoGlobalEvent(this, "on_leaderboard_scores_init", Controller.scoresLeaderboard);
            
        }
        /// <summary>
        /// While presses are blocked, args[0] is added on each update until the sum exceeds 1. For
        /// example, deltas 0.4, 0.4 and 0.3 reach 1.1 and reopen presses on the third call. Nothing
        /// accumulates while presses are open.
        /// </summary>
        public override void OnUpdate (params object[] args) {
            if (!this.refreshViews) {
                this.df += (float)args[0];
                if (this.df > 1f) {
                    this.df = 0f;
                    this.refreshViews = true;
                }
            }
        }
        public override void  Btn(params object[] args)
        {
            Debug.Log((string)args[0]);
            switch ((string)args[0]) {
                case "btn_show_page":
                    // The page id is the first element of the nested array in args[1]. The
                    // LEADERBOARD page has no case here, so pressing it does nothing.
                    var pageArgs = args[1] as object[];
                    switch ((int)pageArgs[0]) {
                        case (int)MainGameController.PAGE.LOBBY:
                            this.Controller.SetActiveLogic("Lobby", "key");
                            break;
                        case (int)MainGameController.PAGE.SHOP:
                            // Shop receives the name of this logic as its argument.
                            this.Controller.SetActiveLogic("Shop", new object[]{ "Leaderboard" });
                            break;
                        case (int)MainGameController.PAGE.HELP:
                            this.Controller.SetActiveLogic("Help");
                            break;
                        case (int)MainGameController.PAGE.OPTIONS:
                            this.Controller.SetActiveLogic("Options");
                            break;
                    }
                    break;
                case "btn_main_leaderboard":
                    // Presses within the cooldown after a load are ignored; a request itself does
                    // not lock, so presses before its reply are accepted.
                    if (!this.refreshViews) {
                        return;
                    }
                    // Resets both groups to main lifetime and requests the around list with
                    // friends 0.
                    this.oldTopIndexButton = this.currentTopIndexButton;
                    this.currentTopIndexButton = 0;
                    this.oldBottomIndexButton = this.currentBottomIndexButton;
                    this.currentBottomIndexButton = 2;
                    this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "top", 0);
                    this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "bottom", 2);
                    this.RequestLeaderboard("around");
                    break;
                case "btn_friends_leaderboard":
                    if (!this.refreshViews) {
                        return;
                    }
                    // The friends tab keeps lifetime as the bottom tab and sends friends 1.
                    this.oldTopIndexButton = this.currentTopIndexButton;
                    this.currentTopIndexButton = 1;
                    this.oldBottomIndexButton = this.currentBottomIndexButton;
                    this.currentBottomIndexButton = 2;
                    this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "top", 1);
                    this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "bottom", 2);
                    this.RequestLeaderboard("around", 1);
                    break;
                case "btn_week_leaderboard":
                    if (!this.refreshViews) {
                        return;
                    }
                    // Bottom tabs keep the top tab and pass it as the friends flag; for example,
                    // weekly while on friends sends "weekly" with 1.
                    this.oldTopIndexButton = this.currentTopIndexButton;
                    this.oldBottomIndexButton = this.currentBottomIndexButton;
                    this.currentBottomIndexButton = 0;
                    this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "bottom", 0);
                    this.RequestLeaderboard("weekly", this.currentTopIndexButton);
                    break;
                case "btn_month_leaderboard":
                    if (!this.refreshViews) {
                        return;
                    }
                    this.oldTopIndexButton = this.currentTopIndexButton;
                    this.oldBottomIndexButton = this.currentBottomIndexButton;
                    this.currentBottomIndexButton = 1;
                    this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "bottom", 1);
                    this.RequestLeaderboard("monthly", this.currentTopIndexButton);
                    break;
                case "btn_lifetime_leaderboard":
                    if (!this.refreshViews) {
                        return;
                    }
                    this.oldTopIndexButton = this.currentTopIndexButton;
                    this.oldBottomIndexButton = this.currentBottomIndexButton;
                    this.currentBottomIndexButton = 2;
                    this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "bottom", 2);
                    // Lifetime uses the around command, which matches the main tab when the top
                    // tab is 0.
                    this.RequestLeaderboard("around", this.currentTopIndexButton);
                    break;
                case "btn_friends":
                    // Friends and Collections open through Lobby, whose OnEnter shows the lobby
                    // page before activating them.
                    this.Controller.SetActiveLogic("Lobby", "Friends");
                    break;
                case "btn_collections":
                    this.Controller.SetActiveLogic("Lobby", "Collections");
                    break;
            }
        }
        public override void Response(params object[] args) {
            switch ((string)args[0]) {
                // Transport and RPC errors are only logged; the buttons stay on the new selection,
                // because only an ERR status restores the old one.
                case "response_jsonrpc_error":
                    Debug.Log("response_jsonrpc_error");
                    break;
                case "response_jsonrpc_rpcerror":
                    Debug.Log("response_jsonrpc_rpcerror");
                    break;
                case "response_jsonrpc":
                    Debug.Log("response_jsonrpc");
                    // The reply is parsed here first, then the same data goes to the base handler.
                    this.AnalysisData((JsonData)args[1]);
                    base.Response("response_jsonrpc", args[1]);
                    break;
            }
        }

        /// <summary>
        /// Applies a leaderboard reply. Replies whose cmd is not around, monthly or weekly, and
        /// statuses other than OK or ERR, change nothing.
        /// </summary>
        private void  AnalysisData(JsonData data)
        {
            switch ((string)data["cmd"]) {	
                case "around":
                case "monthly":
                case "weekly":
                    switch ((string)data["status"]) {
                        case "OK":
                            this.ParentAdvanced.DoGlobalEvent(this, "on_leaderboard_leaders_hide");
                            this.ParentAdvanced.DoGlobalEvent(this, "on_leaderboard_scores_hide");
                            // Both lists are emptied before the refill, so no rows from the
                            // previous tab remain.
                            this.Controller.topLeaderboard.Clear();
                            this.Controller.scoresLeaderboard.Clear();
                            Debug.Log(this.Controller.topLeaderboard.Count);
                            Debug.Log(this.Controller.scoresLeaderboard.Count);
                            string playerName = (string)data["player"]["username"];
                            // The player's own rows are marked by matching rank, not id, in both
                            // lists.
                            int playerRank = (int)data["player"]["rank"];
                            JsonData tops = data["top"];
                            for (int i = 0; i < tops.Count; i++) {
                                this.Controller.topLeaderboard.Add(
                                    new LeaderboardItemModel((int)tops[i]["id"],
                                        (int)tops[i]["rank"],
                                        (int)tops[i]["score"],
                                        (string)tops[i]["username"],
                                        (string)tops[i]["avatar"],
                                        (int)tops[i]["exp"],
                                        (int)tops[i]["rank"] == playerRank));
                            }
                            JsonData scores = data["scores"];
                            for (int j = 0; j < scores.Count; j++) {
                                // Rows whose rank is already in the top list are skipped; for
                                // example, rank 3 present in both arrays gives one row, in
                                // topLeaderboard only.
                                if (!this.Controller.topLeaderboard.ContaiansByPlace((int)scores[j]["rank"])) {
                                    this.Controller.scoresLeaderboard.Add(
                                        new LeaderboardItemModel((int)scores[j]["id"],
                                            (int)scores[j]["rank"],
                                            (int)scores[j]["score"],
                                            (string)scores[j]["username"],
                                            (string)scores[j]["avatar"],
                                            (int)scores[j]["exp"],
                                            (int)scores[j]["rank"] == playerRank));
                                }
                            }
                            // Only the main lifetime result (around with top 0) is persisted;
                            // friends, weekly and monthly results are not saved.
                            if ((string)data["cmd"] == "around" && this.currentTopIndexButton == 0) {
                                this.Controller.SaveLeaderboard();
                            }
                            // Starts the press cooldown that OnUpdate ends.
                            this.df = 0f;
                            this.refreshViews = false;
                            this.ParentAdvanced.DoGlobalEvent(this, "on_leaderboard_leaders_show");
                            this.ParentAdvanced.DoGlobalEvent(this, "on_leaderboard_scores_show");
                            break;
                        case "ERR":
                            // Reverts both groups to the selection from before the press and
                            // redraws the buttons; the lists keep their previous contents.
                            this.currentTopIndexButton = this.oldTopIndexButton;
                            this.currentBottomIndexButton = this.oldBottomIndexButton;
                            this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "top", this.currentTopIndexButton);
                            this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_leaderboard_buttons", "bottom", this.currentBottomIndexButton);
                            break;
                    }
                    break;
            }
        }
        public override void OnExit (params object[] args) {
            this.ParentAdvanced.DoGlobalEvent(this, "on_leaderboard_leaders_hide");
            this.ParentAdvanced.DoGlobalEvent(this, "on_leaderboard_scores_hide");
        }

        /// <summary>
        /// Posts to the leaderboard_around endpoint for every command: cmd chooses the list and
        /// friends is the top-tab index.
        /// </summary>
        private void  RequestLeaderboard(string cmd, int friends = 0)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("cmd", cmd);
            param.Add("uid", this.Controller.DeviceId);
            param.Add("friends", friends);
            this.ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "leaderboard_around", param, "POST");
        }
    }

}
