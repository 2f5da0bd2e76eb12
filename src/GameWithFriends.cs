/*
 * Runs the play-with-friends screen as a chain of callbacks. Entering shows the table, and
 * "end_table_show" starts the Photon connection. A successful connection joins the lobby, and the
 * first lobby join imports social friends. "btn_challenge" then creates a room, the joined room
 * sends invites, and a connected player switches to "FillRoom". The `state` field decides what
 * "back" does and stops reconnects once the screen is being left. `firstImport` makes later lobby
 * joins re-enable the friend list instead of importing again.
 */
using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using Facebook.Unity;



using System.Linq;
using LitJson;

public class GameWithFriends : SpadesUnityLogicAdvanced {

	/// <summary>
	/// SHOW_ROOMS means the table picker is open, so "back" only closes it. EXIT marks that this
	/// logic is leaving, so a lost connection must not be re-established.
	/// </summary>
	private enum State {IDLE,SHOW_ROOMS,EXIT};

	private State state;
	/// <summary>
	/// Set on entry and cleared by the first "end_joined_lobby", so friends are imported once per
	/// visit.
	/// </summary>
	private bool firstImport;

	private GameWithFriendsController gwfController;

	public GameWithFriends():base(){}
	
	public override void OnEnter(params object[] args)
	{
		state = State.IDLE;
		firstImport = true;

		// A fresh controller is built on every entry, and `OnExit` clears its collection, so no
		// friend state carries over between visits.
		gwfController = new GameWithFriendsController(Controller);

		ParentAdvanced.DoGlobalEvent(this,"on_hide_pages_fast");
		gwfController.ShowTable();

		// The cache slice index is reset before the Photon controller is initialised, as
		// `Invitation.OnEnter` also does.
		MainSettings.cacheSliceIndex = 0;
		ParentAdvanced.DoGlobalEvent(this,"on_photon_controller_init",new object[]{Controller});
	}

