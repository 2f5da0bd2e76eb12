using UnityEngine;
using System.Collections.Generic;
using System;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

/// <summary>
/// Drives the collections mail screen through a chain of End callbacks. OnEnter creates the mail
/// collection, shows the loader and starts the Photon controller. Then "end_system_loader_show"
/// queues the main connect, "end_photon_connected" joins the lobby, "end_joined_lobby" requests
/// mail, and "end_get_mail" fills the collection from JSON. Btn handles per-mail actions and
/// leaving for the Lobby, while OnExit empties the collection and disconnects from Photon.
/// </summary>
public class Collections : SpadesUnityLogicAdvanced {

    #region User functions

    /// <summary>
    /// Created again on every OnEnter and emptied in OnExit; ShowMail adds to it and the delete
    /// action removes from it.
    /// </summary>
    ItemCollectionsCollection collectionsMail;

    public override void OnEnter(params object[] args)
    {
        Controller.MainGameMode = MainGameController.GameMode.Collections;

        collectionsMail = new ItemCollectionsCollection(Controller);
      
        this.DoGlobalEvent(this, "on_init_collections", collectionsMail, "collections", Controller.gameOptions.sound); 

        this.DoGlobalEvent(this, "on_show_lobby_blackbkg");
        this.DoGlobalEvent(this, "on_show_system_loader_panel", "CONNECTING..."); 
        this.DoGlobalEvent(this, "on_photon_controller_init", Controller);
    }

    private void GetMail()
    {
        var lang = "en";
        // A Russian system language requests "ru" mail; any other language gets "en".
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            lang = "ru";
        }

        Controller.photonRequestQueue.Enqueue(new GetMailCmd(Controller, lang, 2));
    }

    #endregion

    public override void Btn(params object[] args)
    {
        Debug.Log((string)args[0]);
        switch ((string)args[0])
        {
            case "btn_collections_action":
                // The payload is an array holding the action string and the mail model it applies
                // to.
                args = args[1] as object[];
                string action = (string)args[0];
                IMFGModel model = (IMFGModel)args[1];

                Debug.Log(model);
                switch (action)
                {
                    case "send":
                        if (model.Type == MFGTypes.COLLECTIONS_INCOMING_REQUEST) {
                            // ItemId is expected as two numbers joined by "_": the first indexes
                            // the collection and the second the item, so "3_7" reads
                            // collections[3].items[7]. A non-numeric part throws FormatException,
                            // and a missing "_" throws IndexOutOfRangeException.
                            int index1 = Int32.Parse(((CollectionsMail)model).ItemId.Split('_')[0]);
                            int index2 = Int32.Parse(((CollectionsMail)model).ItemId.Split('_')[1]);
                            int count = ((ItemCollectionsWidget)Controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS]).collections[index1].items[index2].count;
                            // A request is only offered for sending when more than one copy is
                            // owned, so the last copy is kept.
                            if (count > 1) {
                                 Mod("mod_send_item", ((CollectionsMail)model).ItemId, ((CollectionsMail)model).Id, ((CollectionsMail)model).BannerUrl);
                            }
                        }
                        break;

                    case "delete":
                        // The server is told of the delete by mail id; the local list only drops
                        // the two incoming types checked below.
                        Controller.photonRequestQueue.Enqueue(new AckMailCmd(Controller, new int[]{model.Id}, 1, true));
                        break;

                    case "claim":
                        Controller.photonRequestQueue.Enqueue(new ClaimRewardCmd(Controller, model.Id));
                        break;

                    case "share":
                        if (model.Type == MFGTypes.COLLECTIONS_COMPLETED)
                        {
                            string caption = "Well job - well done!";
                            string title = "Collection " + ((CollectionsMail)model).CollectionName + " is completed.";
                            // The share image is derived from the banner URL, so "x.jpg" becomes
                            // "x_fb.jpg" (every ".jpg" is replaced).
                            string link = ((CollectionsMail)model).BannerUrl.Replace(".jpg", "_fb.jpg");
                            this.DoGlobalEvent(this, "on_fb_app_share", caption, title, link);
                        }
                        break;
                    case "show":
                        Mod("mod_show_self_player_profile_collections");
                        break;
                }

                if (model.Type == MFGTypes.COLLECTIONS_INCOMING_ITEM || model.Type == MFGTypes.COLLECTIONS_INCOMING_REQUEST) { 
                    if (action == "delete") {
                        collectionsMail.Remove(model);
                    }
                }
                break;

            case "btn_mail_escape":
                Controller.SetActiveLogic("Lobby");
                break;

            case "btn_bkg_click":
                args = args[1] as object[];
                // A background click leaves for the Lobby only when the clicked element is tagged
                // "loader".
                if ((string)args[0] == "loader")
                {
                    Controller.SetActiveLogic("Lobby");
                }
                break;
            default:
                break;

        }
    }

    public override void End(params object[] args)
    {
        switch ((string)args[0])
        {
            case "end_photon_connected":
                Controller.photonRequestQueue.Enqueue(new JoinLobbyRequestCmd(Controller));
                break;
            case "end_joined_lobby":
                this.GetMail();
                break;
            case "end_server_disconnect":
                
                break;

            case "end_get_mail":
                args = (object[])args[1];

                // The payload is a success flag followed by the raw response string.
                if ((bool)args[0])
                {
                    Debug.Log("END GET MAIL" + (string)args[1]);
                    this.DoGlobalEvent(this, "on_hide_system_loader_panel"); 
                    this.DoGlobalEvent(this, "on_show_mail"); 
                    ShowMail((string)args[1]);
                }
                else {
                    Debug.LogError("GET MAIL FAILED!");
                }
                
                break;
            case "end_claim_reward":
                args = (object[])args[1];
                Debug.Log((bool)args[0]);
                foreach (IMFGModel model in collectionsMail.Models) {
                    // The payload is a success flag and a mail id; on success, the first model
                    // with that id is marked read, and on failure nothing changes.
                    if ((bool)args[0] && model.Id == (int)args[1]) {
                        model.NotRead = false;
                        break;
                    }
                }
                break;

            case "end_system_loader_show":
                Controller.photonRequestQueue.Enqueue(new MainConnectRequestCmd(Controller));
                break;
            default:
                break;
        }
    }

    private void ShowMail(string response)
    {
        // The response must hold a "mails" array; each element is passed to the collection as a
        // raw JSON object.
        var json = LitJson.JsonMapper.ToObject(response);
        for (int i = 0; i < json["mails"].Count; i++)
        {
            collectionsMail.Add(json["mails"][i]);
        }
    }

    private void ClearCollection() {
        collectionsMail.RemoveAll();
    }

    public override void OnExit(params object[] args)
    {
        this.ClearCollection();
        PhotonNetwork.Disconnect();

        this.DoGlobalEvent(this, "on_hide_system_loader_panel");
        this.DoGlobalEvent(this, "on_hide_lobby_blackbkg");
        this.DoGlobalEvent(this, "on_hide_collections");
    }
}
