/*
 * Routes a Spades table's string-keyed events to actions on the parent MainGameController. Each of
 * the three entry points switches on args[0]. Most cases then unwrap args[1] as a nested object
 * array that holds the case's own arguments. Work goes out by three routes: Photon commands queued
 * on photonRequestQueue, POST request dictionaries raised as on_afapi_request global events, and
 * UI events raised through DoGlobalEvent. Server replies return through Response, and AnalysisData
 * sorts their JSON by its cmd field into the controller's widgets, leaderboards and tables. The
 * static currentPlayerProfileIndex carries the seat picked when a profile opens into the later
 * gift and friend cases.
 */
using UnityEngine;
using ru.evrevex.logic;
using ru.evrevex.spades.models;
using LitJson;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ru.evrevex.spades
{
	public class SpadesUnityLogicAdvanced : UnityLogicAdvanced
	{
		public SpadesUnityLogicAdvanced()
		{
		}

		#region getters-setters

		/// <summary>
		/// Alt-translated seat index of the other human player whose profile or gifts panel was
		/// last opened, or -1 when none is. The two show cases set it, and mod_hide_player_profile
		/// resets it. The gift and friend cases send it in Photon commands and may overwrite 0 with
		/// 4. Because it is static, every instance shares the value, and it outlives the instance
		/// that set it.
		/// </summary>
		private static int currentPlayerProfileIndex = -1;
		
		/// <summary>
		/// The cast throws InvalidCastException when the parent logic is not a MainGameController,
		/// so this class only works under that controller.
		/// </summary>
		public MainGameController Controller
		{
			get { return (MainGameController)ParentAdvanced; }
		}

		#endregion

		/// <summary>
		/// args[0] is the event name, and cases that need data read it from the nested array in
		/// args[1].
		/// </summary>
		public override void Photon(params object[] args)
		{
			switch((string)args[0])
			{
			case "photon_connected":{
				args = args[1] as object[];
				// A true flag ends this logic with end_photon_connected. A false flag switches to
				// SyncMultiplayer only in Multiplayer mode, handing over the current LogicName,
				// and does nothing in other modes.
				if((bool) args[0]){
					End("end_photon_connected");
				}
				else{
					if(Controller.MainGameMode == MainGameController.GameMode.Multiplayer){
						Controller.SetActiveLogic("SyncMultiplayer",Controller.LogicName);
					}
				}

			}
				break;
			case "photon_error_response":{
				// The leave-room command is queued before the switch to LeaveGame, so it is
				// already waiting when the new logic starts.
				Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
				Controller.SetActiveLogic("LeaveGame","key");
			}
				break;
			case "photon_game_over":{
				args = args[1] as object[];
				// Only a "surrender" reason leads to GameOver, and any other reason is ignored
				// here.
				if((string)args[0] == "surrender"){
					Controller.SetActiveLogic("GameOver","key");
				}
			}
				break;
			
			}
		}
		
		/// <summary>
		/// Dispatches UI actions by name. Cases that read args[1] as a nested array must receive
		/// one, because the "as" cast yields null for anything else and the next index throws.
		/// </summary>
		public override void Mod(params object[] args)
		{
			switch((string)args[0])
			{
			case "mod_show_player_profile":{
				args = args[1] as object[];
				// The raw value indexes Controller.players, while its alt-translated form, which
				// depends on the local Photon player ID, is what gets stored for Photon commands.
				Debug.Log(" INDEX IN GAME " + (int)args[0]);
				Debug.Log(" ALT INDEX  " + MainSettings.AltIndexTranslator((int)args[0],PhotonNetwork.player.ID));
				// AI players get no profile, and the stored index keeps its previous value.
				if(Controller.players[(int)args[0]].PlayerType != PlayerTypes.AI){
					currentPlayerProfileIndex = MainSettings.AltIndexTranslator((int)args[0],PhotonNetwork.player.ID);
					// IndexOf returns the first position that holds this player, which equals
					// args[0] when the player appears in the list once.
					SetupPlayerProfileWidgets(Controller.players[(int)args[0]],Controller.players.IndexOf(Controller.players[(int)args[0]]));
					ParentAdvanced.DoGlobalEvent(this,"on_show_canvas","player_profile");
					ParentAdvanced.DoGlobalEvent(this,"on_show_player_profile");
				}

			}
				break;
			case "mod_show_self_player_profile":{
				// The self profile passes index 0 and leaves currentPlayerProfileIndex untouched,
				// so an index stored earlier still applies to later gift or friend cases.
				End("end_show_player_profile");
				SetupPlayerProfileWidgets(Controller.selfPlayer,0);
				ParentAdvanced.DoGlobalEvent(this,"on_show_canvas","player_profile");
				ParentAdvanced.DoGlobalEvent(this,"on_show_player_profile");
			}
				break;
			case "mod_show_self_player_profile_collections":{
				End("end_show_player_profile");
				SetupPlayerProfileWidgets(Controller.selfPlayer,0);
				ParentAdvanced.DoGlobalEvent(this,"on_show_canvas","player_profile");
				// Same setup as the self profile, with the extra "collections" argument passed to
				// on_show_player_profile.
				ParentAdvanced.DoGlobalEvent(this,"on_show_player_profile","collections");

			}
				break;
			case "mod_hide_player_profile":{
				// Resetting to -1 sends later gift cases to the context-help branch and friend
				// cases to the REST branch.
				currentPlayerProfileIndex = -1;
				End("end_hide_player_profile");
				ParentAdvanced.DoGlobalEvent(this,"on_hide_player_profile");
				ParentAdvanced.DoGlobalEvent(this,"on_hide_canvas","player_profile");
			}
				break;
			// Same selection and setup as mod_show_player_profile, but it opens the gifts panel
			// instead of the profile view.
			case "mod_show_gifts_panel":{
				args = args[1] as object[];
				Debug.Log(" INDEX IN GAME " + (int)args[0]);
				Debug.Log(" ALT INDEX  " + MainSettings.AltIndexTranslator((int)args[0],PhotonNetwork.player.ID));
				
				if(Controller.players[(int)args[0]].PlayerType != PlayerTypes.AI){
					currentPlayerProfileIndex = MainSettings.AltIndexTranslator((int)args[0],PhotonNetwork.player.ID);
					SetupPlayerProfileWidgets(Controller.players[(int)args[0]],Controller.players.IndexOf(Controller.players[(int)args[0]]));
					ParentAdvanced.DoGlobalEvent(this,"on_show_canvas","player_profile");
					ParentAdvanced.DoGlobalEvent(this,"on_show_gifts_panel");
				}
				
			}
				break;
			case "mod_game_menu":{
				// The menu opens only while a game is running. It receives true for non-online
				// games, the bet as text, and the limits as "min/max", so limits of 100 and 500
				// give "100/500".
				if(Controller.game.isStarted){
					ParentAdvanced.DoGlobalEvent(this,"on_show_game_menu_panel", Controller.game.gameType != GameTypes.ONLINE
					                             ,Controller.game.bet.ToString(), Controller.game.limit_min + "/" + Controller.game.limit_max);
				}
			}
				break;
			case "mod_game_resume":{
				ParentAdvanced.DoGlobalEvent(this,"on_hide_game_menu_panel");
			}
				break;
			case "mod_game_restart":{
				Controller.SetActiveLogic("RestartGame");
			}
				break;
			case "mod_game_leave":{
				// An online game that has not started leaves the room at once. A started one hides
				// the menu and shows a system message instead. mod_leave_online performs the same
				// queue-then-switch as the unstarted branch.
				if(Controller.game.gameType == GameTypes.ONLINE){
					if(!Controller.game.isStarted){
						Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
						Controller.SetActiveLogic("LeaveGame","key");
					}
					else{
						ParentAdvanced.DoGlobalEvent(this,"on_hide_game_menu_panel");
						ParentAdvanced.DoGlobalEvent(this,"on_show_system_message_panel","leave_online_game","system_message_header_4","system_message_text_4");
					}
				}
				else{
					// Offline games switch to LeaveGame with no key and no Photon request.
					Controller.SetActiveLogic("LeaveGame");
				}
			}
				break;
			case "mod_leave_online":{
				Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
				Controller.SetActiveLogic("LeaveGame","key");
			}
				break;
			case "mod_continue_online":{
				ParentAdvanced.DoGlobalEvent(this,"on_hide_system_message_panel");
			}
				break;
			case "mod_refresh_player_profile":{
				args = args[1] as object[];
				// The nested array must hold, in order, the isLocal flag, a Photon player id, the
				// property Hashtable and the list of changed keys.
				RefreshPlayerProfile((bool)args[0],(int)args[1],(Hashtable)args[2],(List<string>)args[3]);
			}
				break;
			case "mod_send_gift":{
				args = args[1] as object[];
				Debug.Log(currentPlayerProfileIndex);
				// Gifts go through Photon only in Multiplayer and only after a profile was opened.
				// Otherwise the item-info context help shows "context help 0".
				if(currentPlayerProfileIndex > -1 && Controller.MainGameMode == MainGameController.GameMode.Multiplayer){
					// The 0 to 4 rewrite stays in the static field, so every later gift or friend
					// request sends 4 until the field is reset. RefreshPlayerProfile maps 4 back
					// to 0 in the opposite direction.
					if(currentPlayerProfileIndex == 0){
						currentPlayerProfileIndex = 4;
					}
					// Logs an analytics event in category Gifts whose action is "Send gift "
					// followed by the gift name.
					MainSettings.GA.LogEvent(new EventHitBuilder()
						.SetEventCategory ("Gifts")
						.SetEventAction ("Send gift " + (string)args[0]));
					Controller.photonRequestQueue.Enqueue(new SendGiftRequestCmd(Controller,currentPlayerProfileIndex,(string)args[0]));
					ParentAdvanced.DoGlobalEvent(this,"on_set_context_help","iteminfo",string.Empty);
				}
				else{
					ParentAdvanced.DoGlobalEvent(this,"on_set_context_help","iteminfo","context help 0");
				}
			}
				break;
			case "mod_buy_round":{
				args = args[1] as object[];
				if(Controller.MainGameMode == MainGameController.GameMode.Multiplayer){
					MainSettings.GA.LogEvent(new EventHitBuilder()
						.SetEventCategory ("Gifts")
						.SetEventAction ("Buy round " + (string)args[0]));
					// A bought round targets index 0 and ignores currentPlayerProfileIndex, but it
					// still needs Multiplayer mode.
					Controller.photonRequestQueue.Enqueue(new SendGiftRequestCmd(Controller,0,(string)args[0]));
					ParentAdvanced.DoGlobalEvent(this,"on_set_context_help","iteminfo",string.Empty);
				}
				else{
					ParentAdvanced.DoGlobalEvent(this,"on_set_context_help","iteminfo","context help 0");
				}
			}
				break;
			case "mod_delete_gift":{
				args = args[1] as object[];
				// The gift is removed from the local widget before the server answers, in every
				// mode. Modes other than the four listed send no delete request at all.
				Controller.selfPlayer.Widgets[WidgetTypes.MY_GIFTS].Do("delete",(string)args[0]);
				switch(Controller.MainGameMode){
				case MainGameController.GameMode.Lobby:
				case MainGameController.GameMode.OnlineLobby:
				case MainGameController.GameMode.Shop:
					// The gift id string must be a decimal integer for int.Parse.
					RequestDeleteGift(int.Parse((string)args[0]));
					break;
				case MainGameController.GameMode.Multiplayer:
					Controller.photonRequestQueue.Enqueue(new DeleteGiftRequestCmd(Controller,int.Parse((string)args[0])));
					break;
				}
				ParentAdvanced.DoGlobalEvent(this,"on_set_context_help","iteminfo",string.Empty);
			}
				break;
			case "mod_add_friend":{
				Debug.Log(currentPlayerProfileIndex + " " + Controller.MainGameMode);
				// In Multiplayer with a stored seat, the friend request goes through Photon with
				// relation type 0. In every other case it goes through REST for the offline
				// player's id, which needs offlinePlayer to be a non-null OfflinePlayer.
				if(currentPlayerProfileIndex > -1 && Controller.MainGameMode == MainGameController.GameMode.Multiplayer){
					if(currentPlayerProfileIndex == 0){
						currentPlayerProfileIndex = 4;
					}
					Controller.photonRequestQueue.Enqueue(new OpFriendRequestCmd(Controller,0,currentPlayerProfileIndex));
				}
				else{
					RequestFriend(((OfflinePlayer)Controller.offlinePlayer).id,0);
				}
			}
				break;
			case "mod_block_friend":{
				Debug.Log(currentPlayerProfileIndex + " " + Controller.MainGameMode);
				// The block case mirrors mod_add_friend with relation type 1.
				if(currentPlayerProfileIndex > -1 && Controller.MainGameMode == MainGameController.GameMode.Multiplayer){
					if(currentPlayerProfileIndex == 0){
						currentPlayerProfileIndex = 4;
					}
					Controller.photonRequestQueue.Enqueue(new OpFriendRequestCmd(Controller,1,currentPlayerProfileIndex));
				}
				else{
					RequestFriend(((OfflinePlayer)Controller.offlinePlayer).id,1);
				}
			}
				break;
			case "mod_send_item":{
				// This case reads args[1..3] directly with no nested array: item name, recipient
				// id, and a string that is only logged.
				Debug.Log(" +++ send item "+ (string)args[1] + " Id = " + (int)args[2] + " Fb id = " + (string)args[3]);
				if(Controller.MainGameMode == MainGameController.GameMode.Collections){
					ParentAdvanced.DoGlobalEvent(this,"on_set_context_help","iteminfo",string.Empty);
					// The item count is set to -1 before the request goes out. The send_mail_item
					// reply in AnalysisData later replaces it with the server count, or with -2 on
					// an unrecognised error.
					Controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS].Do("set_count_item",(string)args[1],-1);
					Send((int)args[2],(string)args[1]);

				}
				else{
					ParentAdvanced.DoGlobalEvent(this,"on_set_context_help","iteminfo","context help 1");
				}
			}
				break;
			case "mod_request_item":{
				args = args[1] as object[];
				Debug.Log(" +++ request item");
				// Item requests are allowed only in Lobby, OnlineLobby and Shop modes. Elsewhere
				// the context help shows "context help 2".
				if(Controller.MainGameMode == MainGameController.GameMode.Lobby || 
				   Controller.MainGameMode == MainGameController.GameMode.OnlineLobby ||
				   Controller.MainGameMode == MainGameController.GameMode.Shop){
					ParentAdvanced.DoGlobalEvent(this,"on_set_context_help","iteminfo",string.Empty);
					ParentAdvanced.DoGlobalEvent(this,"on_fb_app_request","request",(string)args[0]);
				}
				else{
					ParentAdvanced.DoGlobalEvent(this,"on_set_context_help","iteminfo","context help 2");
				}
			}
				break;
			case "mod_request_result":{
				args = args[1] as object[];
				Debug.Log(" +++ request result");

				// The nested array holds the item name and the target account ids. The
				// controller's AuthType is sent as its integer value in req_acc_type.
				Request((string)args[0],(string[])args[1],(int) Controller.AuthType);
				ParentAdvanced.DoGlobalEvent(this,"on_set_context_help","iteminfo",string.Empty);
			}
				break;
			case "mod_changed_options":{
				args = args[1] as object[];
				// Sound and music changes also raise _on_refresh_mute with the option name and its
				// bool. Every option, these included, then goes to SetOption as the whole nested
				// array.
				if((string)args[0] == "sound" || (string)args[0] == "music"){
					ParentAdvanced.DoGlobalEvent(this,"_on_refresh_mute",(string)args[0],(bool)args[1]);
				}
				Controller.gameOptions.SetOption(args);
			}
				break;
			case "mod_get_social_profile":{
				Debug.Log("mod_get_social_profile");
				args = args[1] as object[];
				// The nested array holds, in order, user id, name, avatar URL, auth type as an
				// int, and the social friends list. The final true passed to the lobby refresh
				// marks the avatar as new.
				Controller.UserID = (string)args[0];
				Controller.selfPlayer.Name = (string)args[1];
				Controller.selfPlayer.Avatar = (string)args[2];
				Controller.AuthType = (AuthType)(int)args[3];
				Controller.friendsFromSocial = (List<string>)args[4];
				ParentAdvanced.DoGlobalEvent(this,"on_refresh_lobby_player_info",
				                             Controller.selfPlayer.Name,
				                             ((BalanceWidget)Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count.ToString(),
				                             ((LevelWidget)Controller.selfPlayer.Widgets[WidgetTypes.LEVEL]).Level.ToString(),
				                             Controller.selfPlayer.Avatar,true);
			}
				break;
			case "mod_get_deep_link":{
				args = args[1] as object[];
				Debug.Log("mod_get_deep_link "+ (string)args[0]);
				// Only the friend id is stored here, and this case takes no other action.
				Controller.DeepLinkFriendId = (string)args[0];
			}
				break;
			case "mod_unbind":{
				// The local identity is cleared and the lobby refreshed with the avatar flag false
				// before the unbind request is sent. The friends list is cleared in place, so it
				// must not be null.
				Controller.UserID = string.Empty;
				Controller.selfPlayer.Name = string.Empty;
				Controller.selfPlayer.Avatar = string.Empty;
				Controller.AuthType = AuthType.Custom;
				Controller.friendsFromSocial.Clear();
				
				ParentAdvanced.DoGlobalEvent(this,"on_refresh_lobby_player_info",
				                             Controller.selfPlayer.Name,
				                             ((BalanceWidget)Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count.ToString(),
				                             ((LevelWidget)Controller.selfPlayer.Widgets[WidgetTypes.LEVEL]).Level.ToString(),
				                             Controller.selfPlayer.Avatar,false);
				Unbind();
			}
				break;
			case "mod_player_info":{
				// Reads args[1] directly as the player id. The player_info reply in AnalysisData
				// opens that player's profile through SetPlayerInfo.
				PlayerInfo((int)args[1]);
			}
				break;
			case "mod_get_time_bonus":{
				Controller.photonRequestQueue.Enqueue(new CollectTimeBonus(Controller));
			}
				break;
			case "mod_refresh_balance":{
				args = args[1] as object[];
				// args[0] is a delta added to the current coin count. A count of 1000 and a delta
				// of 250 give 1250, which is written to the widget and shown as "1250" in the
				// balance effect. A negative delta lowers the balance.
				int balance = ((BalanceWidget)Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count + (int)args[0];
				Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS].Do("refresh",balance);
				End("end_pause_timer");
				ParentAdvanced.DoGlobalEvent(this,"on_set_balance_effect",balance.ToString());
			}
				break;
			case "mod_open_game_invite":{
				args = args[1] as object[];
				// The invite dictionary needs an "a" entry for the inviter name and a
				// colon-separated "p" entry. Split field 1 of "p" is the table key and field 4 is
				// the inviter's friend id, so "p" must split into at least five fields.
				Controller.additionalData = (Dictionary<string, object>)args[0];
				string userName = (string)Controller.additionalData["a"];
				OnlineLobbyItem item = Controller.tables.GetItem(((string)Controller.additionalData["p"]).Split(':')[1]);
				string avatarUrl = string.Empty;
				// The avatar stays empty when no entry in friendsInfo has a matching id.
				for(int i = 0; i < Controller.friendsInfo.Count; i++){
					if(Controller.friendsInfo[i].id.ToString() == ((string)Controller.additionalData["p"]).Split(':')[4]){
						avatarUrl = Controller.friendsInfo[i].avatarUrl;
						break;
					}
				}
				// A true flag asks the user through the invite panel. A false flag joins at once:
				// from a table (Single or Multiplayer) it first goes to CleanTable, and from any
				// other mode it goes to Start with "Invitation". The invite data stays stored in
				// both branches.
				if((bool)args[1]){
					ParentAdvanced.DoGlobalEvent(this,"on_show_system_invite_panel",userName,item.Bet.ToString(),item.Minlimit + "/" + item.Maxlimit,avatarUrl);
				}
				else{
					switch(Controller.MainGameMode){
					case MainGameController.GameMode.Single:
					case MainGameController.GameMode.Multiplayer:
						Controller.SetActiveLogic("CleanTable");
						break;
					default:
						Controller.SetActiveLogic("Start","Invitation");
						break;
					}
				}
			}
				break;
			case "mod_accept_game_invite":{
				ParentAdvanced.DoGlobalEvent(this,"on_hide_system_invite_panel");
				Debug.Log("this.Controller.MainGameMode = " + Controller.MainGameMode);
				// Accepting acts only while invite data is stored. After mod_decline_game_invite
				// nulls it, accepting just hides the panel.
				if(Controller.additionalData != null){
					switch(Controller.MainGameMode){
					case MainGameController.GameMode.Single:
					case MainGameController.GameMode.Multiplayer:
						Controller.SetActiveLogic("CleanTable");
						break;
					default:
						Controller.SetActiveLogic("Start","Invitation");
						break;
					}
				}
			}
				break;
			case "mod_decline_game_invite":{
				Controller.additionalData = null;
				ParentAdvanced.DoGlobalEvent(this,"on_hide_system_invite_panel");
			}
				break;
			case "mod_shop_purchased":{
				args = args[1] as object[];
				// The nested array goes to the shop controller unchanged.
				Controller.shopController.Purchased(args);
			}
				break;
			case "mod_shop_failed":{
				End("end_shop_failed");
			}
				break;
			case "mod_shop_restored":{
			}
				break;
			case "mod_show_ingame_shop":{
				ParentAdvanced.DoGlobalEvent(this,"on_show_ingame_shop");
			}
				break;
			case "mod_hide_ingame_shop":{
				ParentAdvanced.DoGlobalEvent(this,"on_hide_ingame_shop");
			}
				break;
			case "mod_send_coins":{
				Debug.Log(args[0]);
				// Reads args[1] directly as the recipient id for the send_coins REST request.
				SendCoins((int)args[1]);
			}
				break;
			case "mod_show_chat":{
				ParentAdvanced.DoGlobalEvent(this,"on_show_chat");
			}
				break;
			case "mod_hide_chat":{
				ParentAdvanced.DoGlobalEvent(this,"on_hide_chat");
			}
				break;
			case "mod_send_message":{
				// Reads the message text directly from args[1] and queues it as a Photon chat
				// command.
				Controller.photonRequestQueue.Enqueue(new SendMessageRequestCmd(Controller,(string)args[1]));
			}
				break;

			}
		}
		
		/// <summary>
		/// Only response_jsonrpc passes its JsonData in args[1] on to AnalysisData. Both error
		/// kinds are only logged, and any other name is ignored.
		/// </summary>
		public override void Response(params object[] args)
		{
			switch((string)args[0])
			{
			case "response_jsonrpc_error":{
				Debug.Log("response_jsonrpc_error");
			}
				break;
			case "response_jsonrpc_rpcerror":{
				Debug.Log("response_jsonrpc_rpcerror");
			}
				break;
			case "response_jsonrpc":{
				Debug.Log("response_jsonrpc");
				AnalysisData((JsonData)args[1]);
			}
				break;
			default: break;
			}
		}

		#region methods

		/// <summary>
		/// Fills the profile canvas through five global events. indexPlayer is the seat, 0 for self
		/// or -1 for the offline player. The trailing flag marks the local player's own profile.
		/// Every widget read through the indexer must exist, or KeyNotFoundException is thrown;
		/// only the two statistics widgets are optional.
		/// </summary>
		private void SetupPlayerProfileWidgets(IPlayer player, int indexPlayer){
			ParentAdvanced.DoGlobalEvent(this,"on_refresh_pp_main_panel",
			                             player.Name,
			                             player.Avatar,
			                             new List<IWidget>(){player.Widgets[WidgetTypes.LEVEL],
				player.Widgets[WidgetTypes.BALANCE_COINS],
				player.Widgets[WidgetTypes.BALANCE_DIAMONDS],
				player.Widgets[WidgetTypes.TOP_RING],
				player.Widgets[WidgetTypes.MY_GIFTS],
				player.Widgets[WidgetTypes.ADD_FRIEND]}, 
			                             indexPlayer,
			                             player.PlayerType == PlayerTypes.SELF);

			List<IWidget> statistic = new List<IWidget>();
			if(player.Widgets.ContainsKey(WidgetTypes.STATISTICS_LOCAL)){
				statistic.Add(player.Widgets[WidgetTypes.STATISTICS_LOCAL]);
			}
			if(player.Widgets.ContainsKey(WidgetTypes.STATISTICS_ONLINE)){
				statistic.Add(player.Widgets[WidgetTypes.STATISTICS_ONLINE]);
			}

			ParentAdvanced.DoGlobalEvent(this,"on_set_statistics_widgets", statistic, player.PlayerType == PlayerTypes.SELF);

			// The send-gifts widget comes from the viewed player, while both balances come from
			// selfPlayer.
			ParentAdvanced.DoGlobalEvent(this,"on_set_send_gifts_widgets",
			                             player.Widgets[WidgetTypes.SEND_GIFTS],
			                             Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS],
			                             Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_DIAMONDS]);

			ParentAdvanced.DoGlobalEvent(this,"on_set_collections_widgets",
			                             player.Widgets[WidgetTypes.ITEM_COLLECTIONS]);

			ParentAdvanced.DoGlobalEvent(this,"on_set_rewards_widgets",
			                             player.Widgets[WidgetTypes.REWARD_RINGS],
			                             player.Widgets[WidgetTypes.REWARD_CUPS]);

		}

		/// <summary>
		/// IndexTranslator maps the Photon id relative to the local player's ID to a seat, and 4 is
		/// folded to 0. A translated 4 therefore refreshes players[0], so the result must fall
		/// inside the players list.
		/// </summary>
		private void RefreshPlayerProfile(bool isLocal, int id, Hashtable properties, List<string> propertiesKey){
			Debug.Log("RefreshPlayerProfile "+ isLocal + " " + MainSettings.IndexTranslator(id,PhotonNetwork.player.ID));
			int playerId = MainSettings.IndexTranslator(id,PhotonNetwork.player.ID);
			if(playerId == 4){
				playerId = 0;
			}
			Controller.players[playerId].Refresh(properties,propertiesKey,Controller);
		}

		/// <summary>
		/// The existing offline player object is reused and only its name and avatar are replaced,
		/// so its widgets carry over. Refresh then loads the remaining JSON before the profile
		/// opens with seat -1.
		/// </summary>
		private void SetPlayerInfo(JsonData player){
			if(Controller.offlinePlayer == null){
				Controller.offlinePlayer = new OfflinePlayer((string)player["username"],(string)player["avatar"]);
			}
			else{
				Controller.offlinePlayer.Name = (string)player["username"];
				Controller.offlinePlayer.Avatar = (string)player["avatar"];
			}
			Controller.offlinePlayer.Refresh(player);

			SetupPlayerProfileWidgets(Controller.offlinePlayer,-1);

			ParentAdvanced.DoGlobalEvent(this,"on_show_canvas","player_profile");
			ParentAdvanced.DoGlobalEvent(this,"on_show_player_profile");
		}

		/// <summary>
		/// This helper and the ones below each build a dictionary with a cmd and the device uid and
		/// raise it as a POST on_afapi_request. AnalysisData has cases for most of these cmd
		/// values.
		/// </summary>
		private void Request(string item_name, string[] ids, int acc_type){
			Dictionary<string, object> req = new Dictionary<string, object>();
			req.Add("cmd","request_item");
			req.Add("uid",Controller.DeviceId);
			req.Add("req_acc_type",acc_type);
			req.Add("req_acc_ids",ids);
			req.Add("item_name",item_name);
			ParentAdvanced.DoGlobalEvent(this,"on_afapi_request","request_item",req,"POST");
		}

		private void Send(int id,string item_name){
			Dictionary<string, object> req = new Dictionary<string, object>();
			req.Add("cmd","send_mail_item");
			req.Add("uid",Controller.DeviceId);
			req.Add("rec_id",id);
			req.Add("item_name",item_name);
			ParentAdvanced.DoGlobalEvent(this,"on_afapi_request","send_mail_item",req,"POST");
		}

		private void SendCoins(int id){
			Dictionary<string, object> req = new Dictionary<string, object>();
			req.Add("cmd","send_coins");
			req.Add("uid",Controller.DeviceId);
			req.Add("rec_id",id);
			ParentAdvanced.DoGlobalEvent(this,"on_afapi_request","send_coins",req,"POST");
		}

		private void RequestLeaderboard(){
			Dictionary<string, object> req = new Dictionary<string, object>();
			req.Add("cmd","around");
			req.Add("uid",Controller.DeviceId);
			ParentAdvanced.DoGlobalEvent(this,"on_afapi_request","leaderboard_around",req,"POST");
		}	
		
		/// <summary>
		/// Sent only from mod_delete_gift in Lobby, OnlineLobby or Shop mode, after the local
		/// widget has already dropped the gift.
		/// </summary>
		private void RequestDeleteGift(int giftId){
			Dictionary<string, object> req = new Dictionary<string, object>();
			req.Add("cmd","remove_gift");
			req.Add("uid",Controller.DeviceId);
			req.Add("gift_id",giftId);
			ParentAdvanced.DoGlobalEvent(this,"on_afapi_request","remove_gift",req,"POST");
		}

		private void RequestFriend(int req_id, int rel_type){
			Dictionary<string, object> req = new Dictionary<string, object>();
			req.Add("cmd","friend_request");
			req.Add("uid",Controller.DeviceId);
			req.Add("req_id",req_id);
			req.Add("rel_type",rel_type);
			ParentAdvanced.DoGlobalEvent(this,"on_afapi_request","friend_request",req,"POST");
		}

		private void Unbind(){
			Dictionary<string, object> req = new Dictionary<string, object>();
			req.Add("cmd","unbind");
			req.Add("uid",Controller.DeviceId);
			ParentAdvanced.DoGlobalEvent(this,"on_afapi_request","unbind",req,"POST");
		}

		private void PlayerInfo(int player_id){
			Dictionary<string, object> req = new Dictionary<string, object>();
			req.Add("cmd","player_info");
			req.Add("uid",Controller.DeviceId);
			req.Add("player_id",player_id);
			ParentAdvanced.DoGlobalEvent(this,"on_afapi_request","player_info",req,"POST");
		}

		/// <summary>
		/// Dispatches on data["cmd"] and then on data["status"]. Any cmd or status without a case
		/// is silently ignored. Missing fields or fields of the wrong type make the casts throw.
		/// </summary>
		private void AnalysisData(JsonData data){
			switch((string)data["cmd"]){
				case "init":{
					switch((string)data["status"]){
						case "OK":{
							Controller.selfPlayer.Name = (string)data["username"];
							Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS].Do("refresh",(int)data["balance"]);
							Controller.selfPlayer.Widgets[WidgetTypes.LEVEL].Do("refresh",(int)data["exp"]);
							// Compared before the overwrite, so the lobby refresh reloads the
							// avatar only when the URL changed.
							bool isNewAvatar = Controller.selfPlayer.Avatar != (string)data["avatar"];
							Controller.selfPlayer.Avatar = (string)data["avatar"];
							
							ParentAdvanced.DoGlobalEvent(this,"on_refresh_lobby_player_info",
						                             Controller.selfPlayer.Name,
						                             ((BalanceWidget)Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count.ToString(),
						                             ((LevelWidget)Controller.selfPlayer.Widgets[WidgetTypes.LEVEL]).Level.ToString(),
						                             Controller.selfPlayer.Avatar,isNewAvatar);

							// An available daily bonus starts the timer at 0. Otherwise the timer
							// starts from the server's bonus_timer value.
							if((bool)data["daily_bonus"]){
								ParentAdvanced.DoGlobalEvent(this,"on_daily_bonus_start_timer",0);
							}
							else{
								ParentAdvanced.DoGlobalEvent(this,"on_daily_bonus_start_timer",(int)data["bonus_timer"]);
							}

							// new_notification must be an array of at least three integers.
							ParentAdvanced.DoGlobalEvent(this,"on_lobby_notifiations_refresh",(int)data["new_notification"][0],(int)data["new_notification"][1],(int)data["new_notification"][2]);
							Controller.AdEnable = (bool)data["ad_enable"];
							Controller.offers.SetOffer((int)data["offer"]);
							
							// The player is saved after all fields are written. The leaderboard
							// request and End follow only on an OK init.
							Controller.SaveSelfPlayer();
							RequestLeaderboard();
							End("end_lobby_init");
						}
						break;
						case "ERR":{
							Debug.Log("Lobby Info ERRRR");
						}break;
					}
				}
				break;
				case "send_mail_item":{
					switch((string)data["status"]){
						case "OK":{
							ParentAdvanced.DoGlobalEvent(this,"on_fb_app_request","send",(string)data["acc_id"]);
							// On success the collection count is set from the server's item_count.
							Controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS].Do("set_count_item",(string)data["item_name"],(int)data["item_count"]);
						}break;
						case "ERR":{
							switch((string)data["msg"]){
								case "item not sended":
								case "item not found":{
									// For these two messages the server count restores the widget.
									// Any other error sets -2 instead.
									Controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS].Do("set_count_item",(string)data["item_name"],(int)data["item_count"]);
								}break;
								default:{
									Controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS].Do("set_count_item",(string)data["item_name"],-2);
								}break;
							}
						}break;
					}
				}
				break;
				case "request_item":{

				}break;
				case "around":{
					switch((string)data["status"]){
						case "OK":{
							// Both lists are cleared first, so each reply replaces the leaderboard
							// instead of appending to it. A row counts as the local player's when
							// its rank equals the player's rank.
							Controller.topLeaderboard.Clear();
							Controller.scoresLeaderboard.Clear();
							string player_name = (string)data["player"]["username"];
							int player_rank = (int)data["player"]["rank"];
							JsonData topData = data["top"];
							for(int i =0; i < topData.Count; i++){
								Controller.topLeaderboard.Add(new LeaderboardItemModel((int)topData[i]["id"],
							                                                       (int)topData[i]["rank"],
							                                                       (int)topData[i]["score"],
							                                                       (string)topData[i]["username"],
							                                                       (string)topData[i]["avatar"],
							                                                       (int)topData[i]["exp"],
							                                                       (int)topData[i]["rank"] == player_rank));
							}
							JsonData scoresData = data["scores"];
							for(int i = 0; i < scoresData.Count; i++){
								// Score rows whose rank is already in the top list are skipped.
								// With top ranks 1 to 10 and score ranks 9 to 13, only ranks 11,
								// 12 and 13 are added.
								if(!Controller.topLeaderboard.ContaiansByPlace((int)scoresData[i]["rank"])){
									Controller.scoresLeaderboard.Add(new LeaderboardItemModel((int)scoresData[i]["id"],
								                                                          (int)scoresData[i]["rank"],
								                                                          (int)scoresData[i]["score"],
								                                                          (string)scoresData[i]["username"],
								                                                          (string)scoresData[i]["avatar"],
								                                                          (int)scoresData[i]["exp"],	
								                                                          (int)scoresData[i]["rank"] == player_rank));
								}
							}
							
							// The leaderboard is saved only after both lists are rebuilt.
							Controller.SaveLeaderboard();
						}
						break;
						case "ERR":{
						}
						break;
					}
				}
				break;
				case "receipt":{
					// Purchase receipt replies go to the shop controller whatever their status.
					Controller.shopController.Response(data);
				}
				break;
				case "player_info":{
					switch((string)data["status"]){
						case "OK":{
							SetPlayerInfo(data["player"]);
						}
						break;
						case "ERR":{
							Debug.Log("Error player info");
						}
						break;
					}
				}break;
				case "friend_request":{
					switch((string)data["status"]){
						case "OK":{
							// On success only the offline player's add-friend widget is refreshed,
							// with false.
							Controller.offlinePlayer.Widgets[WidgetTypes.ADD_FRIEND].Do("refresh",false);
						}
						break;
						case "ERR":{
							Debug.Log("Error friend request");
						}
						break;
					}
				}
				break;
				case "rings":{
					switch((string)data["status"]){
						case "OK":{
							Debug.Log(" +++ ");
							// The ring key must name an existing table. Both of its collections
							// are rebuilt with no own-row flag, and only an OK status is handled.
							OnlineLobbyItem item = Controller.tables.GetItem((string)data["ring"]);
							item.TopLeaderboardCollection.Clear();
							item.FriendsLeaderboardCollection.Clear();
							
							JsonData topData = data["top"];
							for(int i =0; i < topData.Count; i++){
								item.TopLeaderboardCollection.Add(new LeaderboardItemModel((int)topData[i]["id"],
							                                                       (int)topData[i]["rank"],
							                                                       (int)topData[i]["score"],
							                                                       (string)topData[i]["username"],
							                                                       (string)topData[i]["avatar"],
							                                                       (int)topData[i]["exp"],
							                                                       false));
							}
							JsonData scoresData = data["scores"];
							for(int i = 0; i < scoresData.Count; i++){
								item.FriendsLeaderboardCollection.Add(new LeaderboardItemModel((int)scoresData[i]["id"],
							                                                          (int)scoresData[i]["rank"],
							                                                          (int)scoresData[i]["score"],
							                                                          (string)scoresData[i]["username"],
							                                                          (string)scoresData[i]["avatar"],
							                                                          (int)scoresData[i]["exp"],	
							                                                          false));
							}
							// Raised after both collections are filled, so listeners see the
							// complete data for that ring.
							ParentAdvanced.DoGlobalEvent(this,"on_online_lobby_refresh",(string)data["ring"]);
						}
						break;
					}
				}
				break;
			}
		}
		#endregion
	}
}
