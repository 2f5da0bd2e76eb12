/*
 * Shows the friends list screen, backed by a FriendsCollection. Opening it initialises the UI and
 * the Photon controller and shows a loader. The end events then chain the connection: loader shown
 * enqueues a main connect, connected enqueues a lobby join, and joined enqueues the social friend
 * import. The friends reply is then parsed as JSON into the collection and shown. Buttons remove
 * entries, send coins or leave for the Lobby, and leaving saves the friend info, empties the
 * collection and disconnects Photon.
 */
using System;
using System.Collections.Generic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using UnityEngine;

public class Friends : SpadesUnityLogicAdvanced
{
    FriendsCollection friends;

    public Friends() : base() { }

    public override void OnEnter(params object[] args)
    {
        Controller.MainGameMode = MainGameController.GameMode.Friends;

        // A new collection is made on each entry and handed to the UI in on_init_friends, so the
        // screen and this logic share the same instance.
        friends = new FriendsCollection();
        ParentAdvanced.DoGlobalEvent(this, "on_init_friends", friends, "friends", Controller.gameOptions.sound);
        ParentAdvanced.DoGlobalEvent(this, "on_show_lobby_blackbkg");
        ParentAdvanced.DoGlobalEvent(this, "on_show_system_loader_panel", "CONNECTING...");
        ParentAdvanced.DoGlobalEvent(this, "on_photon_controller_init", Controller);
    }

    public override void Btn(params object[] args)
    {
        Debug.Log((string)args[0]);
        switch ((string)args[0])
        {
            #region btn_friends_action
            case "btn_friends_action":
                object[] data = args[1] as object[];

                string actionBtn = (string)data[0];
                IMFGModel fModel = (IMFGModel)data[1];

                Debug.Log(actionBtn);

                if (actionBtn == "remove")
                {
                    // Friend list entries are removed with code 0 and blacklist entries with code
                    // 2. Other types send no request but are still dropped from the local
                    // collection below.
                    switch (fModel.Type)
                    {
                        case MFGTypes.FRIENDLIST_ITEM:
                            Controller.photonRequestQueue.Enqueue(new FriendsRemoveCmd(Controller, fModel.Id, 0));
                            break;
                        case MFGTypes.BLACKLIST_ITEM:
                            Controller.photonRequestQueue.Enqueue(new FriendsRemoveCmd(Controller, fModel.Id, 2));
                            break;
                    }

                    friends.Remove(fModel);
                
                }
                else if(actionBtn == "Send coins")
                {
                    // Coins go out through mod_send_coins by Id. The Facebook request is sent only
                    // when the entry, read as a FriendModel, has a non-empty FbId.
                    Mod("mod_send_coins", fModel.Id);

                    if (((FriendModel)fModel).FbId.Length > 0)
                    {
                        ParentAdvanced.DoGlobalEvent(this, "on_fb_app_request", "send coins", ((FriendModel)fModel).FbId);
                    }

                }
                break;
            #endregion

            #region btn_mail_escape
            case "btn_mail_escape":
                Controller.SetActiveLogic("Lobby");
                break;
            #endregion

            #region btn_bkg_click
            case "btn_bkg_click":
                data = args[1] as object[];
                // Tapping the background while the loader is up abandons the connection and
                // returns to the Lobby.
                if((string)data[0] == "loader")
                {
                    Controller.SetActiveLogic("Lobby");
                }
                break;
            #endregion

            #region btn_mail_add_friends
            case "btn_mail_add_friends":
                ParentAdvanced.DoGlobalEvent(this, "on_fb_app_invite");
                break;
            #endregion
        }
    }

    public override void End(params object[] args)
    {
        switch ((string)args[0])
        {
            #region end_photon_connected
            case "end_photon_connected":
                Controller.photonRequestQueue.Enqueue(new JoinLobbyRequestCmd(Controller));
                break;
            #endregion

            #region end_joined_lobby
            case "end_joined_lobby":
                // The import sends the auth type as an int and the friends gathered from the
                // social network as an array.
                Controller.photonRequestQueue.Enqueue(new ImportFriendsCmd(Controller, (int)Controller.AuthType, Controller.friendsFromSocial.ToArray()));
                break;
            #endregion

            #region end_server_disconnect
            case "end_server_disconnect":

                break;
            #endregion

            #region end_get_friends
            case "end_get_friends":
                // The payload array replaces args: element 0 is the success flag and element 1 is
                // the JSON text of the friends list.
                args = (object[])args[1];

                if((bool)args[0])
                {
                    Debug.Log("END GET MAIL" + (string)args[1]);
                    ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
                    ParentAdvanced.DoGlobalEvent(this, "on_show_friends");
                    ShowFriends((string)args[1]);

                    // The new-friends reset is sent only after the list has been shown.
                    Controller.photonRequestQueue.Enqueue(new ResetNewFriendsCmd(Controller));
                }
                else
                {
                    Debug.LogError("GET FRIENDS FAILED!");
                }
                
                break;
            #endregion

            #region end_system_loader_show
            case "end_system_loader_show":
                Controller.photonRequestQueue.Enqueue(new MainConnectRequestCmd(Controller));
                break;
            #endregion
        }
    }

    void ShowFriends(string response)
    {
        LitJson.JsonData resData = LitJson.JsonMapper.ToObject(response);
        friends.Add(resData);
        friends.RefreshFriends();
    }

    void ClearCollection()
    {
        // Friend info is read and saved before RemoveAll empties the collection.
        Controller.friendsInfo = friends.GetFriendsInfo();
        Controller.SaveFriendsInfo();
        friends.RemoveAll();
    }

    public override void OnExit(params object[] args)
    {
        ClearCollection();
        PhotonNetwork.Disconnect();
        ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
        ParentAdvanced.DoGlobalEvent(this, "on_hide_lobby_blackbkg");
        ParentAdvanced.DoGlobalEvent(this, "on_hide_friends");
    }
}