	public override void Btn(params object[] args)
	{
		switch((string)args[0])
		{
		case "btn_set_table":
			state = State.SHOW_ROOMS;
			ParentAdvanced.DoGlobalEvent(this,"gwf_show_rooms",new object[]{Controller.tables.GetItems()});
			break;
		case "btn_toggle_event":
			args = (object[])args[1];
			gwfController.HandleOnToggleEvent((int)args[0]);
			break;
		case "btn_back_to_lobby":
			switch(state)
			{
			// EXIT is set before leaving or disconnecting so the resulting "photon_connected"
			// failure is not answered with a reconnect.
			case State.IDLE:
				Debug.Log (">> PhotonNetwork.inRoom = "+PhotonNetwork.inRoom);
				if(PhotonNetwork.inRoom)
				{
					state = State.EXIT;
					Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
					Controller.SetActiveLogic("Lobby",new object[]{});
				}
				else
				{
					state = State.EXIT;
					PhotonNetwork.Disconnect();
					Controller.SetActiveLogic("Lobby",new object[]{});
				}
					
				break;
			case State.SHOW_ROOMS:
				state = State.IDLE;
				ParentAdvanced.DoGlobalEvent(this,"gwf_hide_rooms");
				break;
			}
			break;
		case "btn_player_cancel":
			args = (object[])args[1];

			Debug.Log ((int)args[0]);

			gwfController.BtnPlayerCancel((int)args[0]);
			break;
		case "btn_challenge":
			// A shortage of coins for the chosen table's bet opens the instant-buy message instead
			// of creating a room.
			if(!gwfController.EnoughMoneyToPlay(Controller.tables.currentGame.Id))
			{
				ParentAdvanced.DoGlobalEvent(this,"on_show_system_message_panel",new object[]{"instant_buy","system_message_header_3","system_message_text_3"});
			}
			else
			{
				Debug.Log (">>> PhotonNetwork.networkingPeer.State = "+PhotonNetwork.networkingPeer.State);

				// A room is created only from the master server or lobby. In any other peer state
				// the press does nothing and shows no loader.
				if(PhotonNetwork.networkingPeer.State == ClientState.ConnectedToMaster || PhotonNetwork.networkingPeer.State == ClientState.JoinedLobby)
				{
					ParentAdvanced.DoGlobalEvent(this,"gwf_show_loader");

					// The friend list and cancel buttons are disabled while the invite is pending.
					// Either the timer expiring or a later lobby join turns them back on.
					gwfController.RefreshFriendsByActive(false);
					gwfController.RefreshCancelButton(false);

					// The room is created with the current table's bet; the meaning of the
					// trailing 1 is not visible here.
					Controller.photonRequestQueue.Enqueue(new CreateRoomRequestCmd(Controller, Controller.tables.currentGame.Bet,1));
				}
			}
			break;
		case "btn_watch_ads":
			ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
			ParentAdvanced.DoGlobalEvent(this,"on_show_unity_rewarded_video", new object[]{"watch_ads"});
			break;
		case "btn_bkg_click":
			args = (object[])args[1];

			Debug.Log((string)args[0]);
			switch((string)args[0])
			{
			case "message":
				ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
				ParentAdvanced.DoGlobalEvent(this, "on_hide_system_information_panel");
				break;
			}
			break;
		case "btn_shop":
			// EXIT is set before disconnecting so the failed connection does not trigger a
			// reconnect while the shop opens.
			state = State.EXIT;
			PhotonNetwork.Disconnect();
			Controller.SetActiveLogic("Shop", new object[]{"GameWithFriends"});
			break;
		case "btn_instant_buy":
			ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
			ParentAdvanced.DoGlobalEvent(this, "on_instant_buy");
			break;

		case "btn_information_show":
			ParentAdvanced.DoGlobalEvent(this,"on_show_system_information_panel", new object[]{"game with friends"});
			break;

		case "btn_information_hide":
			ParentAdvanced.DoGlobalEvent(this, "on_hide_system_information_panel");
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

			if(firstImport)
			{
				firstImport = false;
				// The friend ids gathered from the social login are sent with the auth type as an
				// int, so the server can match them.
				Controller.photonRequestQueue.Enqueue(new ImportFriendsCmd(Controller,(int)Controller.AuthType,Controller.friendsFromSocial.ToArray()));
			}
			else
			{
				// Any lobby join after the first one is treated as a return from a room, for
				// example after "photon_error_response" leaves it, so the pending-invite UI is
				// restored.
				Debug.Log ("end_joined_lobby FALSE");
				gwfController.RefreshFriendsByActive(true);
				gwfController.RefreshCancelButton(true);
				ParentAdvanced.DoGlobalEvent(this,"gwf_hide_timer");
			}	    
			break;
			case "end_server_disconnect":
			Debug.LogError("SERVER DISCONNECT!");
			break;
			case "end_get_friends":
			args = (object[])args[1];
			if((bool)args[0])
			{
				Debug.Log("END GET FRIENDS "+(string)args[1]);
				// The payload is a JSON string parsed here. Loaders are hidden only after the list
				// is filled and shown.
				gwfController.FillFriendsList(JsonMapper.ToObject((string)args[1]));
				ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
				ParentAdvanced.DoGlobalEvent(this,"on_hide_lobby_blackbkg");
				gwfController.ShowFriends();

				gwfController.RefreshFriendsByBet();
			}
			else
			{
				Debug.LogError("GET FRIENDS FAILED!");
			}
			break;
			case "end_system_loader_show":
			break;
			case "end_set_table":
			args = (object[])args[1];
			// Choosing a table closes the picker and filters friends by the new table's bet.
			state = State.IDLE;
			ParentAdvanced.DoGlobalEvent(this,"gwf_hide_rooms");
			gwfController.RefreshTable((string)args[0]);
			gwfController.RefreshFriendsByBet();
			break;
			case "end_set_team":
			args = (object[])args[1];
			gwfController.EndSetTeam((GWF_FriendModel)args[0],(string)args[1]);
			break;
		case "end_edit_text":
			args = (object[])args[1];
			gwfController.HandleOnEndEdit((string)args[0]);
			break;
			case "end_avatar_transition":
			args = (object[])args[1];
			gwfController.EndAvatarTransition((GWF_FriendModel)args[0],(Sprite)args[1]);
			break;
			case "end_timer_is_up":
			Debug.Log("Timer is up!");

			gwfController.RefreshFriendsByActive(true);
			gwfController.RefreshCancelButton(true);
			ParentAdvanced.DoGlobalEvent(this,"gwf_hide_timer");
			break;
			case "end_joined_room":
			args = (object[])args[1];
			if((bool)args[0])
			{
				ParentAdvanced.DoGlobalEvent(this,"gwf_show_timer");
				// Invites go out only after the room exists, carrying each selected friend's id
				// and seat index. The timer bounds how long they are awaited.
				Controller.photonRequestQueue.Enqueue(new SendGameInviteCmd(Controller, gwfController.GetPlayersId(),gwfController.GetPlayersIndex()));
			}	    
			break;
			case "end_photon_player_connected":
			Debug.Log("Room name "+PhotonNetwork.room.name+" Actor Id = "+PhotonNetwork.player.ID);
			
			// Seats 1 and 2 are mapped relative to this client's actor id, so dealer and leader
			// are expressed from the local player's point of view.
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
			
			// Every response queue, the achievements and pending request commands are emptied so
			// nothing from an earlier game reaches "FillRoom".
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
			break;
			
		case "end_table_show":

			Controller.photonRequestQueue.Enqueue(new MainConnectRequestCmd(Controller));
			break;
		}
	}

	public override void Photon(params object[] args)
	{
		switch((string)args[0])
		{
		case "photon_connected":

			args = (object[])args[1];

			Debug.Log("photon_connected "+(bool)args[0]);

			if((bool)args[0])
			{
				End(new object[]{"end_photon_connected"});
			}
			else
			{
				// Reconnects are attempted without limit while the screen is active, but never
				// once EXIT is set.
				if(state != State.EXIT)
					Controller.photonRequestQueue.Enqueue(new ReconnectRequestCmd(Controller));
			}
			break;


		case "photon_error_response":
			Debug.Log("Game With Friends +++ !!!! ++++");
			// After a failed request the room is left. The following lobby join takes the
			// non-first branch and re-enables the friend list.
			Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
			break;
		}
	}

	public override void OnExit(params object[] args)
	{
		// The shared controller's collection is cleared and every panel this screen can open is
		// hidden, whichever path led here.
		gwfController.ClearCollection();

		ParentAdvanced.DoGlobalEvent(this,"gwf_hide_timer");
		ParentAdvanced.DoGlobalEvent(this,"gwf_hide_table");
		ParentAdvanced.DoGlobalEvent(this,"gwf_hide_friends");

		ParentAdvanced.DoGlobalEvent(this,"on_hide_lobby_blackbkg");

		ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
		ParentAdvanced.DoGlobalEvent(this, "on_hide_system_information_panel");
		ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
	}

}
