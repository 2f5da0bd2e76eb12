// Stand-in for the game's Photon server: a plain in-process server with its own state (rooms, players, lobby tables, mail, friends) that answers the client calls of the PhotonNetwork stand-in. The client's profile is the game's HTTP server's record of its uid, as the real servers share one account store. It does not rebuild the real server; tests fill its state and push what the real server would send.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// The server side. Client requests are handled one frame after the call (PhotonNetwork posts them
/// with Engine.Post); the calls a test makes here (AddRemotePlayer, PushEvent, DropConnection, ...)
/// change the server at once and reach the client on the next frame.
///
/// Events the game's PhotonMultiplayerController.OnEventCallHandler handles (push them with
/// PushEvent; every content is a Hashtable with an int slice index at key (byte)205):
///   30  deal: int (not byte) key 0 string[] own 13 cards, int key 1 int leader actor
///   10  game step: key (byte)0 int sub-code, key (byte)1 Hashtable payload, key (byte)2 int last command id
///       12 bid (payload key 0 int bid), 13 card (payload key 0 string card),
///       14 book won (payload key 0 int winner actor), 15 round score (payload keys 0..11 ints)
///   12  sync snapshot after a rejoin (keys 0..15, see SyncMultiplayer)
///   50  game over (keys 0 string, 3..6 int, 7 bool, 8 string[], 9, 10 int)
///   70  gift sent (key 0 int target actor or 0, key 1 string gift id); 72 round bought (key 0 string)
///   121 chat (key 2 int zero-based seat, key 3 string text)
///   180, 181 time bonus (ints at keys 0,1,2 / 1,2,3)
///   190 error that makes the game leave the room
/// </summary>
public static class PhotonServerStandIn
{
    // Error codes PunClient.OnPhotonJoinRoomFailed reads (object[] { (short)code, message }).
    public const short ErrorGameFull = 32765;
    public const short ErrorGameClosed = 32764;
    public const short ErrorGameDoesNotExist = 32758;
    public const short ErrorRejoinActorNotFound = 32748;
    /// <summary>Code of OnPhotonRandomJoinFailed when no room fits.</summary>
    public const short ErrorNoMatchFound = 32760;

    public const byte PingOperationCode = 249;

    public class ServerActor
    {
        public int ActorNumber;
        public string Name;
        public Hashtable Properties = new Hashtable();
        public bool IsInactive;
        /// <summary>True for the actor of the PhotonNetwork client; false for players a test added.</summary>
        public bool IsClient;
    }

    public class ServerRoom
    {
        public string Name;
        public Hashtable Properties = new Hashtable();
        public byte MaxPlayers = 4;
        public bool IsOpen = true;
        public readonly List<ServerActor> Actors = new List<ServerActor>();
    }

    /// <summary>One table of the online lobby, sent by command 130 as "Id:Amount:Players:CurrentVictories:RequiredVictories".</summary>
    public class LobbyTable
    {
        public string Id;
        public int Amount;
        public int Players;
        public int CurrentVictories;
        public int RequiredVictories;
    }

    /// <summary>A mail item: the JSON object the game reads (with an int "id") and the mail type (1 inbox, 2 collections).</summary>
    public class MailItem
    {
        public int Type;
        public string Json;
    }

    public class SentEvent
    {
        public byte Code;
        public object Content;
        public RaiseEventOptions Options;
        public int SenderId;
    }

