using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using LitJson;
using System.Collections.Generic;
using System;
using ru.evrevex.spades.controllers;

using System.Runtime.InteropServices;

#if UNITY_ANDROID
using SpecialOffer;
using RevMob;
using ChartBoost;

#endif

using Facebook.Unity;

public class GameOver : SpadesUnityLogicAdvanced {

	private bool isUpdateOn;
	private bool showAds;

	public GameOver():base(){}

	public override void OnEnter(params object[] args)
	{
		isUpdateOn = false;
		showAds=args.Length>0;

		Controller.game.isStarted = false;
		Controller.requestCmdCollection.Clear ();

		int currentLevel = ((LevelWidget)Controller.selfPlayer.Widgets[WidgetTypes.LEVEL]).OldLevel;
		int xpToAddToCurrentLevel = MyXpController.Instance.CurXpByLvl(currentLevel,((LevelWidget)Controller.selfPlayer.Widgets[WidgetTypes.LEVEL]).OldPoints);
		int neededXpForNextLevel = MyXpController.Instance.GetNeedXp(currentLevel);

		ParentAdvanced.DoGlobalEvent(this,"on_set_game_over_current_value", new object[]{"level",
			xpToAddToCurrentLevel, 
			neededXpForNextLevel,
			currentLevel});

		ParentAdvanced.DoGlobalEvent(this,"on_set_game_over_current_value", new object[]{
			string.Format("ring_{0}",Controller.tables.currentGame.Id),
			Controller.tables.currentGame.CurrentVictories,
			Controller.tables.currentGame.RequiredVictories,
			-1});

		ParentAdvanced.DoGlobalEvent(this,"on_show_game_over", Controller.game.team1_score, Controller.game.team2_score);

	}

	public override void OnUpdate(params object[] args)
	{
		if(isUpdateOn && Controller.achievements.Count>0)
		{
			isUpdateOn=false;
			AchievementsResponseResult(Controller.achievements.Dequeue());
		}
	}
	

	private void AchievementsResponseResult(IAchievementItem result)
	{
		ParentAdvanced.DoGlobalEvent(this,"on_show_achievement", new object[]{result});
		ConnectToMaster();
	}	

