/*
 * Bridges MainGameController and Photon networking. Each Update runs a ping watchdog while
 * connected, then dequeues at most one IRequestCmd from mgc.photonRequestQueue and turns its
 * command name into a Photon call, or passes it to DoRaiseEvent. Incoming traffic arrives through
 * PunClient callbacks and PhotonNetwork.OnEventCall. String replies are parsed by ServerResponse,
 * and event tables are decoded into typed responses on the controller's queues or reported through
 * OnResult. Init must run before any request is drained, because the queue is only read once mgc
 * is set, and pingInterval is only given its value there.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ExitGames.Client.Photon;
using ru.evrevex.logic;
using ru.evrevex.spades.models;
using ru.evrevex.spades.helpers;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PhotonMultiplayerController : GameComponentBase, IGameComponent
{
  /// <summary>
  /// Taken from the same GameObject in Start; its four events feed the Handle methods below.
  /// </summary>
  private PunClient punClient;
  private MainGameController mgc;

  /// <summary>
  /// Holds the last status reported by PunClient; main_connect, reconnect and reconnect_and_rejoin
  /// branch on it.
  /// </summary>
  private bool _isConnected;

  /// <summary>
  /// Seconds accumulated since the last ping was sent, or since a reply or new connection reset the
  /// timer.
  /// </summary>
  private float pingTimeout;
  private float pingInterval;
  /// <summary>
  /// Counts pings sent since the last reset; when it reaches MaxPongDrop, Update disconnects
  /// instead of pinging again.
  /// </summary>
  private int pongCtr;
  private readonly int MaxPongDrop = 3;

  /// <summary>
  /// Invoked without a null check, so a subscriber must be attached before any callback or queued
  /// request produces a result.
  /// </summary>
  public override event DLogicEvent OnResult;

  /// <summary>
  /// Logs the peer's timing settings, then wires the handlers; OnDestroy removes only the static
  /// OnEventCall subscription.
  /// </summary>
  void Start() {
    Debug.Log(PhotonNetwork.networkingPeer.TimePingInterval);
    Debug.Log(PhotonNetwork.networkingPeer.DisconnectTimeout);
    Debug.Log(PhotonNetwork.networkingPeer.SentCountAllowance);
    Debug.Log(PhotonNetwork.networkingPeer.QuickResendAttempts);
    this.punClient = GetComponent<PunClient>();
    this.punClient.OnConnectStatusChanged += this.HandleOnConnectStatusChanged;
    this.punClient.OnDataReceived += this.HandleOnDataReceived;
    this.punClient.OnPlayerPropertiesChanged += this.HandleOnPlayerPropertiesChanged;
    this.punClient.OnCustomOperationResponseReceived += this.HandleOnCustomOperationResponseReceived;
    PhotonNetwork.OnEventCall += this.OnEventCallHandler;
  }

  /// <summary>
  /// Routes custom operation replies by the name in args[0]; how many arguments are forwarded
  /// depends on that name, and unknown names forward args[1] and args[2].
  /// </summary>
  private void HandleOnCustomOperationResponseReceived(params object[] args)
  {
    switch ((string)args[0])
    {
      case "end_claim_reward":
        OnResult(this, new LogicEventArgs((string)args[0], new object[] { args[1], args[2], args[3], args[4] }));
        break;
      case "end_get_onlinelobby_info":
        OnResult(this, new LogicEventArgs((string)args[0], new object[] { args[1], args[2], args[3], args[4], args[5]}));
        break;
      case "end_op_friends":
        Debug.Log(args[1]+" "+ args[2]);
        // On success, args[2] is mapped to a local seat, and that player's add-friend widget is
        // told to refresh with false.
        if ((bool)args[1])
          mgc.players[MainSettings.IndexTranslator((int)args[2], PhotonNetwork.player.ID)].Widgets[WidgetTypes.ADD_FRIEND].Do(new object[] { "refresh", false });
        break;
      case "end_ping_response":
        // A ping reply clears both the timer and the unanswered count, which postpones the
        // ping-drop disconnect.
        this.pingTimeout = 0f;
        this.pongCtr = 0;
        break;
      default:
        OnResult(this, new LogicEventArgs((string)args[0], new object[] { args[1], args[2] }));
        break;
    }
  }

  private void HandleOnDataReceived(params object[] args)
  {
    // args[0] must be the raw reply string that ServerResponse splits on pipes.
    this.ServerResponse((string)args[0]);
  }

  private void HandleOnPlayerPropertiesChanged(params object[] args)
  {
    // Forwards the first four arguments unchanged as a profile refresh.
    OnResult(this, new LogicEventArgs("mod_refresh_player_profile", new object[] { args[0], args[1], args[2], args[3] }));
  }

  private void HandleOnConnectStatusChanged(params object[] args)
  {
    // Reports the new state upward before acting on it.
    Debug.Log("HandleOnConnectStatusChanged " + (bool)args[0]);
    this._isConnected = (bool)args[0];
    OnResult(this, new LogicEventArgs("photon_connected", new object[] { this._isConnected }));

    if (!this._isConnected)
    {
      // On disconnect, ready is set to null, the same value leave_room writes and the room_full
      // handler checks for.
      Hashtable customProperties = new Hashtable();
      customProperties.Add("ready", null);

      PhotonNetwork.SetPlayerCustomProperties(customProperties);
    }
    else
    {
      // A new connection restarts the ping bookkeeping, so counts left from before cannot cause an
      // immediate disconnect.
      this.pingTimeout = 0;
      this.pongCtr = 0;
    }
  }

  void Update() {
    // Pings only while connected and either in a room or in the lobby; in any other state the
    // timer does not advance.
    if (PhotonNetwork.connectionState == ConnectionState.Connected
      && (PhotonNetwork.networkingPeer.State == ClientState.Joined
      || PhotonNetwork.networkingPeer.State == ClientState.JoinedLobby)
    ) {
      this.pingTimeout += UnityEngine.Time.deltaTime;
      if (this.pingTimeout >= this.pingInterval) {
        // Example with a 2.5 s interval: pings at 2.5, 5.0 and 7.5 s raise the count to 3, so the
        // tick at 10 s disconnects unless a reply has reset it.
        if (this.pongCtr >= this.MaxPongDrop) {
          Debug.LogError("[" + System.DateTime.Now.TimeOfDay.ToString() + "]: PING DC: " + this.pongCtr);
          this.pongCtr = 0;
          PhotonNetwork.Disconnect();
        } else {
          var parameters = new Dictionary<byte, object>();
          // Sends operation 249 reliably with no parameters; each send counts as one unanswered
          // ping until end_ping_response resets the count.
          PhotonNetwork.networkingPeer.OpCustom(249, parameters, true);
          this.pongCtr += 1;
        }
        // Reset after either branch, so the next check waits a full interval.
        this.pingTimeout = 0;
      }
    }

    // Requests wait until Init sets mgc; only one is dequeued per frame, so a backlog of five
    // takes five frames to drain.
    if (this.mgc != null && this.mgc.photonRequestQueue != null && this.mgc.photonRequestQueue.Count > 0)
    {
      IRequestCmd cmd = this.mgc.photonRequestQueue.Dequeue();
      Debug.Log(cmd.Cmd);
      switch (cmd.Cmd)
      {
        case "main_connect":
          // When already connected, success is reported directly and the ping timer restarts,
          // instead of connecting again.
          if (this._isConnected)
          {
            this.pingTimeout = 0f;
            this.pongCtr = 0;
            OnResult(this, new LogicEventArgs("photon_connected", new object[] { true }));
          }
          else
          {
            // Uses the device ID as the authentication user ID, then connects with the configured
            // game version.
            PhotonNetwork.AuthValues = new AuthenticationValues(this.mgc.DeviceId);
            PhotonNetwork.ConnectUsingSettings(MainSettings.gameVersionCode);
          }
          break;
        case "reconnect":
          // Only starts while disconnected; the coroutine waits two seconds and checks the
          // connection state again before reconnecting.
          if (!this._isConnected)
          {
            StartCoroutine(TryReconnect());
          }
          break;
        case "reconnect_and_rejoin":
          // Same guard as reconnect, but the coroutine also tries to rejoin the previous room.
          if (!this._isConnected)
          {
            StartCoroutine(TryReconnectAndRejoin());
          }
          break;
        case "join_lobby":
          // The lobby named spades is SQL-typed, which is what lets join_room filter rooms by C0.
          TypedLobby newLobby = new TypedLobby("spades", LobbyType.SqlLobby);
          PhotonNetwork.JoinLobby(newLobby);
          break;
        case "create_room":
          RoomOptions roomOptions = new RoomOptions();
          roomOptions.MaxPlayers = 4;
          // Reads bet and mode back from the serialized request; for "create_room|100|1", bet is
          // 100 and mode is true.
          int bet = int.Parse(cmd.ToRequest().Split('|')[1]);
          bool mode = int.Parse(cmd.ToRequest().Split('|')[2]) != 0;
          roomOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable { { "C0", bet }, { "C1", mode }, { "logicName", "spades" }, };
          // Only C0 and C1 are listed for the lobby, so they are the properties that lobby filters
          // can match.
          roomOptions.customRoomPropertiesForLobby = new string[] { "C0", "C1" };
          // An empty name leaves naming to the server; the room is created in the current lobby.
          PhotonNetwork.CreateRoom(string.Empty, roomOptions, PhotonNetwork.lobby);
          break;
        case "join_room":
          // For "join_room|100", the filter becomes "C0 = 100", which matches rooms created with
          // that bet.
          string sqlLobbyFilter = "C0 = " + cmd.ToRequest().Split('|')[1];
          Hashtable expectedCustomRoomProperties = new ExitGames.Client.Photon.Hashtable {
            { "cacheIndex", 2 },
          };
          // Random matching also requires cacheIndex 2 and a maximum of 4 players.
          PhotonNetwork.JoinRandomRoom(expectedCustomRoomProperties, 4, MatchmakingMode.RandomMatching, PhotonNetwork.lobby, sqlLobbyFilter);
          break;
        case "connect_room":
          // Joins by the name carried after the first pipe.
          PhotonNetwork.JoinRoom(cmd.ToRequest().Split('|')[1]);
          break;
        case "player_ready":
          Debug.Log("player_ready");
          // Marks the local player ready; the room_full handler only queues its response while
          // this value is still null.
          Hashtable customProperties = new Hashtable();
          customProperties.Add("ready", true);
          PhotonNetwork.SetPlayerCustomProperties(customProperties);
          break;
        case "sync":
          RaiseEventOptions eventOptions = new RaiseEventOptions();
          // TargetActors is a one-element array holding 0, so event 12 is addressed to actor 0
          // only.
          eventOptions.TargetActors = new int[1];
          PhotonNetwork.RaiseEvent(12, null, true, eventOptions);
          break;
        case "leave_room":
          Debug.Log("PhotonNetwork.inRoom = " + PhotonNetwork.inRoom);
          // LeaveRoom is called only when inside a room, but the ready property is cleared either
          // way.
          if (PhotonNetwork.inRoom)
            PhotonNetwork.LeaveRoom();
          customProperties = new Hashtable();
          customProperties.Add("ready", null);
          PhotonNetwork.SetPlayerCustomProperties(customProperties);
          break;
        default:
          // Any other name is treated as a game command and sent by DoRaiseEvent.
          this.DoRaiseEvent(cmd);
          break;
      }
    }
  }

  /// <summary>
  /// args[0] must itself be an object array whose first element is the MainGameController; the call
  /// also resets the ping state and sets a 2.5 s interval.
  /// </summary>
  public void Init(params object[] args)
  {
    args = (object[])args[0];
    this.mgc = (MainGameController)args[0];
    this.pongCtr = 0;
    this.pingTimeout = 0.0f;
    this.pingInterval = 2.5f;
  }

  void OnApplicationQuit()
  {
  }

  void OnDestroy()
  {
    // Removes the static PhotonNetwork subscription; the PunClient subscriptions from Start stay
    // attached.
    PhotonNetwork.OnEventCall -= this.OnEventCallHandler;
  }

  void OnApplicationPause(bool pauseStatus)
  {
  }

  /// <summary>
  /// Splits a pipe-separated reply, uses the first field as the action, and reports results through
  /// OnResult or photonResponseQueue. Each action expects its own field count, and any parse or
  /// index error is caught and logged rather than thrown.
  /// </summary>
  public void ServerResponse(string response)
  {
    try
    {
      if (response == null)
      {
        Debug.LogError("WTF SHIT");
      }
      string[] rows = response.Split('|');
      string action = rows[0];
      string content = string.Empty;
      if (rows.Length > 1)
      {
        content = rows[1];
      }
      switch (action)
      {
        case "join_lobby":
          // Only "1" counts as success; any other value raises nothing.
          if (rows[1] == "1")
          {
            OnResult(this, new LogicEventArgs("end_joined_lobby", new object[] { true }));
          }
          break;
        case "join_room":
          if (rows[1] == "1")
          {
            OnResult(this, new LogicEventArgs("end_joined_room", new object[] { true }));
          }
          else
          {
            OnResult(this, new LogicEventArgs("end_joined_room", new object[] { false }));
          }
          break;
        case "player_connected":
          // Needs at least six fields: rows[1] is parsed as the seat, and rows[2] to rows[5] are
          // forwarded with status ready_off. The _extra variant below differs only in sending
          // status active.
          OnResult(this, new LogicEventArgs("on_refresh_player_panel", new object[] { int.Parse(rows[1]), rows[2], "ready_off", rows[3], rows[4], rows[5]}));
          break;
        case "player_connected_extra":
          OnResult(this, new LogicEventArgs("on_refresh_player_panel", new object[] { int.Parse(rows[1]), rows[2], "active", rows[3], rows[4], rows[5]}));
          break;
        case "player_ready":
          OnResult(this, new LogicEventArgs("on_refresh_player_panel", new object[] { int.Parse(rows[1]), string.Empty, "ready_on" }));
          break;
        case "player_inactive":
          // Marks the seat as inactive and shows the localized disconnect text.
          OnResult(this, new LogicEventArgs("on_refresh_player_panel", new object[] { int.Parse(rows[1]), TextManager.GetString("DISCONNECT..."), "inactive" }));
          break;
        case "player_balance":
          OnResult(this, new LogicEventArgs("on_refresh_player_balance", new object[] { int.Parse(rows[1]), rows[2] }));
          break;
        case "player_disconnected":
          // Once a game has started, a departed seat becomes a computer player labelled with seat
          // plus one, so seat 2 shows COMPUTER 3; before the start, the seat shows WAITING.
          if (mgc.game != null && mgc.game.isStarted)
          {
            OnResult(this, new LogicEventArgs("on_refresh_player_panel", new object[] { int.Parse(rows[1]), TextManager.GetString("COMPUTER") + " " + (int.Parse(rows[1]) + 1), "ai" }));
          }
          else
          {
            OnResult(this, new LogicEventArgs("on_refresh_player_panel", new object[] { int.Parse(rows[1]), TextManager.GetString("WAITING..."), "waiting" }));
          }
          // The gift marker for that seat is hidden in both cases.
          OnResult(this, new LogicEventArgs("on_hide_gift", new object[] { int.Parse(rows[1]) }));
          break;
        case "room_full":
          if (rows[1] == "1")
          {
            Debug.Log("ID = " + PhotonNetwork.player.ID + " ready = " + PhotonNetwork.player.allProperties["ready"]);
            // With a full room, room_full true is queued only when the local player's entry in
            // playerList still has a null ready property.
            for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
            {
              if (PhotonNetwork.playerList[i].ID == PhotonNetwork.player.ID && PhotonNetwork.playerList[i].allProperties["ready"] == null)
              {
                this.mgc.photonResponseQueue.Enqueue(new PhotonResponse()
                {
                  nameEvent = "room_full",
                  content = new object[] { true }
                });
              }
            }
          }
          else
          {
            // Any value other than "1" queues room_full false without checking readiness.
            this.mgc.photonResponseQueue.Enqueue(new PhotonResponse()
            {
              nameEvent = "room_full",
              content = new object[] { false }
            });
          }
          break;
        case "error_response":
          // Codes 5002 and 5006 roll back requestCmdCollection through SetLastId(lastCmdId - 1)
          // followed by Remove(lastCmdId), instead of reporting an error; all other codes become
          // photon_error_response.
          if (rows[1] == "5002" || rows[1] == "5006")
          {
            this.mgc.requestCmdCollection.SetLastId(this.mgc.requestCmdCollection.lastCmdId - 1);
            this.mgc.requestCmdCollection.Remove(this.mgc.requestCmdCollection.lastCmdId);
          }
          else
          {
            OnResult(this, new LogicEventArgs("photon_error_response", new object[] { rows[1] }));
          }
          break;
        case "photon_player_connected":
          OnResult(this, new LogicEventArgs("end_photon_player_connected"));
          break;
      }
    }
    catch (System.NullReferenceException nre)
    {
      Debug.LogException(nre);
    }
    catch (System.Exception e)
    {
      Debug.LogException(e);
    }
  }

  /// <summary>
  /// Decodes events raised in the room. content must be a Photon Hashtable holding an int at key
  /// 205, which is stored in MainSettings.cacheSliceIndex before the switch, so an event without it
  /// throws before it is dispatched.
  /// </summary>
  private void OnEventCallHandler(byte eventCode, object content, int senderId)
  {

    Debug.Log(string.Format("Network OnEvent - code: {0}, content_type: {1}, senderId: {2}.", eventCode, (content != null ? content.GetType().ToString() : "null"), senderId));

    ExitGames.Client.Photon.Hashtable eventData = (ExitGames.Client.Photon.Hashtable)content;
        foreach (System.Collections.DictionaryEntry e in eventData)
    {
      Debug.Log(string.Format("Key: {0}, Value: {1}", e.Key, e.Value));
    }

    Debug.Log("SLICE INDEX = " + eventData[(byte)205]);
    MainSettings.cacheSliceIndex = (int)eventData[(byte)205];
    switch (eventCode)
    {
      case 12:
        OnResult(this, new LogicEventArgs("photon_sync_response", new object[]{ eventData }));
        break;
      case 30:
        for (int i = 0; i < ((string[])eventData[0]).Length; i++)
        {
          Debug.Log(((string[])eventData[0])[i]);
        }

        // Builds four 13-card hands by repeatedly taking the first 13 cards of a fresh online deck
        // and removing them. Hands 1 to 3 keep the deck order, and only hand 4 is overwritten from
        // the event.
        List<string> otherCards = DeckFactory.CreateOnlineStringDeck();
        Dictionary<int, List<string>> deckResult = new Dictionary<int, List<string>>();
        for (var i = 1; i <= 4; i++)
        {
          deckResult[i] = otherCards.Take(13).ToList();
          foreach (string card in deckResult[i])
          {
            otherCards.Remove(card);
          }
        }
        // eventData[0] must hold at least as many cards as hand 4 received from the deck.
        for (int i = 0; i < deckResult[4].Count; i++)
        {
          deckResult[4][i] = ((string[])eventData[0])[i];
        }
        // Setting isStarted here is what makes later departures show as computer players instead
        // of waiting seats.
        this.mgc.game.leader = MainSettings.IndexTranslator((int)eventData[1], PhotonNetwork.player.ID);
        this.mgc.game.isStarted = true;
        Debug.LogError("30 command");
        // The deal is queued before the started_game notice.
        this.mgc.drawResponseQueue.Enqueue(
          new DrawResponse()
          {
            deck = deckResult
          }
        );

        this.mgc.photonResponseQueue.Enqueue(
          new PhotonResponse()
          {
            nameEvent = "started_game",
            content = new object[] { true },
          }
        );
        break;
      case 10:
        // Key 0 selects the command, as in the event 10 that DoRaiseEvent builds for 9, 12 and 13,
        // and key 1 holds that command's table.
        switch ((int)eventData[(byte)0])
        {
          case 12:
            ExitGames.Client.Photon.Hashtable content0 = (ExitGames.Client.Photon.Hashtable)eventData[(byte)1];
            // When the sender maps to seat 4, the command counter is reset and advanced past the
            // received ID; ID 7 gives IncLastId(8).
            if (MainSettings.IndexTranslator(senderId, PhotonNetwork.player.ID) == 4)
            {
              mgc.requestCmdCollection.lastCmdId = 0;
              mgc.requestCmdCollection.IncLastId((int)eventData[(byte)2] + 1);
            }

            // The bid is key 0 of the inner table, and the player is the sender mapped to a local
            // seat.
            this.mgc.dealResponseQueue.Enqueue(new DealResponse()
            {
              playerId = MainSettings.IndexTranslator(senderId, PhotonNetwork.player.ID),
              bid = (int)content0[(byte)0]
            });
            break;
          case 13:
            content0 = (ExitGames.Client.Photon.Hashtable)eventData[(byte)1];
            if (MainSettings.IndexTranslator(senderId, PhotonNetwork.player.ID) == 4)
            {
              mgc.requestCmdCollection.lastCmdId = 0;
              mgc.requestCmdCollection.IncLastId((int)eventData[(byte)2] + 1);
            }
            this.mgc.playResponseQueue.Enqueue(new PlayResponse()
            {
              playerId = MainSettings.IndexTranslator(senderId, PhotonNetwork.player.ID),
              card = (string)content0[(byte)0]
            });
            break;
          case 14:
            content0 = (ExitGames.Client.Photon.Hashtable)eventData[(byte)1];
            this.mgc.scoreBookResponseQueue.Enqueue(
              new ScoreBookResponse()
              {
                winnerId = MainSettings.IndexTranslator((int) content0[(byte)0], PhotonNetwork.player.ID),
              }
            );
            break;
          case 15:
            content0 = (ExitGames.Client.Photon.Hashtable)eventData[(byte)1];
            // Actors 2 and 4 take each team pair in the order sent, while actors 1 and 3 read each
            // pair swapped, so team1_score comes from key 1. The bonuses keep keys 8 to 11 in both
            // branches, and any other actor ID queues nothing.
            if (PhotonNetwork.player.ID == 2 || PhotonNetwork.player.ID == 4)
            {
              this.mgc.scoreRoundResponseQueue.Enqueue(new ScoreRoundResponse()
              {
                team1_score = (int)content0[(byte)0],
                team2_score = (int)content0[(byte)1],
                team1_bags = (int)content0[(byte)2],
                team2_bags = (int)content0[(byte)3],
                team1_10bag_penalty = (int)content0[(byte)4],
                team2_10bag_penalty = (int)content0[(byte)5],
                team1_round_points = (int)content0[(byte)6],
                team2_round_points = (int)content0[(byte)7],
                  player1_bonus = (int)content0[(byte)8],
                  player2_bonus = (int)content0[(byte)9],
                  player3_bonus = (int)content0[(byte)10],
                  player4_bonus = (int)content0[(byte)11]
              });
            }
            else if (PhotonNetwork.player.ID == 1 || PhotonNetwork.player.ID == 3)
            {
              this.mgc.scoreRoundResponseQueue.Enqueue(new ScoreRoundResponse()
              {
                team1_score = (int)content0[(byte)1],
                team2_score = (int)content0[(byte)0],
                team1_bags = (int)content0[(byte)3],
                team2_bags = (int)content0[(byte)2],
                team1_10bag_penalty = (int)content0[(byte)5],
                team2_10bag_penalty = (int)content0[(byte)4],
                team1_round_points = (int)content0[(byte)7],
                team2_round_points = (int)content0[(byte)6],
                  player1_bonus = (int)content0[(byte)8],
                  player2_bonus = (int)content0[(byte)9],
                  player3_bonus = (int)content0[(byte)10],
                  player4_bonus = (int)content0[(byte)11]
              });
            }
            break;
        }
        break;
      case 50:
        foreach (System.Collections.DictionaryEntry e in eventData)
        {
          Debug.Log(string.Format("Key: {0}, Value: {1}", e.Key, e.Value));
        }
        Debug.Log("this.mgc.achievements.Count = " + this.mgc.achievements.Count);

        // Achievements are queued in a fixed order: level, optional wins, optional reward,
        // optional xp, rating, optional ring and optional collection; photon_game_over is raised
        // with key 0 afterwards.
        this.mgc.achievements.Enqueue(new LevelAchievementItem("level",
          (int)eventData[(byte)10],
          (int)eventData[(byte)5]
        ));

        // A win count at key 9 above CurrentVictories is shown as progress toward
        // RequiredVictories; otherwise a true key 7 shows the goal as fully reached.
        if ((int)eventData[(byte)9] > mgc.tables.currentGame.CurrentVictories)
        {
          this.mgc.achievements.Enqueue(new CurrentWinAchievementItem("wins",
          (int)eventData[(byte)9],
          mgc.tables.currentGame.RequiredVictories
          ));
        }
        else if ((bool)eventData[(byte)7])
        {
          this.mgc.achievements.Enqueue(new CurrentWinAchievementItem("wins",
          mgc.tables.currentGame.RequiredVictories,
          mgc.tables.currentGame.RequiredVictories
          ));
        }
        if ((int)eventData[(byte)3] > 0)
        {
          this.mgc.achievements.Enqueue(new RewardAchievementItem("reward", (int)eventData[(byte)3]));
        }
        if ((int)eventData[(byte)6] > 0)
        {
          this.mgc.achievements.Enqueue(new XpAchievementItem("xp", (int)eventData[(byte)6]));
        }
        this.mgc.achievements.Enqueue(new RatingAchievementItem("rating", (int)eventData[(byte)4]));
        if ((bool)eventData[(byte)7])
        {
          // The ring is named after the current game, so Id 3 gives "ring_3".
          this.mgc.achievements.Enqueue(new RingAchievementItem("ring", "ring_" + mgc.tables.currentGame.Id));
        }
        if (((string[])eventData[(byte)8]).Length > 0)
        {
          this.mgc.achievements.Enqueue(new CollectionAchievementItem("collection", ((string[])eventData[(byte)8])));
        }

        Debug.Log("this.mgc.achievements.Count = " + this.mgc.achievements.Count);
        OnResult(this, new LogicEventArgs("photon_game_over", new object[] { (string)eventData[(byte)0] }));
        break;
      case 70:
        // A sender of 0 is treated as the local player before mapping, and a target of 0 stays 0
        // rather than being mapped.
        if (senderId == 0) senderId = PhotonNetwork.player.ID;
        senderId = MainSettings.IndexTranslator(senderId, PhotonNetwork.player.ID);
        int targetId = (int)eventData[(byte)0] == 0 ? 0 : MainSettings.IndexTranslator((int)eventData[(byte)0], PhotonNetwork.player.ID);
        OnResult(this, new LogicEventArgs("on_send_gift", new object[]{ senderId, targetId, (string)eventData[(byte)1] }));
        break;
      case 72:
        this.mgc.photonResponseQueue.Enqueue(
          new PhotonResponse()
          {
            nameEvent = "buy_round",
            content = new object[] {(string)eventData[(byte)0]}
          }
        );
        break;
      case 121:
        // Key 2 is incremented before mapping; a result of 4 takes its name from players[0], and
        // other results index players directly.
        int resId = MainSettings.IndexTranslator((int)eventData[(byte)2] + 1, PhotonNetwork.player.ID);
        string playerName = (resId == 4) ? this.mgc.players[0].Name : this.mgc.players[resId].Name;
        OnResult(this, new LogicEventArgs("on_message_received", new object[] { resId, playerName, (string)eventData[(byte)3] }));
        break;
      case 180:
        OnResult(this, new LogicEventArgs("on_ingame_time_bonus_start", new object[] { (int)eventData[(byte)0], (int)eventData[(byte)1], (int)eventData[(byte)2] }));
        break;
      case 181:
        // Raises the same event as 180, but takes its values from keys 1, 3 and 2 instead of 0, 1
        // and 2.
        OnResult(this, new LogicEventArgs("on_ingame_time_bonus_start", new object[] { (int)eventData[(byte)1], (int)eventData[(byte)3], (int)eventData[(byte)2] }));
        break;
      case 190:
        // Event 190 is reported as an error carrying the code "190".
        OnResult(this, new LogicEventArgs("photon_error_response", new object[] { "190" }));
        break;
    }
  }

  /// <summary>
  /// Sends game commands by name. Names 9, 12 and 13 are wrapped in event 10, with the parsed name
  /// at key 0 and the command's table at key 1; gift, message and time-bonus commands use their own
  /// event codes. Every case casts the request to a concrete class, so a name paired with another
  /// type throws InvalidCastException.
  /// </summary>
  private void DoRaiseEvent(IRequestCmd request)
  {
    Hashtable result = null;
    Dictionary<byte, object> values = null;
    switch (request.Cmd)
    {
      case "9":
        result = new Hashtable { { (byte)0, int.Parse(((PlayerContinueRequestCmd)request).Cmd) }, { (byte)1, ((PlayerContinueRequestCmd)request).ToHashtable() } };
        PhotonNetwork.RaiseEvent(10, result, true, null);
        break;
      case "12":
        result = new Hashtable { { (byte)0, int.Parse(((PlayerBidRequestCmd)request).Cmd) }, { (byte)1, ((PlayerBidRequestCmd)request).ToHashtable() } };
        PhotonNetwork.RaiseEvent(10, result, true, null);
        break;
      case "13":
        result = new Hashtable { { (byte)0, int.Parse(((PlayerCardRequestCmd)request).Cmd) }, { (byte)1, ((PlayerCardRequestCmd)request).ToHashtable() } };
        PhotonNetwork.RaiseEvent(10, result, true, null);
        break;
      case "70":
        PhotonNetwork.RaiseEvent(70, ((SendGiftRequestCmd)request).ToHashtable(), true, null);
        break;
      case "71":
        PhotonNetwork.RaiseEvent(71, ((DeleteGiftRequestCmd)request).ToHashtable(), true, null);
        break;
      case "111":
        PhotonNetwork.RaiseEvent(111, ((SendMessageRequestCmd)request).ToHashtable(), true, null);
        break;
      case "181":
        var eventOptions = new RaiseEventOptions();
        // Like sync, event 181 is addressed to actor 0 only.
        eventOptions.TargetActors = new int[1];
        PhotonNetwork.RaiseEvent(181, ((CollectTimeBonus)request).ToHashtable(), true, eventOptions);
        break;
      default:
        // The name must parse as a short, and the request must be an AdvancedRequestCmd; name
        // "200" sends parameter 244 = 200 with the table at 245.
        values = new Dictionary<byte, object> { { 244, short.Parse(request.Cmd) }, { 245, ((AdvancedRequestCmd)request).ToHashtable() } };
        PhotonNetwork.OpCustomCommand(values);
        break;
    }
  }

  /// <summary>
  /// Waits two seconds and acts only if still disconnected, copying ServerAddress into
  /// GameServerAddress before calling ReconnectAndRejoin.
  /// </summary>
  IEnumerator TryReconnectAndRejoin()
  {
    yield return new WaitForSeconds(2.0f);
    if (PhotonNetwork.connectionState != ConnectionState.Connected)
    {
      PhotonNetwork.networkingPeer.GameServerAddress = PhotonNetwork.networkingPeer.ServerAddress;
      Debug.Log("ReconnectAndRejoin " + PhotonNetwork.networkingPeer.GameServerAddress + " " + PhotonNetwork.player.ID);
      PhotonNetwork.ReconnectAndRejoin();
    }
  }

  /// <summary>
  /// Same two-second wait and connection check, then a plain Reconnect with no address change.
  /// </summary>
  IEnumerator TryReconnect()
  {
    yield return new WaitForSeconds(2.0f);
    if (PhotonNetwork.connectionState != ConnectionState.Connected)
    {
      Debug.Log("Reconnect " + PhotonNetwork.networkingPeer.ServerAddress + " " + PhotonNetwork.player.ID);
      PhotonNetwork.Reconnect();
    }
  }
}
