/*
 * Bridges Photon PUN callbacks to the game through four events: a bool for connection status,
 * pipe-separated strings such as "player_ready|2" for room and player changes, the raw changed
 * properties, and unpacked custom operation responses. Seat numbers in those strings are
 * MainSettings.IndexTranslator(player ID, local player ID) minus one. The events are raised with
 * no null check, so handlers must be attached before Photon starts calling in. Room fullness is
 * judged against a fixed count of four players on every join and leave.
 */
using UnityEngine;
using System.Collections;
using ru.evrevex.spades;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PunClient : Photon.PunBehaviour {

	public event MainGameController.DChanged OnConnectStatusChanged;
	public event MainGameController.DChanged OnDataReceived;
	public event MainGameController.DChanged OnPlayerPropertiesChanged;
	public event MainGameController.DChanged OnCustomOperationResponseReceived;

	private static Dictionary<string, int> rm;

	
	public override void OnLeftRoom(){
		Debug.LogError("OnLeftRoom");
	}
	
	public override void OnConnectedToPhoton()
	{
		Debug.Log("OnConnectedToPhoton");
	}
	
	public override void OnConnectedToMaster()
	{
		Debug.Log("OnConnectedToMaster");
		// Only the master connection reports true here; a failed connect and a connection fail
		// only log, and in this class false comes only from OnDisconnectedFromPhoton.
		OnConnectStatusChanged(true);
	}

	public override void OnJoinedLobby()
	{
		Debug.Log("OnJoinedLobby");
		
		OnDataReceived("join_lobby|1");
	}

	public override void OnDisconnectedFromPhoton(){
		Debug.Log("OnDisconnectedFromPhoton");
		OnConnectStatusChanged(false);
	}
	public override void OnFailedToConnectToPhoton(DisconnectCause cause){
		Debug.Log("OnFailedToConnectToPhoton "+cause);
	}
	public override void OnConnectionFail(DisconnectCause cause){
		Debug.Log("OnConnectionFail "+cause);
	}

	public override void OnJoinedRoom()
	{
		Debug.Log("OnJoinedRoom "+PhotonNetwork.networkingPeer.GameServerAddress
		          +" ID =  "+PhotonNetwork.player.ID+" PLAYER COUNT = "+PhotonNetwork.room.playerCount);
		OnDataReceived("join_room|1");
		
		
		// A full room is reported here for the local join and in OnPhotonPlayerConnected for later
		// joins, so whichever arrival makes four sends room_full|1.
		if(PhotonNetwork.room.playerCount == 4)
		{
			OnDataReceived("room_full|1");
		}
	}

	public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
	{
		Debug.Log("OnPhotonRandomJoinFailed "+codeAndMsg[1]);
		OnDataReceived("join_room|0");
		
	}
	
	public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		Debug.Log("OnPhotonJoinRoomFailed "+codeAndMsg[1]+" "+codeAndMsg[0]);
		// Only these four codes reach the game as error_response with the code appended; any other
		// join failure is only logged.
		switch((short)codeAndMsg[0])
		{
		case 32764:
		case 32765:
		case 32748:
		case 32758:
			OnDataReceived("error_response|"+codeAndMsg[0]);
			break;
		}			
	}

	public override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
	{
		PhotonPlayer playerChanged = (PhotonPlayer)playerAndUpdatedProps[0];
		Hashtable props = (Hashtable)playerAndUpdatedProps[1];
		Debug.LogError("OnPhotonPlayerPropertiesChanged NAME = "+playerChanged.name+" isLocal = "+playerChanged.isLocal
		          +" ID = "+playerChanged.ID+" STATE = "+props["state"]+" isInactive = "+playerChanged.isInactive);
		Debug.LogError(">>>>>> +++ >>>>"+props["balance1"]);
		// A missing "state" key reads as null, so a change that sets only other keys skips both
		// branches.
		if(props["state"]!=null)
		{
			switch((string)props["state"])
			{
			// Message fields are seat, username, exp and avatar, then 1 if the player is active
			// and 0 if inactive.
			case "join"://user connected or its state was change 
				if(!playerChanged.isInactive)
				{
					OnDataReceived("player_connected|"+(MainSettings.IndexTranslator(playerChanged.ID, PhotonNetwork.player.ID)-1)
					               +"|"+props["username"]+"|"+props["exp"]+"|"+props["avatar"]+"|1");
				}else
				{
					OnDataReceived("player_connected|"+(MainSettings.IndexTranslator(playerChanged.ID, PhotonNetwork.player.ID)-1)
					               +"|"+props["username"]+"|"+props["exp"]+"|"+props["avatar"]+"|0");
				}
				break;
			case "rejoin":
				// An active rejoiner is sent as player_connected_extra, while an inactive one
				// falls back to the plain player_connected message with flag 0.
				if(!playerChanged.isInactive)
				{
					OnDataReceived("player_connected_extra|"+(MainSettings.IndexTranslator(playerChanged.ID, PhotonNetwork.player.ID)-1)
					               +"|"+props["username"]+"|"+props["exp"]+"|"+props["avatar"]+"|1");
				}else
				{
					OnDataReceived("player_connected|"+(MainSettings.IndexTranslator(playerChanged.ID, PhotonNetwork.player.ID)-1)
					               +"|"+props["username"]+"|"+props["exp"]+"|"+props["avatar"]+"|0");
				}
				// When the local player rejoins, seat state is rebuilt from playerList: the first
				// loop reports empty seats and the second reports inactive other players.
				if(playerChanged.isLocal)
				{
					// Player IDs 1 to 4 are taken as the four seats; with local ID 2 and
					// playerList IDs 1, 2 and 4, only ID 3 is missing, so one player_disconnected
					// is sent for IndexTranslator(3, 2) - 1.
					for(int i=0;i<4;i++)
					{
						bool isIn = false;
						for(int j=0;j<PhotonNetwork.playerList.Length;j++)
						{
							if(PhotonNetwork.playerList[j].ID == (i+1))
							{
								isIn = true;
							}
						}
						if(!isIn)
						{
							OnDataReceived("player_disconnected|"+(MainSettings.IndexTranslator((i+1), PhotonNetwork.player.ID)-1));
						}
					}

					for(int i=0;i<PhotonNetwork.playerList.Length;i++)
					{
						Debug.Log("Player ID = "+PhotonNetwork.playerList[i].ID+" isInactive = "+PhotonNetwork.playerList[i].isInactive);
						// The local player is skipped, so it is never reported inactive to itself.
						if( PhotonNetwork.playerList[i].ID != PhotonNetwork.player.ID && PhotonNetwork.playerList[i].isInactive)
						{
							OnDataReceived("player_inactive|"+(MainSettings.IndexTranslator(PhotonNetwork.playerList[i].ID, PhotonNetwork.player.ID)-1));
						}
					}
				}
				
				break;
			}
		}
		Debug.Log("READY "+props["ready"]);
		// Only a true ready flag is reported; a false or absent one sends nothing.
		if (props["ready"]!=null && (bool)props["ready"])
		{
			OnDataReceived("player_ready|"+(MainSettings.IndexTranslator(playerChanged.ID, PhotonNetwork.player.ID)-1));
		}
		
		
		List<string> keys = new List<string>();
		foreach (DictionaryEntry de in props)
		{
			Debug.Log(string.Format("Key: {0}, Value: {1}", de.Key, de.Value));
			// Only string keys are collected for the properties event; keys of other types are
			// still logged but left out of the list.
			if(de.Key.GetType() == typeof(string))
			{
				keys.Add((string)de.Key);
			}
			// balance1 is forwarded as player_balance|seat|value using the value's ToString, in
			// addition to the general properties event.
			if(de.Key.GetType() == typeof(string) && (string)de.Key == "balance1")
			{
				Debug.LogError("+++> balance1 = "+de.Value);
				OnDataReceived("player_balance|"+(MainSettings.IndexTranslator(playerChanged.ID, PhotonNetwork.player.ID)-1)+"|"+de.Value.ToString());
			}
		}
		
		// No event is raised when the change had no string keys, so handlers always get a
		// non-empty key list.
		if(keys.Count>0)
		{
			OnPlayerPropertiesChanged(playerChanged.isLocal,playerChanged.ID, props, keys);
		}
	}
	
	public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		Debug.Log("OnPhotonPlayerConnected count = "+PhotonNetwork.playerList.Length+" index = "+newPlayer.ID
		          +" name = "+newPlayer.name+" room.playerCount "+PhotonNetwork.room.playerCount);
		OnDataReceived("photon_player_connected");
		if(PhotonNetwork.room.playerCount == 4)
		{
			OnDataReceived("room_full|1");
		}
		
	}
	
	public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		Debug.Log("OnPhotonPlayerDisconnected count = "+PhotonNetwork.playerList.Length+" index = "+otherPlayer.ID
		          +" name = "+otherPlayer.name
		          );
		foreach (DictionaryEntry de in otherPlayer.customProperties)
		{
			Debug.Log(string.Format("Key: {0}, Value: {1}", de.Key, de.Value));
		}
		OnDataReceived("player_disconnected|"+(MainSettings.IndexTranslator(otherPlayer.ID, PhotonNetwork.player.ID)-1));
		// Sent on every leave while the count is below four, so it can repeat for a room that was
		// never full.
		if(PhotonNetwork.room.playerCount != 4)
		{
			OnDataReceived("room_full|0");
		}
	}
	
	public override void OnPluginError(OperationResponse operationResponse)
	{
		Debug.Log("OnPluginError MESSAGE: "+operationResponse.DebugMessage+" "+operationResponse.ReturnCode);				

		foreach(KeyValuePair<byte, object> pair  in operationResponse.Parameters)	
		{
			Debug.Log(string.Format("Key: {0}, Value: {1}", pair.Key, pair.Value));				
		}
		
		// Responses without parameter 0 are ignored after logging; if parameter 0 is not a boxed
		// int, the cast throws and the catch below only logs it.
		if(!operationResponse.Parameters.ContainsKey(0))
		{
			return;
		}
		try
		{
			// 5002 and 5006 notify and then disconnect; 5008 only notifies, and other codes are
			// ignored.
			switch((int)operationResponse.Parameters[0])
			{
			case 5002://is not active player
				Debug.Log ("Not active player");

				OnDataReceived("error_response|"+ 5002);

				PhotonNetwork.Disconnect();

				break;
				
			case 5006://auto step
				Debug.Log ("Was made auto step");
				OnDataReceived("error_response|"+ 5006);
				PhotonNetwork.Disconnect();
				
				break;
			case 5008://not enougth money
				Debug.Log ("Not enought money");
				OnDataReceived("error_response|"+ 5008);
				break;
			}
		}
		catch(System.Exception ex)
		{
			Debug.Log(ex);
		}
	}	
	
	public override void OnPlayerInactive(object[] content)
	{
		int ID = (int)content[0];
		bool state = (bool)content[1];
		// content[0] is the actor ID and content[1] the flag; only true is forwarded, and a false
		// flag raises nothing.
		if(state)
		{
			OnDataReceived("player_inactive|"+(MainSettings.IndexTranslator(ID, PhotonNetwork.player.ID)-1));
		}
	}
	
	public override void OnSetSliceIndex(int sliceIndex)
	{
		Debug.LogError("Set slice index = "+sliceIndex);
		// The slice index is only stored in MainSettings.cacheSliceIndex; no listener is notified.
		MainSettings.cacheSliceIndex = sliceIndex;
	}
	
	public override void OnCustomOperationResponse(OperationResponse operationResponse)
	{
		// This check runs before parameter 244 is read, so a response with code 249 need not carry
		// it.
		if(operationResponse.OperationCode == 249 )
		{
			OnCustomOperationResponseReceived("end_ping_response");
			return;
		}

		// Parameter 244 selects the branch, and parameter 245 holds a Hashtable whose byte keys
		// are read by position with fixed casts; unlisted values raise no event. The branch values
		// equal command codes used by the request classes, such as 130 in GetOnlineLobbyInfo and
		// 150 in ClaimRewardCmd.
		switch((short)operationResponse.Parameters[(byte)244])
		{
		case 130:
			// Passes a bool, three ints and a string, taken from keys 0 to 4 in that order.
			OnCustomOperationResponseReceived("end_get_onlinelobby_info",
			                                  (bool)((ExitGames.Client.Photon.Hashtable)operationResponse.Parameters[(byte)245])[(byte)0],
			                                  (int)((ExitGames.Client.Photon.Hashtable)operationResponse.Parameters[(byte)245])[(byte)1],
			                                  (int)((ExitGames.Client.Photon.Hashtable)operationResponse.Parameters[(byte)245])[(byte)2],
			                                  (int)((ExitGames.Client.Photon.Hashtable)operationResponse.Parameters[(byte)245])[(byte)3],
			                                  (string)((ExitGames.Client.Photon.Hashtable)operationResponse.Parameters[(byte)245])[(byte)4]);
			break;
		case 132:
			OnCustomOperationResponseReceived("end_get_mail",
			                                  (bool)((ExitGames.Client.Photon.Hashtable)operationResponse.Parameters[(byte)245])[(byte)0],
			                                  
			                                  (string)((ExitGames.Client.Photon.Hashtable)operationResponse.Parameters[(byte)245])[(byte)1]);
			
			break;
		case 135:
			OnCustomOperationResponseReceived("end_op_friends",
			                                  
			                                  (bool)((ExitGames.Client.Photon.Hashtable)operationResponse.Parameters[(byte)245])[(byte)0],
			                                  
			                                  (int)((ExitGames.Client.Photon.Hashtable)operationResponse.Parameters[(byte)245])[(byte)1]);
			break;
		case 141:
			// Code 141 is reported as end_get_friends, carrying a bool and a string.
			OnCustomOperationResponseReceived("end_get_friends",
			                                  
			                                  (bool)((ExitGames.Client.Photon.Hashtable)operationResponse.Parameters[(byte)245])[(byte)0],
			                                  
			                                  (string)((ExitGames.Client.Photon.Hashtable)operationResponse.Parameters[(byte)245])[(byte)1]);
			break;
		case 150:
			// Passes a bool, an int and two int arrays from keys 0 to 3; a wrongly typed element
			// throws, since this method has no catch.
			OnCustomOperationResponseReceived("end_claim_reward",
			                                  
			                                  (bool)((ExitGames.Client.Photon.Hashtable)operationResponse.Parameters[(byte)245])[(byte)0],
			                                  
			                                  (int)((ExitGames.Client.Photon.Hashtable)operationResponse.Parameters[(byte)245])[(byte)1],
			                                  
			                                  (int[])((ExitGames.Client.Photon.Hashtable)operationResponse.Parameters[(byte)245])[(byte)2],
			                                  (int[])((ExitGames.Client.Photon.Hashtable)operationResponse.Parameters[(byte)245])[(byte)3]);
			break;
		}
	}	
}
