/*
 * Joins a friend's room from an invitation stored in `Controller.additionalData`. The "p" entry
 * picks the table and "r" names the room. Entering copies the table's bet and limits into the game
 * and enters the connect, lobby and room chain at the step matching the current Photon peer state.
 * A joined room moves to "FillRoom". Repeated connection failures or a failed join return to
 * "Lobby".
 */
using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

using ru.evrevex.spades.controllers;

public class Invitation : SpadesUnityLogicAdvanced {

	/// <summary>
	/// Holds the remaining reconnect attempts and is reset to 10 on entry and on every successful
	/// connection.
	/// </summary>
	private int countReconnect;

	public Invitation():base(){}
	
	public override void OnEnter(params object[] args)
	{
		countReconnect = 10;
		// The table id is the text after the first colon, so "x:abc" gives "abc". A value without
		// a colon throws.
		Controller.tables.currentGame = Controller.tables.GetItem(((string)Controller.additionalData["p"]).Split(':')[1]);

		Controller.game.bet = Controller.tables.currentGame.Bet;
		Controller.game.limit_max = Controller.tables.currentGame.Maxlimit;
		Controller.game.limit_min = Controller.tables.currentGame.Minlimit;

		ParentAdvanced.DoGlobalEvent(this,"on_set_table",new object[]{Controller.tables.currentGame.Id});
		ParentAdvanced.DoGlobalEvent(this, "on_show_lobby_blackbkg");
		ParentAdvanced.DoGlobalEvent(this,"on_show_system_loader_panel",new object[]{"CONNECTING..."});

		MainSettings.cacheSliceIndex = 0;
		ParentAdvanced.DoGlobalEvent(this,"on_photon_controller_init",new object[]{Controller});
	
		Debug.Log ("PhotonNetwork.networkingPeer.State = "+PhotonNetwork.networkingPeer.State);

		// The connect, join lobby and connect room chain is resumed from where the peer already
		// is. Each later step is continued by `End`.
		switch(PhotonNetwork.networkingPeer.State)
		{
		case ClientState.ConnectedToMaster:
			Controller.photonRequestQueue.Enqueue(new JoinLobbyRequestCmd(Controller));
			break;
		case ClientState.JoinedLobby:
			Controller.photonRequestQueue.Enqueue(new ConnectRoomRequestCmd(Controller, (string)Controller.additionalData["r"]));
			break;
		default:
			Controller.photonRequestQueue.Enqueue(new MainConnectRequestCmd(Controller));
			break;
		}
	}

	public override void End (params object[] args)
	{
		switch((string)args[0])
		{
		case "end_photon_connected":
			
			Controller.photonRequestQueue.Enqueue(new JoinLobbyRequestCmd(Controller));
			
			break;
		case "end_joined_lobby":

			Controller.photonRequestQueue.Enqueue(new ConnectRoomRequestCmd(Controller, (string)Controller.additionalData["r"]));
			break;
		case "end_joined_room":
			
			args = (object[])args[1];
			
			if((bool)args[0])
			{
				Debug.Log("Room name "+PhotonNetwork.room.name+" Actor Id = "+PhotonNetwork.player.ID);
				
				// Seats 1 and 2 are translated relative to this client's actor id, as in
				// `GameWithFriends`.
				Controller.game.dealer = MainSettings.IndexTranslator(1,PhotonNetwork.player.ID);
				Controller.game.leader = MainSettings.IndexTranslator(2,PhotonNetwork.player.ID);

				ParentAdvanced.DoGlobalEvent(this, "on_show_canvas", new object[]{"game"});
				ParentAdvanced.DoGlobalEvent(this, "on_hide_canvas", new object[]{"lobby"});
				ParentAdvanced.DoGlobalEvent(this,"on_hide_pages_fast");
				
				ParentAdvanced.DoGlobalEvent(this, "on_hide_lobby_blackbkg");
				ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
				
				ParentAdvanced.DoGlobalEvent(this, "on_ingame_time_bonus_show");
				ParentAdvanced.DoGlobalEvent(this, "on_default_gifts_show");
				
				ParentAdvanced.DoGlobalEvent(this, "on_show_game_is_starting", new object[]{
					Controller.tables.currentGame.Prize,
					Controller.tables.currentGame.Bet.ToString(),
					Controller.tables.currentGame.Minlimit+"/"+Controller.tables.currentGame.Maxlimit
				});
				
				// Queues and pending commands are emptied so stale responses don't reach
				// "FillRoom".
				Controller.drawResponseQueue.Clear ();
				Controller.blindResponseQueue.Clear ();
				Controller.dealResponseQueue.Clear ();
				Controller.playResponseQueue.Clear ();	
				
				Controller.scoreBookResponseQueue.Clear ();
				Controller.scoreRoundResponseQueue.Clear ();	
				
				Controller.scoreRoundInfoList.Clear();
				Controller.achievements.Clear();
				
				Controller.photonResponseQueue.Clear ();
				
				Controller.requestCmdCollection.Clear ();

				Controller.SetActiveLogic("FillRoom", new object[]{});
			}
			else
			{
				Debug.LogError("Join room failed!");
				// A failed join reuses the error path: disconnect, hide loaders and return to
				// "Lobby".
				Photon(new object[]{"photon_error_response"});
			}
			break;
		}
	}
	
	public override void Photon(params object[] args)
	{
		switch((string)args[0])
		{
		case "photon_connected":
			
			args = (object[])args[1];
			
			if((bool)args[0])
			{
				countReconnect = 10;
				End(new object[]{"end_photon_connected"});
			}
			else
			{
				// The counter is decremented before the check, so starting from 10, failures one
				// to ten each reconnect and the eleventh consecutive failure gives -1 and falls
				// back to "Lobby".
				countReconnect = countReconnect - 1;
				if(countReconnect >= 0)
				{
					Controller.photonRequestQueue.Enqueue(new ReconnectRequestCmd(Controller));
				}
				else
				{
					ParentAdvanced.DoGlobalEvent(this, "on_hide_lobby_blackbkg");
					ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
					Controller.SetActiveLogic("Lobby", new object[]{});
				}
			}
			break;



		case "photon_error_response":
			
			PhotonNetwork.Disconnect();

			ParentAdvanced.DoGlobalEvent(this, "on_hide_lobby_blackbkg");
			ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
			Controller.SetActiveLogic("Lobby", new object[]{});
			break;
		}
	}
}