	private void ConnectToMaster()
	{
		if (PhotonNetwork.inRoom)			
			Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));	
		else
			Controller.photonRequestQueue.Enqueue(new MainConnectRequestCmd(Controller));	
	}

	public override void Btn(params object[] args)
	{
		switch((string)args[0])
		{
			case "btn_play_again":

				if(Controller.achievements.Count>0)
				{
					while(Controller.achievements.Count>0)
					{
						AchievementsResponseResult(Controller.achievements.Dequeue());
					}	
				}
				else
				{
					Debug.Log("GAME PLAY AGAIN "+PhotonNetwork.inRoom);

					if(!EnoughMoneyToPlay(Controller.tables.currentGame.Id))
					{
						ParentAdvanced.DoGlobalEvent(this, "on_show_system_message_panel",new object[]{"game_over_instant_buy","system_message_header_3","system_message_text_3"});
						ParentAdvanced.DoGlobalEvent(this,"on_hide_game_over");
					}
					else
						GameRestart();
				}

			break;

			case "btn_leave_game":

				Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
				Controller.SetActiveLogic("LeaveGame", new object[]{"key"});

			break;
			case "btn_share":

				ParentAdvanced.DoGlobalEvent(this, "on_fb_app_feed");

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
					ParentAdvanced.DoGlobalEvent(this,"on_hide_system_message_panel");
					ParentAdvanced.DoGlobalEvent(this, "on_hide_system_information_panel");
					break;
				}
			break;
			case "btn_shop":
				PhotonNetwork.Disconnect();
				Controller.SetActiveLogic("Shop", new object[]{});
			break;
			case "btn_instant_buy":
				ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
				ParentAdvanced.DoGlobalEvent(this, "on_instant_buy");
			break;
		}
	}
	
	public override void Photon(params object[] args)
	{
		Debug.Log((string)args[0]);
		switch((string)args[0])
		{
			case "photon_connected":

			args = (object[])args[1];

			if((bool)args[0])
			{
					End(new object[]{"end_photon_connected"});
			}
			else
			{
				Controller.photonRequestQueue.Enqueue(new ReconnectRequestCmd(Controller));
			}

			break;
		}
	}

	public override void End(params object[] args)
	{
		switch((string)args[0])
		{

			case "end_show_game_over":
			
			if(showAds)
			{
				showAds = false;
				ParentAdvanced.DoGlobalEvent(this, "on_show_interstitial");
			}
			else
			{
				isUpdateOn=true;
			}

			break;

			case "end_show_achievement":
			{
				Debug.Log("end_show_achievement "+Controller.achievements.Count);
				if(Controller.achievements.Count>0)
					isUpdateOn=true;
				else
					ParentAdvanced.DoGlobalEvent(this, "on_bottom_view_enable_buttons");
			}
			break;

			case "end_interstitial_showed":
			case "end_interstitial_not_loaded":

				isUpdateOn=true;

			break;

			case "end_set_current_win":
			
			args = (object[])args[1];
			Controller.tables.currentGame.CurrentVictories = (int)args[0];
			
			if(Controller.tables.currentGame.CurrentVictories == Controller.tables.currentGame.RequiredVictories)
			{
				Controller.tables.currentGame.CurrentVictories = 0;
				Controller.tables.currentGame.RequiredVictories++;
			}
			
			break;

			case "end_shop_failed":
				Debug.Log("END SHOP FAILED");
				Btn(new object[]{"btn_play_again"});
				break;


			case "end_rewarded_video":
				Btn(new object[]{"btn_play_again"});
				break;

		}
	}
	
	public override void Response(params object[] args)
	{
		switch((string)args[0])
		{
			case "response_jsonrpc_error":
			
				Debug.Log ("response_jsonrpc_error");
			
				break;
			
				
			case "response_jsonrpc_rpcerror":
		
				Debug.Log ("response_jsonrpc_rpcerror");
		
				break;
			
			case "response_jsonrpc":
			
				AnalysisData((JsonData)args[1]);
			
				break;
		}
	}
	
	
	private void AnalysisData(JsonData data)
	{
		switch((string)data["cmd"])
		{
			case "receipt":
			{
				string transactionId = (string)data["transactionId"];
			
				Debug.Log(transactionId);
			
				switch((string)data["status"])
				{
					case "OK":
					{
						int curBalance = (int)data["balance"];
						Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS].Do(new object[]{"refresh", curBalance});
					
						ParentAdvanced.DoGlobalEvent(this, "on_set_balance_effect",new object[]{curBalance.ToString()});

					    Controller.receipts.RemoveByTransactionId(transactionId);
						Controller.SaveReceipts();
					

						Btn(new object[]{"btn_play_again"});
				    }
					break;
	
					case "ERR":
					{
						String error_msg = (string)data["msg"];
							
						if (error_msg == "Not valid receipt" || error_msg == "Invalid signature") 
						{
							Controller.receipts.RemoveByTransactionId(transactionId);
							Controller.SaveReceipts ();				
						}
						
						Btn(new object[]{"btn_leave_game"});
						
					}
					break;
				}
			}
				break;
		}
	}

	private void GameRestart()
	{		
		int tBet = Controller.game.bet;
		int limit_max = Controller.game.limit_max;
		int limit_min = Controller.game.limit_min;
		
		Controller.game = new Game
		{
			id = System.Guid.NewGuid(),
			gameType = GameTypes.ONLINE,
			isStarted = false,
			roundNumber = -1,
			bet = tBet,
			limit_max = limit_max,
			limit_min = limit_min,
			dealer=1,
			leader=2,
			team1_score = 0,
			team1_bags = 0,
			team2_score = 0,
			team2_bags = 0
		};
	
		Controller.spadesController = new SpadesController(Controller);
	
		Controller.blindResponseQueue.Clear ();
		Controller.dealResponseQueue.Clear ();
		Controller.playResponseQueue.Clear ();	

		Controller.scoreBookResponseQueue.Clear ();
		Controller.scoreRoundResponseQueue.Clear ();
		Controller.photonResponseQueue.Clear ();

		Controller.scoreRoundInfoList.Clear();
	
		ParentAdvanced.DoGlobalEvent(this, "on_fast_hide_cards", new object[]{4});
		ParentAdvanced.DoGlobalEvent(this, "on_hide_score_round");
	
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_deck");
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_hand");
		ParentAdvanced.DoGlobalEvent(this, "on_set_menu_button", new object[]{false});
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_score_info", new object[]{0,0,0,0});
	
		Controller.SetActiveLogic("JoinOrCreate", new object[]{});
	}

	public override void OnExit(params object[] args)
	{
		ParentAdvanced.DoGlobalEvent(this, "on_hide_game_over");
	}

	private bool EnoughMoneyToPlay(string id)
	{
		if(((BalanceWidget)Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count < Controller.tables.GetItem(id).Bet)
		{
			return false;
		}	
		return true;
	}

	private void SendReceiptRequest(Receipt r)
	{
		string itemId = r.ItemId;
		var dict = new Dictionary<string,object>();
		
		string payload = r.Payload;
		
		dict.Add("uid", Controller.DeviceId);
		dict.Add("game", Controller.nameGame);
		dict.Add("transactionId", r.TransactionId);
		dict.Add("store", "gp");
		
		JsonData json = JsonMapper.ToObject(payload);
		dict.Add("receipt", json);

		Debug.Log ("SHOP SEND RECEIPT");
		ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", new object[]{"send_receipt", dict, "POST"});				
	}

}
