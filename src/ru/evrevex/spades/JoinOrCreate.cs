/*
 * Moves the player into an online table: it leaves any room it is still in or connects, then joins
 * the lobby, tries to join a room for the current game bet, and creates one if that join fails.
 * Photon() and End() react to the results of commands queued on Controller.photonRequestQueue, so
 * each reply starts the next step. The loaderInfo field is shared by OnEnter and Photon, so the
 * loader panel is shown again only when its text changes.
 */
using UnityEngine;

namespace ru.evrevex.spades {
    public class JoinOrCreate : SpadesUnityLogicAdvanced {

        /// <summary>
        /// Last loader label, "JOINING" or "RECONNECTING"; it is checked before each show, so
        /// repeated connect results of the same kind do not show the panel again.
        /// </summary>
        private string loaderInfo;

        public JoinOrCreate () { }

        public override void OnEnter (params object[] args) {
            Debug.LogError(" +++>> PhotonNetwork.networkingPeer.State: " + PhotonNetwork.networkingPeer.State);
            // Set to JOINING without showing the panel, so a first successful connect shows no
            // loader; the panel appears only after a failed connect switches the label to
            // RECONNECTING.
            loaderInfo = "JOINING";
            // When still in a room only a leave request is queued, and the seat panels are not
            // reset here.
            if (PhotonNetwork.inRoom) {
                this.Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(this.Controller));
            } else {
                this.Refresh();
                this.Controller.photonRequestQueue.Enqueue(new MainConnectRequestCmd(this.Controller));
            }
            MainSettings.cacheSliceIndex = 0;
            // Sends the prize, the bet and the limits joined as "min/max"; for example, Minlimit
            // 100 and Maxlimit 500 give "100/500".
            this.ParentAdvanced.DoGlobalEvent(this, "on_show_game_is_starting",
                this.Controller.tables.currentGame.Prize,
                this.Controller.tables.currentGame.Bet.ToString(),
                this.Controller.tables.currentGame.Minlimit + "/" + this.Controller.tables.currentGame.Maxlimit);
        }
        
        /// <summary>
        /// Puts seat panels 0, 1 and 2 into the waiting state with the localized WAITING... text.
        /// </summary>
        private void Refresh () {
            this.ParentAdvanced.DoGlobalEvent(this, "on_hide_gifts");
            this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_player_panel", 0, TextManager.GetString("WAITING..."), "waiting");
            this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_player_panel", 1, TextManager.GetString("WAITING..."), "waiting");
            this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_player_panel", 2, TextManager.GetString("WAITING..."), "waiting");
        }

        public override void Photon (params object[] args) {
            switch ((string)args[0]) {
                case "photon_connected":
                    // args[1] carries the result array, and its first element is the connect
                    // success flag.
                    object[] t = (object[])args[1];
                    if ((bool)t[0]) {
                        if (loaderInfo != "JOINING") {
                            loaderInfo = "JOINING";
                            this.ParentAdvanced.DoGlobalEvent(this, "on_show_system_loader_panel", "JOINING...");
                        }
                        this.Refresh();
                        this.Controller.photonRequestQueue.Enqueue(new JoinLobbyRequestCmd(this.Controller));
                    } else {
                        if (loaderInfo != "RECONNECTING") {
                            loaderInfo = "RECONNECTING";
                            this.ParentAdvanced.DoGlobalEvent(this, "on_show_system_loader_panel", "RECONNECTING...");
                        }
                        // A failed connect is retried by queuing a reconnect; this class keeps no
                        // retry count.
                        this.Controller.photonRequestQueue.Enqueue(new ReconnectRequestCmd(this.Controller));
                    }
                    break;
                case "photon_error_response":
                    object[] e = (object[])args[1];
                    // Error "5008" abandons joining: the room is left and LeaveGame receives a key
                    // argument, which sends it down its path that shows the lobby canvas and
                    // activates Start. Any other error restarts from a fresh connect.
                    if((string)e[0] == "5008"){
                        this.Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(this.Controller));
                        this.Controller.SetActiveLogic("LeaveGame", "key");
                    }else{
                        this.Controller.photonRequestQueue.Enqueue(new MainConnectRequestCmd(this.Controller));
                    }
                    break;
            }
        }

        public override void End (params object[] args) {
            switch ((string)args[0]) {
                case "end_joined_lobby":
                    // The lobby join is followed by a room join using Controller.game.bet.
                    this.Controller.photonRequestQueue.Enqueue(new JoinRoomRequestCmd(this.Controller, this.Controller.game.bet));
                    break;
                case "end_joined_room":
                    object[] t = (object[])args[1];
                    if ((bool)t[0]) {
                        Debug.Log("Room name " + PhotonNetwork.room.name + " Actor Id = " + PhotonNetwork.player.ID);
                        // Dealer and leader are derived from the local actor ID through
                        // IndexTranslator, with first arguments 1 and 2, before FillRoom takes
                        // over.
                        this.Controller.game.dealer = MainSettings.IndexTranslator(1, PhotonNetwork.player.ID);
                        this.Controller.game.leader = MainSettings.IndexTranslator(2, PhotonNetwork.player.ID);
                        this.Controller.SetActiveLogic("FillRoom");
                    } else {
                        // When no room could be joined, one is created with the same bet.
                        this.Controller.photonRequestQueue.Enqueue(new CreateRoomRequestCmd(this.Controller, this.Controller.game.bet, 0));
                    }
                    break;
            }
        }

        public override void OnExit (params object[] args) {
            // Hides both overlays, including the loader panel that reconnects may have shown.
            this.ParentAdvanced.DoGlobalEvent(this, "on_hide_lobby_blackbkg");
            this.ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
        }

    }

}
