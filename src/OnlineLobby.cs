/*
 * Runs the online lobby screen. Entering it raises UI events, and once the UI reports
 * "end_online_lobby_show" the screen queues a connect request, then a lobby join, then lobby info
 * requests on a timer. Each step is driven by callbacks arriving through Photon and End, which
 * move the chain on by enqueuing commands on Controller.photonRequestQueue. Choosing a table
 * copies its bet and limits into Controller.game and queues a room join. If the join fails it
 * falls back to creating a room, and on success control passes to the FillRoom logic. The
 * updating, pause and df fields form a shared timer that OnUpdate advances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class OnlineLobby : SpadesUnityLogicAdvanced {
	/// <summary>
	/// Only JOIN_ROOM and EXIT are read back: JOIN_ROOM makes the back button abandon the pending
	/// table instead of the screen, and EXIT stops a failed-connection report from queuing a
	/// reconnect.
	/// </summary>
	private enum State { IDLE, CONNECT, JOIN_ROOM, DISCONNECT, EXIT }

	/// <summary>
	/// Time summed from OnUpdate's argument; the polling timer and the pause timer both add to it,
	/// and each restart clears it.
	/// </summary>
	private float df = 0;
	private bool updating = false;
	private bool pause = false;
	private State onlineLobbyState = State.IDLE;
	private bool showPlayerProfile = false;

	/// <summary>
	/// Threshold for the next lobby info request: 0 right after joining the lobby, 10 after every
	/// request.
	/// </summary>
	private float delayTime;
	
	/// <summary>
	/// Resets every flag and the timer so a previous visit's polling or pause can't carry over, and
	/// clears the current table before the lobby UI is shown.
	/// </summary>
	public override void OnEnter(params object[] args) {
		MainSettings.GA.LogScreen("Online lobby");
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		Controller.MainGameMode = MainGameController.GameMode.OnlineLobby;
		df = 0;
		updating = false;
		pause = false;
		showPlayerProfile = false;
		onlineLobbyState = State.IDLE;
		MainSettings.cacheSliceIndex = 0;

		Debug.LogError(" +++>> PhotonNetwork.networkingPeer.State: "+PhotonNetwork.networkingPeer.State);
		Controller.tables.currentGame = null;

		ParentAdvanced.DoGlobalEvent(this, "on_set_menu_button", false);
		ParentAdvanced.DoGlobalEvent(this, "on_hide_pages_fast");
		ParentAdvanced.DoGlobalEvent(this, "on_online_lobby_show", Controller.tables);
	}

	public override void Photon(params object[] args) {
		switch (args[0] as string) {
			case "photon_connected":
				// The payload is a nested array whose first item is the connection result.
				args = args[1] as object[];
				if ((bool)args[0]) {
					End("end_photon_connected");
				} else {
					// Leaving the screen sets EXIT before disconnecting, so the failure report
					// that may follow is ignored; in any other state polling stops and a reconnect
					// is queued.
					if (onlineLobbyState != State.EXIT) {
						updating = false;
						onlineLobbyState = State.DISCONNECT;
						Controller.photonRequestQueue.Enqueue(new ReconnectRequestCmd(Controller));
					}
				}
				break;
		case "photon_error_response":
			args = args[1] as object[];
			Debug.Log(args[0] as string);
			switch(args[0] as string) {
			// Error 5008 tears the pending table down through the same path as the leave button,
			// then shows the instant-buy message panel.
			case "5008":
				Btn("btn_leave_game_is_starting");
				ParentAdvanced.DoGlobalEvent(this, "on_show_system_message_panel", "instant_buy", "system_message_header_3", "system_message_text_3");
				break;
			}
			break;
		}
	}

	public override void Btn(params object[] args) {
		Debug.Log(args[0] as string);
		switch(args[0] as string) {
		case "btn_back_to_lobby":
			switch(onlineLobbyState) {
			// While a room join is pending, back only abandons that table and stays on this
			// screen.
			case State.JOIN_ROOM:
				onlineLobbyState = State.IDLE;
				Btn("btn_leave_game_is_starting");
				break;
			default:
				// EXIT is set before Disconnect so the Photon handler won't queue a reconnect.
				onlineLobbyState = State.EXIT;
				PhotonNetwork.Disconnect();
				Controller.SetActiveLogic("Lobby");
				break;
			}
			break;
		case "btn_bkg_click":
			args = args[1] as object[];
			Debug.Log(args[0] as string);
			switch(args[0] as string) {
			case "message":
				Debug.Log(showPlayerProfile);
				// Background clicks close the message panel only while no player profile is open,
				// as tracked by end_show_player_profile and end_hide_player_profile.
				if(!showPlayerProfile) {
					ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
				}
				break;
			}

			break;
		case "btn_play":
			args = args[1] as object[];

			Debug.Log(((OnlineLobbyItem)args[0]).Id);
			Debug.LogError(PhotonNetwork.networkingPeer.State);
			// Joining needs the peer to be on the master server or in the lobby; otherwise only
			// the connecting loader is shown and the click is dropped.
			if (PhotonNetwork.networkingPeer.State != ExitGames.Client.Photon.ClientState.ConnectedToMaster
			    && PhotonNetwork.networkingPeer.State != ExitGames.Client.Photon.ClientState.JoinedLobby) {
				ParentAdvanced.DoGlobalEvent(this, "on_show_lobby_blackbkg");			
				ParentAdvanced.DoGlobalEvent(this, "on_show_system_loader_panel", "CONNECTING...");
				return;
			}
			
			// The coin balance must cover the table's bet: 500 coins against a 1000 bet opens the
			// purchase panel and returns, while 1000 against 1000 goes ahead.
			if (((BalanceWidget)Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count < ((OnlineLobbyItem)args[0]).Bet) {
				ParentAdvanced.DoGlobalEvent(this, "on_show_system_message_panel", "instant_buy", "system_message_header_3", "system_message_text_3");
				return;
			}
			// Polling stops so lobby refreshes don't run while the room join is pending.
			df = 0;
			updating = false;
			
			// end_joined_room reads Controller.game.bet again when it has to create the room
			// itself.
			Controller.game.bet = ((OnlineLobbyItem)args[0]).Bet;
			Controller.game.limit_max = ((OnlineLobbyItem)args[0]).Maxlimit;
			Controller.game.limit_min = ((OnlineLobbyItem)args[0]).Minlimit;
			
			Controller.tables.currentGame = (OnlineLobbyItem)args[0];
			ParentAdvanced.DoGlobalEvent(this, "on_set_table", ((OnlineLobbyItem)args[0]).Id);
			
			onlineLobbyState = State.JOIN_ROOM;
			
			ParentAdvanced.DoGlobalEvent(this, "on_show_canvas", "game");
			ParentAdvanced.DoGlobalEvent(this, "on_hide_canvas", "lobby");
			ParentAdvanced.DoGlobalEvent(this, "on_hide_pages_fast");
			ParentAdvanced.DoGlobalEvent(this, "on_hide_lobby_blackbkg");
			ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
			ParentAdvanced.DoGlobalEvent(this, "on_ingame_time_bonus_show");
			ParentAdvanced.DoGlobalEvent(this, "on_default_gifts_show");
			ParentAdvanced.DoGlobalEvent(this, "on_set_chat_button", true);
			ParentAdvanced.DoGlobalEvent(this, "on_show_game_is_starting", Controller.tables.currentGame.Prize, Controller.tables.currentGame.Bet.ToString(), Controller.tables.currentGame.Minlimit.ToString()+"/"+Controller.tables.currentGame.Maxlimit.ToString());
						
			// The join result comes back through End as "end_joined_room".
			Controller.photonRequestQueue.Enqueue(new JoinRoomRequestCmd(Controller, Controller.game.bet));
			break;
		case "btn_lb":
			args = args[1] as object[];
			// Sends the clicked table's Id as the ring for a leaderboard request.
			Request(((OnlineLobbyItem)args[0]).Id);
			break;
		case "btn_shop":
			onlineLobbyState = State.EXIT;
			PhotonNetwork.Disconnect();
			Controller.SetActiveLogic("Shop", "OnlineLobby");
			break;
		case "btn_watch_ads":
			// Polling stops here; in this class only end_joined_lobby and the pause timer set
			// updating back to true.
			updating = false;
			ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
			ParentAdvanced.DoGlobalEvent(this, "on_show_unity_rewarded_video", "watch_ads");
			break;
		case "btn_instant_buy": 
			updating = false;
			ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
			ParentAdvanced.DoGlobalEvent(this, "on_instant_buy");
			break;
		case "btn_leave_game_is_starting":
			// State is not set to EXIT here, so a later failed-connection report takes the
			// reconnect branch in Photon.
			PhotonNetwork.Disconnect();
			
			ParentAdvanced.DoGlobalEvent(this, "on_show_canvas", "lobby");
			ParentAdvanced.DoGlobalEvent(this, "on_hide_game_is_starting");
			ParentAdvanced.DoGlobalEvent(this, "on_hide_pages_fast");
			ParentAdvanced.DoGlobalEvent(this, "on_hide_canvas", "game");
			ParentAdvanced.DoGlobalEvent(this, "on_online_lobby_show", Controller.tables);
			break;
		case "btn_show_page":
			args = args[1] as object[];
			// Page 1 leaves for the shop the same way btn_shop does; other pages are ignored.
			switch( (int)args[0] ) {
			case 1:
				onlineLobbyState = State.EXIT;
				PhotonNetwork.Disconnect();
				Controller.SetActiveLogic("Shop", "OnlineLobby");
				break;
			}
			break;
		case "btn_offer_close":
			ParentAdvanced.DoGlobalEvent(this, "on_hide_offer");
			break;
		case "btn_offer_buy":
			ParentAdvanced.DoGlobalEvent(this, "on_hide_offer");
			// When GetPurchase returns null, the offer is only closed.
			object[] offerDetail = Controller.offers.GetPurchase();
			if(offerDetail != null) {
			    ParentAdvanced.DoGlobalEvent(this, "on_offer_buy", offerDetail);
			}
			break;
		default:
			break;
		}
	}
	
	public override void OnUpdate(params object[] args) {
		if( updating ) {
			df += ((float)args[0]);
			// Once df reaches delayTime a lobby info request is queued and the timer restarts.
			if( df >= delayTime ) {
				delayTime = 10;
				df = 0;
				Controller.photonRequestQueue.Enqueue(new GetOnlineLobbyInfo(Controller));
			}
		}
		// The pause timer starts from df 0, set by end_pause_timer. Once df reaches 10 it hands
		// over to polling, and delayTime then decides when the next request goes out.
		if( pause ) {
			df += ((float)args[0]);
			if( df >= 10 ) {
				pause = false;
				updating = true;
			}
		}
	}
	
	/// <summary>
	/// Completions of queued requests and UI events arrive here keyed by name; any result data is
	/// in args[1] as an object array.
	/// </summary>
	public override void End(params object[] args) {
		switch(args[0] as string) {
		case "end_photon_connected":
			Debug.Log(">>> end_photon_connected "+PhotonNetwork.networkingPeer.State);
			// The lobby join is queued only when the peer reports ConnectedToMaster; in any other
			// state this report does nothing further.
			if (PhotonNetwork.networkingPeer.State == ExitGames.Client.Photon.ClientState.ConnectedToMaster) {
				Controller.photonRequestQueue.Enqueue(new JoinLobbyRequestCmd(Controller));
			}
			break;
		case "end_joined_lobby":
			df = 0;
			// delayTime 0 makes the first lobby refresh happen on the next update.
			delayTime = 0;
			updating = true;
			onlineLobbyState = State.IDLE;

			ParentAdvanced.DoGlobalEvent(this, "on_hide_lobby_blackbkg");
			ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
			break;
		case "end_joined_room":
			args = args[1] as object[];
			// On success the local actor ID sets dealer and leader. Every game response queue, the
			// score round list, achievements and the request collection are emptied so FillRoom
			// starts without the previous game's data.
			if ((bool)args[0]) {
				Debug.Log("Room name "+PhotonNetwork.room.name+" Actor Id = "+PhotonNetwork.player.ID);
				Controller.game.dealer = MainSettings.IndexTranslator(1, PhotonNetwork.player.ID);
				Controller.game.leader = MainSettings.IndexTranslator(2, PhotonNetwork.player.ID);
				Controller.drawResponseQueue.Clear();
				Controller.blindResponseQueue.Clear();
				Controller.dealResponseQueue.Clear();
				Controller.playResponseQueue.Clear();
				Controller.scoreBookResponseQueue.Clear();
				Controller.scoreRoundResponseQueue.Clear();
				Controller.scoreRoundInfoList.Clear();
				Controller.achievements.Clear();
				Controller.photonResponseQueue.Clear();
				Controller.requestCmdCollection.Clear();
				Controller.SetActiveLogic("FillRoom");
			} else {
				// A failed join creates a room with the same bet that btn_play stored.
				Controller.photonRequestQueue.Enqueue(new CreateRoomRequestCmd(Controller, Controller.game.bet, 0));
			}
			break;
		
		case "end_get_onlinelobby_info":
			args = args[1] as object[];
			
			// Results apply only while polling is on, so a response arriving after a table was
			// chosen is dropped; args[1] to args[4] carry two balances, experience and the room
			// list.
			if( (bool)args[0] && updating ) {
				RefreshPlayerInfo((int)args[1], (int)args[2], (int)args[3]);
				RefreshLobbyItemInfo(args[4] as string);
				Controller.SaveTables();
			} else {
				Debug.Log("Error get online lobby info");
			}
			break;

		case "end_online_lobby_show":
			// Starts the connection chain, then, when offers has details, sends the show_offer
			// request and shows the offer.
			onlineLobbyState = State.CONNECT;
			Controller.photonRequestQueue.Enqueue(new MainConnectRequestCmd(Controller));
			
		     object[] offerDetails = Controller.offers.GetOfferDetails();
			if(offerDetails != null) {
			    ShowOfferRequest();
			    ParentAdvanced.DoGlobalEvent(this, "on_show_offer", offerDetails);
			}
			break;
		
		case "end_system_loader_show":		
			break;
		case "end_pause_timer":
			// Resets df so the pause timer counts its 10 units from zero.
			df = 0;
			pause = true;
			break;
		case "end_show_player_profile":
			Debug.Log("+++++++++");
			showPlayerProfile = true;
			break;
		case "end_hide_player_profile":
			Debug.Log("+++++++++ +++++++");
			showPlayerProfile = false;
			break;
		case "end_offer_timer":
			ParentAdvanced.DoGlobalEvent(this, "on_hide_offer");
			break;
		}
	}
	
	/// <summary>
	/// Parses comma-separated entries of the form
	/// id:amount:players:currentVictories:requiredVictories. For example "r1:100:3:1:2" gives table
	/// r1 3 players, 1 current and 2 required victories. An entry with fewer than five fields, or a
	/// non-numeric field, throws.
	/// </summary>
	private void RefreshLobbyItemInfo(string info) {
		Debug.Log(info);
		string[] rooms = info.Split(',');
		
		for(int i=0; i<rooms.Length; ++i) {
			string[] room = rooms[i].Split(':');
			string roomId = room[0];
			
			int roomAmount = int.Parse(room[1]);
			int roomPlayersCount = int.Parse(room[2]);
			int roomCurrentVictories = int.Parse(room[3]);
			int roomRequiredVictories = int.Parse(room[4]);

			OnlineLobbyItem curTable = Controller.tables.GetItem(roomId);
			curTable.Refresh("playersCount", roomPlayersCount);
			curTable.Refresh("currentVictories", roomCurrentVictories);
			curTable.Refresh("requiredVictories", roomRequiredVictories);
		}
	}
	
	/// <summary>
	/// Pushes the coin balance and experience into the player's widgets, then reports the widgets'
	/// resulting Count and Level to the lobby UI rather than the raw arguments.
	/// </summary>
	private void RefreshPlayerInfo(int balance1, int balance2, int exp) {
		Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS].Do("refresh", balance1);
		Controller.selfPlayer.Widgets[WidgetTypes.LEVEL].Do("refresh", exp);
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_lobby_player_info", 
		                             Controller.selfPlayer.Name,
		                             ((BalanceWidget)Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count.ToString(),
		                             ((LevelWidget)Controller.selfPlayer.Widgets[WidgetTypes.LEVEL]).Level.ToString(),
		                             Controller.selfPlayer.Avatar,
		                             false);
	}
	
	/// <summary>
	/// Stops polling and hides every panel this screen may have opened, including the offer.
	/// </summary>
	public override void OnExit(params object[] args) {
		updating = false;
		df = 0;
		ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
		ParentAdvanced.DoGlobalEvent(this, "on_hide_lobby_blackbkg");
		ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
		ParentAdvanced.DoGlobalEvent(this, "on_hide_offer");
		ParentAdvanced.DoGlobalEvent(this, "on_online_lobby_hide");
	}
	
	/// <summary>
	/// Builds a "rings" command with the ring id and the device id and hands it to
	/// "on_afapi_request" as a POST for "leaderboard_around".
	/// </summary>
	private void Request(string ring) {
		Dictionary<string, object> oDictionary = new Dictionary<string, object>();
	    oDictionary.Add("cmd", "rings");
	    oDictionary.Add("ring", ring);
	    oDictionary.Add("uid", Controller.DeviceId);
		
	    ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "leaderboard_around", oDictionary, "POST");
	}
	
	/// <summary>
	/// Same request shape as Request, with cmd "show_offer" and the device id only.
	/// </summary>
	private void ShowOfferRequest() {
		Dictionary<string, object> oDictionary = new Dictionary<string, object>();
		oDictionary.Add("cmd", "show_offer");
	    oDictionary.Add("uid", Controller.DeviceId);
		
	    ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "show_offer", oDictionary, "POST");
	}
}
