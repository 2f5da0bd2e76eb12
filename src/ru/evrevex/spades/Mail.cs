/*
 * Runs the mailbox. Entering shows a loader, and a chain of End events connects to Photon, joins
 * the lobby and asks for mail. The JSON reply fills a MailCollection that the mail view was given
 * on entry. Each End event queues the next command, starting from end_system_loader_show. Mail
 * actions queue friendship or reward commands, and leaving clears the collection and disconnects
 * from Photon.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using ru.evrevex.spades.models;

namespace ru.evrevex.spades{
    public class Mail : SpadesUnityLogicAdvanced
    {
        /// <summary>
        /// Created anew on each entry and handed to the view through on_init_mail.
        /// </summary>
        private MailCollection mails;
        
        public Mail()
        {
        }
        
        public override void OnEnter(params object[] args)
        {
            this.Controller.MainGameMode = MainGameController.GameMode.Mail;
            this.mails = new MailCollection(this.Controller);
            this.ParentAdvanced.DoGlobalEvent(this, "on_init_mail", this.mails, "mail", this.Controller.gameOptions.sound);
            this.ParentAdvanced.DoGlobalEvent(this, "on_show_lobby_blackbkg");
            // No connect is queued here; it starts when the view reports end_system_loader_show.
            this.ParentAdvanced.DoGlobalEvent(this, "on_show_system_loader_panel", "CONNECTING...");
            this.ParentAdvanced.DoGlobalEvent(this, "on_photon_controller_init", this.Controller);
        }


        private void GetMail () {
            string lang = "en";
            if (Application.systemLanguage == SystemLanguage.Russian) {
                lang = "ru";
            }
            // The language is "ru" for a Russian system language, otherwise "en"; the 1 is passed
            // on as is.
            this.Controller.photonRequestQueue.Enqueue(new GetMailCmd(this.Controller, lang, 1));
        }

        public override void Btn(params object[] args) {
            switch ((string)args[0]) {
                case "btn_mail_action":{
                    // args[1] holds the action name and the mail model it applies to.
                    var actionArgs = args[1] as object[];
                    string action = (string)actionArgs[0];
                    IMFGModel model = (IMFGModel)actionArgs[1];
                    switch (action) {
                        // Confirm sends 0 and block sends 1, while reject and cancel both send 2,
                        // each with the mail id.
                        case "confirm":
                            this.Controller.photonRequestQueue.Enqueue(
                                new FriendshipMailCmd(this.Controller, model.Id, 0));
                            break;
                        case "reject":
                            this.Controller.photonRequestQueue.Enqueue(
                                new FriendshipMailCmd(this.Controller, model.Id, 2));
                            break;
                        case "block":
                            this.Controller.photonRequestQueue.Enqueue(
                                new FriendshipMailCmd(this.Controller, model.Id, 1));
                            break;
                        case "cancel":
                            this.Controller.photonRequestQueue.Enqueue(
                                new FriendshipMailCmd(this.Controller, model.Id, 2));
                            break;
                        case "accept":
                            this.Controller.photonRequestQueue.Enqueue(
                                new ClaimRewardCmd(this.Controller, model.Id));
                            break;
                    }
                    // Friendship requests and coin mails leave the collection as soon as the
                    // command is queued, without waiting for a reply; other mail types stay
                    // listed.
                    if (model.Type == MFGTypes.FRIENDSHIP_INCOMING_REQUEST ||
                        model.Type == MFGTypes.FRIENDSHIP_OUTGOING_REQUEST ||
                        model.Type == MFGTypes.SEND_COINS) {
                        mails.Remove(model);
                    }
				}
                    break;
                case "btn_mail_escape":
                    this.Controller.SetActiveLogic("Lobby");
                    break;
                case "btn_bkg_click":
                    var clickArgs = args[1] as object[];
                    // Tapping the loader background returns to Lobby, which is the way out while
                    // connecting or after a failed mail request.
                    if ((string)clickArgs[0] == "loader") {
                        this.Controller.SetActiveLogic("Lobby");
                    }
                    break;
            }
        }

        public override void End (params object[] args) {
            switch ((string)args[0]) {
                case "end_photon_connected":
                    this.Controller.photonRequestQueue.Enqueue(new JoinLobbyRequestCmd(this.Controller));
                    break;
                case "end_joined_lobby":
                    this.GetMail();
                    break;
                case "end_server_disconnect":
                    break;
                case "end_get_mail":
                    // The payload array replaces args: element 0 is the success flag and element 1
                    // the JSON text.
                    args = (object[])args[1];
                    if ((bool)args[0]) {
                        Debug.Log("END GET MAIL" + (string)args[1]);
                        this.ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
                        this.ParentAdvanced.DoGlobalEvent(this, "on_show_mail");
                        this.ShowMail((string)args[1]);
                    } else {
                        // On failure the loader panel stays up, and tapping it leaves for Lobby.
                        Debug.LogError("GET MAIL FAILED!");
                    }
                    break;
                case "end_system_loader_show":
                    this.Controller.photonRequestQueue.Enqueue(new MainConnectRequestCmd(this.Controller));
                    break;
            }
        }

        private void ShowMail(string response) {
            JsonData data = JsonMapper.ToObject(response);
            // The three id lists are reset before mails are added, so the refresh calls below work
            // only on this reply.
            mails.tmpSystemMails = new List<int>();
            mails.tmpRequestMails = new List<int>();
            mails.tmpCoinsMails = new List<int>();
            for (int i = 0; i < data["mails"].Count; i++) {
                mails.Add(data["mails"][i]);
            }
            mails.RefreshSystemMail();
            mails.RefreshRequestMail();
            mails.RefreshCoinsMail();
        }
        
        private void ClearCollection() {
            this.mails.RemoveAll();
        }

        /// <summary>
        /// Clears the collection and drops the Photon connection before hiding the overlays, so the
        /// next entry connects again from the start.
        /// </summary>
        public override void OnExit(params object[] args) {
            this.ClearCollection();
            PhotonNetwork.Disconnect();
            this.ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
            this.ParentAdvanced.DoGlobalEvent(this, "on_hide_lobby_blackbkg");
            this.ParentAdvanced.DoGlobalEvent(this, "on_hide_mail");
        }

    }

}