    public class SentOperation
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters;
        /// <summary>Parameter 244 of a game command, or -1.</summary>
        public short Command;
    }

    // ---- State a test (or seed.json) fills ----

    /// <summary>
    /// The game's HTTP server (SPADES_API_URL, as the client reads it), whose record of the client's uid is the client's profile:
    /// set on the client's actor when it enters a room (with "state" = "join" or "rejoin"); balance1, balance2 and exp answer command 130.
    /// </summary>
    public static string AccountServer;
    /// <summary>The client's profile when no AccountServer answers.</summary>
    public static Hashtable PlayerProfile;
    public static List<LobbyTable> Tables;
    public static List<MailItem> Mails;
    /// <summary>Friend JSON objects for command 141 (the game reads id, username, avatar, status, acc, bonus, new, balance1).</summary>
    public static List<string> FriendsOnline;
    public static List<string> FriendsOffline;
    public static List<string> FriendsIgnored;
    /// <summary>Int arrays answered at keys 2 and 3 when the mail with that id is claimed (command 150); empty arrays when not set.</summary>
    public static Dictionary<int, (int[] Key2, int[] Key3)> ClaimRewards;
    /// <summary>Written as "cacheIndex" into rooms that do not set it.</summary>
    public static int CacheIndex;
    /// <summary>When true, connecting fails (OnFailedToConnectToPhoton, then OnDisconnectedFromPhoton).</summary>
    public static bool RefuseConnections;

    // ---- What the server saw ----

    public static List<ServerRoom> Rooms { get; private set; }
    public static List<SentEvent> SentEvents { get; private set; }
    /// <summary>Every operation the client sent except the pings.</summary>
    public static List<SentOperation> SentOperations { get; private set; }
    public static bool ClientConnected { get; private set; }
    public static string ClientUserId { get; private set; }
    public static ServerRoom ClientRoom { get; private set; }
    public static ServerActor ClientActor { get; private set; }

    private static int roomCounter;
    private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };

    static PhotonServerStandIn()
    {
        ResetServer();
    }

    /// <summary>Fresh server state (seed.json loaded again if present) and a fresh disconnected client.</summary>
    public static void Reset()
    {
        PhotonNetwork.ResetClient();
        ResetServer();
    }

    private static void ResetServer()
    {
        AccountServer = Environment.GetEnvironmentVariable("SPADES_API_URL") ?? "http://127.0.0.1:8787/";
        PlayerProfile = new Hashtable { { "username", "Player" }, { "exp", 0 }, { "avatar", string.Empty }, { "balance1", 1000 } };
        Tables = new List<LobbyTable>();
        Mails = new List<MailItem>();
        FriendsOnline = new List<string>();
        FriendsOffline = new List<string>();
        FriendsIgnored = new List<string>();
        ClaimRewards = new Dictionary<int, (int[], int[])>();
        CacheIndex = 2;
        RefuseConnections = false;
        Rooms = new List<ServerRoom>();
        SentEvents = new List<SentEvent>();
        SentOperations = new List<SentOperation>();
        ClientConnected = false;
        ClientUserId = null;
        ClientRoom = null;
        ClientActor = null;
        roomCounter = 0;
        LoadSeed(Path.Combine(AppContext.BaseDirectory, "seed.json"));
    }

    // ---- Test calls ----

    public static void AddMail(int type, string json) => Mails.Add(new MailItem { Type = type, Json = json });

    /// <summary>Adds a room (for JoinRandomRoom / JoinRoom to find); its properties are copied.</summary>
    public static ServerRoom AddRoom(string name, Hashtable properties, byte maxPlayers = 4)
    {
        var room = new ServerRoom { Name = name, Properties = properties?.Copy() ?? new Hashtable(), MaxPlayers = maxPlayers };
        if (!room.Properties.ContainsKey("cacheIndex")) room.Properties["cacheIndex"] = CacheIndex;
        Rooms.Add(room);
        return room;
    }

    /// <summary>
    /// Adds another player to the client's room (or to the named room) and returns its actor number.
    /// Its properties are "state" = "join", "username" = name, then the given ones. In the client's
    /// room the client gets OnPhotonPlayerConnected and OnPhotonPlayerPropertiesChanged.
    /// </summary>
    public static int AddRemotePlayer(string name, Hashtable properties = null, string roomName = null)
    {
        var room = roomName == null ? ClientRoom : Rooms.FirstOrDefault(r => r.Name == roomName);
        if (room == null) throw new InvalidOperationException(roomName == null ? "The client is not in a room." : "No room named " + roomName);
        if (room.Actors.Count >= room.MaxPlayers) throw new InvalidOperationException("Room " + room.Name + " is full.");
        var actor = new ServerActor { ActorNumber = FreeActorNumber(room), Name = name ?? string.Empty };
        actor.Properties["state"] = "join";
        actor.Properties["username"] = actor.Name;
        if (properties != null) Merge(actor.Properties, properties);
        room.Actors.Add(actor);
        var props = actor.Properties.Copy();
        ToClientInRoom(room, () =>
        {
            var p = new PhotonPlayer(false, actor.ActorNumber, actor.Name) { customProperties = props.Copy() };
            PhotonNetwork.room.players.Add(p);
            PunBehaviour_Deliver(b => b.OnPhotonPlayerConnected(p));
            PunBehaviour_Deliver(b => b.OnPhotonPlayerPropertiesChanged(new object[] { p, props }));
        });
        return actor.ActorNumber;
    }

    /// <summary>Another player leaves the client's room: OnPhotonPlayerDisconnected.</summary>
    public static void RemoveRemotePlayer(int actorNumber)
    {
        var room = ClientRoom;
        var actor = RemoteActor(actorNumber);
        room.Actors.Remove(actor);
        ToClientInRoom(room, () =>
        {
            var p = PhotonNetwork.room.players.FirstOrDefault(x => x.ID == actorNumber);
            if (p == null) return;
            PhotonNetwork.room.players.Remove(p);
            PunBehaviour_Deliver(b => b.OnPhotonPlayerDisconnected(p));
        });
    }

    /// <summary>Sends an event to the client in its room; it arrives through PhotonNetwork.OnEventCall.</summary>
    public static void PushEvent(byte code, object content, int senderId = 0)
    {
        var room = ClientRoom;
        if (room == null)
        {
            Debug.LogWarning("PhotonServerStandIn.PushEvent(" + code + "): the client is not in a room; dropped.");
            return;
        }
        ToClientInRoom(room, () => PhotonNetwork.DeliverEvent(code, content, senderId));
    }

    /// <summary>The connection is lost: the client's actor stays in its room as inactive (for ReconnectAndRejoin); OnConnectionFail, then OnDisconnectedFromPhoton.</summary>
    public static void DropConnection()
    {
        Engine.Post(() =>
        {
            if (!ClientConnected) return;
            DropClient();
            PunBehaviour_Deliver(b => b.OnConnectionFail(DisconnectCause.DisconnectByServerTimeout));
            PunBehaviour_Deliver(b => b.OnDisconnectedFromPhoton());
        });
    }

    // ---- Requests from the client (run one frame after the PhotonNetwork call) ----

    internal static void Connect(string userId, string gameVersion)
    {
        if (RefuseConnections)
        {
            Peer.State = ClientState.Disconnected;
            PunBehaviour_Deliver(b => b.OnFailedToConnectToPhoton(DisconnectCause.ExceptionOnConnect));
            PunBehaviour_Deliver(b => b.OnDisconnectedFromPhoton());
            return;
        }
        ClientConnected = true;
        ClientUserId = userId;
        Peer.State = ClientState.ConnectedToMaster;
        PunBehaviour_Deliver(b => b.OnConnectedToPhoton());
        PunBehaviour_Deliver(b => b.OnConnectedToMaster());
    }

    internal static void Disconnect()
    {
        if (!ClientConnected)
        {
            Peer.State = ClientState.Disconnected;
            return;
        }
        DropClient();
        PunBehaviour_Deliver(b => b.OnDisconnectedFromPhoton());
    }

    internal static void JoinLobby(TypedLobby lobby)
    {
        if (!ClientConnected) return;
        Peer.State = ClientState.JoinedLobby;
        PunBehaviour_Deliver(b => b.OnJoinedLobby());
    }

    internal static void CreateRoom(string name, RoomOptions options, TypedLobby lobby, Hashtable playerProperties, ClientState before)
    {
        if (!ClientConnected) return;
        if (string.IsNullOrEmpty(name)) name = "room-" + (++roomCounter);
        if (Rooms.Any(r => r.Name == name))
        {
            Debug.LogWarning("PhotonServerStandIn: a room named " + name + " exists already; CreateRoom ignored.");
            Peer.State = before;
            return;
        }
        var room = AddRoom(name, options.customRoomProperties, options.MaxPlayers == 0 ? (byte)4 : options.MaxPlayers);
        EnterRoom(room, NewClientActor(room, playerProperties), "join");
    }

    internal static void JoinRoom(string name, Hashtable playerProperties, ClientState before)
    {
        if (!ClientConnected) return;
        var room = Rooms.FirstOrDefault(r => r.Name == name);
        if (room == null) { JoinFailed(before, ErrorGameDoesNotExist, "Game does not exist"); return; }
        if (!room.IsOpen) { JoinFailed(before, ErrorGameClosed, "Game closed"); return; }
        if (room.Actors.Count >= room.MaxPlayers) { JoinFailed(before, ErrorGameFull, "Game full"); return; }
        EnterRoom(room, NewClientActor(room, playerProperties), "join");
    }

    internal static void JoinRandomRoom(Hashtable expected, byte maxPlayers, string sqlFilter, Hashtable playerProperties, ClientState before)
    {
        if (!ClientConnected) return;
        var room = Rooms.FirstOrDefault(r => r.IsOpen && r.Actors.Count < r.MaxPlayers
            && (maxPlayers == 0 || r.MaxPlayers == maxPlayers)
            && MatchesExpected(r, expected) && MatchesSql(r, sqlFilter));
        if (room == null)
        {
            Peer.State = before;
            PunBehaviour_Deliver(b => b.OnPhotonRandomJoinFailed(new object[] { ErrorNoMatchFound, "No match found" }));
            return;
        }
        EnterRoom(room, NewClientActor(room, playerProperties), "join");
    }

    internal static void RejoinAfterReconnect(string userId, string roomName, int actorNumber)
    {
        if (RefuseConnections)
        {
            Connect(userId, null);
            return;
        }
        ClientConnected = true;
        ClientUserId = userId;
        PunBehaviour_Deliver(b => b.OnConnectedToPhoton());
        var room = Rooms.FirstOrDefault(r => r.Name == roomName);
        if (room == null) { JoinFailed(ClientState.ConnectedToMaster, ErrorGameDoesNotExist, "Game does not exist"); return; }
        var actor = room.Actors.FirstOrDefault(a => a.IsClient && a.IsInactive && a.ActorNumber == actorNumber);
        if (actor == null) { JoinFailed(ClientState.ConnectedToMaster, ErrorRejoinActorNotFound, "Rejoin failed: actor not found"); return; }
        actor.IsInactive = false;
        EnterRoom(room, actor, "rejoin");
    }

    internal static void LeaveRoom()
    {
        if (!ClientConnected) return;
        if (ClientRoom != null)
        {
            ClientRoom.Actors.Remove(ClientActor);
            if (ClientRoom.Actors.Count == 0) Rooms.Remove(ClientRoom);
        }
        ClientRoom = null;
        ClientActor = null;
        PhotonNetwork.room = null;
        PhotonNetwork.player.ID = -1;
        Peer.GameServerAddress = null;
        Peer.State = ClientState.ConnectedToMaster;
        PunBehaviour_Deliver(b => b.OnLeftRoom());
        PunBehaviour_Deliver(b => b.OnConnectedToMaster());
    }

    internal static void ReceiveEvent(byte code, object content, RaiseEventOptions options, int senderId)
    {
        if (!ClientConnected || ClientRoom == null) return;
        SentEvents.Add(new SentEvent { Code = code, Content = content, Options = options, SenderId = senderId });
    }

    internal static void ReceivePlayerProperties(Hashtable changes)
    {
        if (!ClientConnected || ClientActor == null) return;
        Merge(ClientActor.Properties, changes);
        var player = PhotonNetwork.player;
        PunBehaviour_Deliver(b => b.OnPhotonPlayerPropertiesChanged(new object[] { player, changes }));
    }

    internal static void ReceiveOperation(byte operationCode, Dictionary<byte, object> parameters)
    {
        if (!ClientConnected) return;
        if (operationCode == PingOperationCode)
        {
            Respond(new OperationResponse { OperationCode = PingOperationCode, ReturnCode = 0 });
            return;
        }
        SentOperations.Add(new SentOperation { OperationCode = operationCode, Parameters = parameters, Command = -1 });
        Respond(new OperationResponse { OperationCode = operationCode, ReturnCode = -2, DebugMessage = "Unknown operation " + operationCode });
    }

    /// <summary>A game command: parameter 244 (short) the command, 245 its Hashtable. Answered with 244 and a Hashtable at 245.</summary>
    internal static void ReceiveCustomCommand(Dictionary<byte, object> parameters)
    {
        if (!ClientConnected) return;
        short command = parameters != null && parameters.TryGetValue(244, out var c) && c is short s ? s : (short)-1;
        var data = parameters != null && parameters.TryGetValue(245, out var d) ? d as Hashtable : null;
        byte operationCode = command >= 0 && command <= 255 ? (byte)command : (byte)0;
        SentOperations.Add(new SentOperation { OperationCode = operationCode, Parameters = parameters, Command = command });

        var result = AnswerCommand(command, data ?? new Hashtable());
        var response = new OperationResponse { OperationCode = operationCode };
        response.Parameters[244] = command;
        if (result == null)
        {
            response.ReturnCode = -2;
            response.DebugMessage = "Unknown command " + command;
        }
        else
        {
            response.Parameters[245] = result;
        }
        Respond(response);
    }

    private static Hashtable AnswerCommand(short command, Hashtable data)
    {
        switch (command)
        {
            case 130: // online lobby info: ok, balance1, balance2, exp, tables
            {
                var profile = ClientProfile(false);
                return new Hashtable
                {
                    { (byte)0, true },
                    { (byte)1, ToInt(profile["balance1"]) },
                    { (byte)2, ToInt(profile["balance2"]) },
                    { (byte)3, ToInt(profile["exp"]) },
                    { (byte)4, string.Join(",", Tables.Select(t => t.Id + ":" + t.Amount + ":" + t.Players + ":" + t.CurrentVictories + ":" + t.RequiredVictories)) },
                };
            }
            case 132: // mail of one type: ok, {"mails":[...]}
            {
                int type = ToInt(data[(byte)1]);
                string json = "{\"mails\":[" + string.Join(",", Mails.Where(m => m.Type == type).Select(m => m.Json)) + "]}";
                return new Hashtable { { (byte)0, true }, { (byte)1, json } };
            }
            case 133: // acknowledge mail: the mails are removed
                if (data[(byte)0] is int[] ids) Mails.RemoveAll(m => ids.Contains(JsonId(m.Json)));
                return Ok();
            case 134: // friendship mail answer (key 0 the mail, key 1 0 accept, 1 block, 2 decline): the mail is removed, its sender becomes a friend or ignored
            {
                int id = ToInt(data[(byte)0]), action = ToInt(data[(byte)1]);
                var mail = Mails.FirstOrDefault(m => JsonId(m.Json) == id);
                if (Mails.Remove(mail) && action != 2) (action == 0 ? FriendsOffline : FriendsIgnored).Add(FriendOfMail(mail.Json));
                return Ok();
            }
            case 135: // friend request to a player in the room: ok, that actor number
                return new Hashtable { { (byte)0, true }, { (byte)1, ToInt(data[(byte)1]) } };
            case 136: // remove friend: key 0 its id, key 1 0 from the friends, 2 from the ignored
            {
                int id = ToInt(data[(byte)0]);
                foreach (var list in ToInt(data[(byte)1]) == 2 ? new[] { FriendsIgnored } : new[] { FriendsOnline, FriendsOffline })
                    list.RemoveAll(f => JsonId(f) == id);
                return Ok();
            }
            case 141: // import friends: ok, the friends JSON
            {
                string json = "{\"friends_online\":[" + string.Join(",", FriendsOnline) + "],\"friends_offline\":[" + string.Join(",", FriendsOffline)
                              + "],\"ignore\":[" + string.Join(",", FriendsIgnored) + "]}";
                return new Hashtable { { (byte)0, true }, { (byte)1, json } };
            }
            case 150: // claim the reward of a mail: ok when that mail exists (it is removed), id, two int arrays
            {
                int id = ToInt(data[(byte)0]);
                bool claimed = Mails.RemoveAll(m => JsonId(m.Json) == id) > 0;
                ClaimRewards.TryGetValue(id, out var reward);
                return new Hashtable { { (byte)0, claimed }, { (byte)1, id }, { (byte)2, reward.Key2 ?? new int[0] }, { (byte)3, reward.Key3 ?? new int[0] } };
            }
            case 137: // game invitation
            case 138: // reset new-friend marks
            case 140: // get friends (PunClient does not read the answer)
                return Ok();
            default:
                return null;
        }
    }

    private static Hashtable Ok() => new Hashtable { { (byte)0, true } };

    /// <summary>The friend entry of a friendship mail's sender: its "player_id", username and avatar, offline.</summary>
    private static string FriendOfMail(string mailJson)
    {
        var mail = JsonNode.Parse(mailJson);
        return new JsonObject
        {
            ["id"] = JsonId(mailJson, "player_id"), ["username"] = mail["username"]?.DeepClone(), ["avatar"] = mail["avatar"]?.DeepClone(),
            ["status"] = 0, ["balance1"] = 0, ["acc"] = "", ["bonus"] = false, ["new"] = true,
        }.ToJsonString();
    }

    /// <summary>
    /// The client's profile, in the shapes SelfPlayer.Refresh reads, from the game's HTTP server's record of the uid it
    /// connected with: "init" (which the client sends too) answers username, avatar, exp, the balances and the id; with
    /// the record, "player_info" of that id adds stats, rewards, gifts and collectionItems. PlayerProfile when no such
    /// server answers.
    /// </summary>
    private static Hashtable ClientProfile(bool withRecord)
    {
        try
        {
            var r = AccountCall("init", new JsonObject { ["uid"] = ClientUserId });
            if ((string)r?["status"] == "OK")
            {
                var profile = new Hashtable { { "username", (string)r["username"] }, { "avatar", (string)r["avatar"] }, { "exp", (int)r["exp"] }, { "balance1", (int)r["balance"] }, { "balance2", (int)r["balance2"] } };
                var p = withRecord ? AccountCall("player_info", new JsonObject { ["uid"] = ClientUserId, ["player_id"] = (int)r["id"] })?["player"]?.Deserialize<JsonElement>() : null;
                if (p is JsonElement record)
                {
                    var stats = Properties(record.GetProperty("stats"));
                    stats["last_games"] = record.GetProperty("stats").GetProperty("last_games").EnumerateArray().Select(b => b.GetBoolean()).ToArray();
                    profile["stats"] = stats;
                    var rewards = record.GetProperty("rewards");
                    profile["rewards"] = new Hashtable { { "rings", Properties(rewards.GetProperty("rings")) }, { "cups", Properties(rewards.GetProperty("cups")) } };
                    profile["gifts"] = record.GetProperty("gifts").EnumerateArray().Select(Properties).ToArray();
                    profile["collectionItems"] = record.GetProperty("collectionItems").EnumerateArray().Select(Properties).ToArray();
                }
                return profile;
            }
        }
        catch (Exception e)
        {
            Debug.Log("PhotonServerStandIn: no account at " + AccountServer + " (" + e.Message + "); the seed's profile is used.");
        }
        return PlayerProfile;
    }

    /// <summary>One JSON-RPC call to the game's HTTP server: its "result".</summary>
    private static JsonNode AccountCall(string cmd, JsonObject parameters)
    {
        parameters["cmd"] = cmd;
        string body = new JsonObject { ["jsonrpc"] = "2.0", ["method"] = cmd, ["params"] = parameters, ["id"] = 1 }.ToJsonString();
        using var answer = Http.PostAsync(AccountServer, new StringContent(body, System.Text.Encoding.UTF8, "application/json")).Result;
        return JsonNode.Parse(answer.Content.ReadAsStringAsync().Result)?["result"];
    }

    // ---- Helpers ----

    private static NetworkingPeer Peer => PhotonNetwork.networkingPeer;

    private static void PunBehaviour_Deliver(Action<Photon.PunBehaviour> callback) => Photon.PunBehaviour.Deliver(callback);

    private static void Respond(OperationResponse response) => PunBehaviour_Deliver(b => b.OnCustomOperationResponse(response));

    /// <summary>Runs the client side of a server change on the next frame, if the client is still in that room.</summary>
    private static void ToClientInRoom(ServerRoom room, Action apply)
    {
        Engine.Post(() =>
        {
            if (!ClientConnected || ClientRoom != room || PhotonNetwork.room == null) return;
            apply();
        });
    }

    private static ServerActor RemoteActor(int actorNumber)
    {
        var actor = ClientRoom?.Actors.FirstOrDefault(a => a.ActorNumber == actorNumber && !a.IsClient);
        if (actor == null) throw new InvalidOperationException("No other player #" + actorNumber + " in the client's room.");
        return actor;
    }

    private static int FreeActorNumber(ServerRoom room)
    {
        int n = 1;
        while (room.Actors.Any(a => a.ActorNumber == n)) n++;
        return n;
    }

    private static ServerActor NewClientActor(ServerRoom room, Hashtable playerProperties)
    {
        var actor = new ServerActor { ActorNumber = FreeActorNumber(room), Name = PhotonNetwork.player.name, IsClient = true };
        Merge(actor.Properties, playerProperties);
        room.Actors.Add(actor);
        return actor;
    }

    /// <summary>The client is in the room: OnJoinedRoom, the others' properties, then the server sets the player's profile and state.</summary>
    private static void EnterRoom(ServerRoom room, ServerActor actor, string state)
    {
        ClientRoom = room;
        ClientActor = actor;
        var local = PhotonNetwork.player;
        local.ID = actor.ActorNumber;
        local.isInactive = false;
        var view = new Room { name = room.Name, customProperties = room.Properties.Copy() };
        foreach (var a in room.Actors.OrderBy(a => a.ActorNumber))
        {
            if (a == actor) view.players.Add(local);
            else view.players.Add(new PhotonPlayer(false, a.ActorNumber, a.Name) { customProperties = a.Properties.Copy(), isInactive = a.IsInactive });
        }
        PhotonNetwork.room = view;
        PhotonNetwork.rejoinRoomName = null;
        Peer.GameServerAddress = NetworkingPeer.InProcessGameAddress;
        Peer.State = ClientState.Joined;
        PunBehaviour_Deliver(b => b.OnJoinedRoom());
        // As PUN reads the join answer: the properties of each player already in the room.
        foreach (var p in view.players.Where(p => p != local))
            PunBehaviour_Deliver(b => b.OnPhotonPlayerPropertiesChanged(new object[] { p, p.customProperties.Copy() }));

        var changes = ClientProfile(true).Copy();
        changes["state"] = state;
        Merge(actor.Properties, changes);
        local.MergeProperties(changes);
        PunBehaviour_Deliver(b => b.OnPhotonPlayerPropertiesChanged(new object[] { local, changes }));
    }

    private static void JoinFailed(ClientState stateAfter, short code, string message)
    {
        Peer.State = stateAfter;
        PunBehaviour_Deliver(b => b.OnPhotonJoinRoomFailed(new object[] { code, message }));
    }

    /// <summary>The client's connection ends; its actor stays in the room as inactive so that it can rejoin.</summary>
    private static void DropClient()
    {
        if (ClientRoom != null)
        {
            ClientActor.IsInactive = true;
            PhotonNetwork.rejoinRoomName = ClientRoom.Name;
        }
        ClientRoom = null;
        ClientActor = null;
        ClientConnected = false;
        PhotonNetwork.room = null;
        Peer.GameServerAddress = null;
        Peer.State = ClientState.Disconnected;
    }

    private static bool MatchesExpected(ServerRoom room, Hashtable expected)
    {
        if (expected == null) return true;
        foreach (var pair in (IEnumerable<KeyValuePair<object, object>>)expected)
            if (!Equals(room.Properties[pair.Key], pair.Value)) return false;
        return true;
    }

    /// <summary>Filters of the form "C0 = 500", optionally joined with AND; values compare as text.</summary>
    private static bool MatchesSql(ServerRoom room, string filter)
    {
        if (string.IsNullOrWhiteSpace(filter)) return true;
        foreach (var clause in System.Text.RegularExpressions.Regex.Split(filter, @"\s+AND\s+", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
        {
            int eq = clause.IndexOf('=');
            if (eq < 0)
            {
                Debug.LogWarning("PhotonServerStandIn: SQL filter not understood: " + filter);
                return false;
            }
            string key = clause.Substring(0, eq).Trim();
            string value = clause.Substring(eq + 1).Trim().Trim('\'', '"');
            var actual = room.Properties[key];
            if (actual == null || Convert.ToString(actual, CultureInfo.InvariantCulture) != value) return false;
        }
        return true;
    }

    private static void Merge(Hashtable target, Hashtable changes)
    {
        if (changes == null) return;
        foreach (var pair in (IEnumerable<KeyValuePair<object, object>>)changes)
        {
            if (pair.Value == null) target.Remove(pair.Key);
            else target[pair.Key] = pair.Value;
        }
    }

    private static int ToInt(object value) => value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);

    private static int JsonId(string json, string key = "id")
    {
        try { return JsonNode.Parse(json)?[key]?.GetValue<int>() ?? -1; }
        catch (Exception) { return -1; }
    }

    // ---- seed.json ----

    /// <summary>
    /// Optional start state, next to the assembly:
    /// { "profile": { "username": "...", "exp": 0, "avatar": "...", "balance1": 1000 },
    ///   "tables": [ { "id": "black_spades", "amount": 100, "players": 0, "currentVictories": 0, "requiredVictories": 5 } ],
    ///   "mails": [ { "type": 1, "mail": { "id": 1, "msg_id": 0, ... } } ],
    ///   "friends": { "friends_online": [ ... ], "friends_offline": [ ... ], "ignore": [ ... ] },
    ///   "rooms": [ { "name": "...", "properties": { "C0": 1000 }, "players": [ { "username": "...", "exp": 0, ... } ] } ] }
    /// A friendship mail's "player_id" is the id its sender gets as a friend.
    /// </summary>
    private static void LoadSeed(string path)
    {
        if (!File.Exists(path)) return;
        try
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(path), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            var root = doc.RootElement;
            if (root.TryGetProperty("profile", out var profile)) Merge(PlayerProfile, Properties(profile));
            if (root.TryGetProperty("tables", out var tables))
                foreach (var t in tables.EnumerateArray())
                    Tables.Add(new LobbyTable
                    {
                        Id = t.GetProperty("id").GetString(),
                        Amount = IntProp(t, "amount"),
                        Players = IntProp(t, "players"),
                        CurrentVictories = IntProp(t, "currentVictories"),
                        RequiredVictories = IntProp(t, "requiredVictories"),
                    });
            if (root.TryGetProperty("mails", out var mails))
                foreach (var m in mails.EnumerateArray())
                    AddMail(IntProp(m, "type"), m.GetProperty("mail").GetRawText());
            if (root.TryGetProperty("friends", out var friends))
            {
                FillRaw(friends, "friends_online", FriendsOnline);
                FillRaw(friends, "friends_offline", FriendsOffline);
                FillRaw(friends, "ignore", FriendsIgnored);
            }
            if (root.TryGetProperty("rooms", out var rooms))
                foreach (var r in rooms.EnumerateArray())
                {
                    string name = r.GetProperty("name").GetString();
                    AddRoom(name, Properties(r.GetProperty("properties")));
                    foreach (var player in r.GetProperty("players").EnumerateArray())
                        AddRemotePlayer(player.GetProperty("username").GetString(), Properties(player), name);
                }
        }
        catch (Exception e)
        {
            Debug.LogError("PhotonServerStandIn: could not read " + path + ": " + e.Message);
        }
    }

    private static Hashtable Properties(JsonElement obj)
    {
        var h = new Hashtable();
        foreach (var p in obj.EnumerateObject()) h[p.Name] = JsonValue(p.Value);
        return h;
    }

    private static int IntProp(JsonElement e, string name) => e.TryGetProperty(name, out var v) ? v.GetInt32() : 0;

    private static void FillRaw(JsonElement parent, string name, List<string> target)
    {
        if (parent.TryGetProperty(name, out var list))
            foreach (var item in list.EnumerateArray()) target.Add(item.GetRawText());
    }

    private static object JsonValue(JsonElement v)
    {
        switch (v.ValueKind)
        {
            case JsonValueKind.String: return v.GetString();
            case JsonValueKind.Number: return v.TryGetInt32(out var i) ? i : (object)v.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }
}
