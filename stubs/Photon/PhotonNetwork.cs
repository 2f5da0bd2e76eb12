// Stand-in for Photon PUN's client API: the static PhotonNetwork the game calls. Requests go to the in-process PhotonServerStandIn on the next frame (UnityEngine.Engine.Post); answers arrive as PunBehaviour callbacks. Own code, not PUN's.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
    public delegate void EventCallback(byte eventCode, object content, int senderId);

    /// <summary>Receives the events the server sends to this client.</summary>
    public static EventCallback OnEventCall;

    public static AuthenticationValues AuthValues { get; set; }

    public static NetworkingPeer networkingPeer { get; private set; } = new NetworkingPeer();

    /// <summary>The local player; its ID is the actor number in the current room, -1 before any room.</summary>
    public static PhotonPlayer player { get; private set; } = NewLocalPlayer();

    public static Room room { get; internal set; }

    /// <summary>The lobby last joined (a default lobby before that).</summary>
    public static TypedLobby lobby { get; internal set; } = DefaultLobby();

    /// <summary>Name of the room left by a disconnect, used by ReconnectAndRejoin.</summary>
    internal static string rejoinRoomName;

    public static bool inRoom => networkingPeer.State == ClientState.Joined && room != null;

    public static ConnectionState connectionState
    {
        get
        {
            switch (networkingPeer.State)
            {
                case ClientState.PeerCreated:
                case ClientState.Disconnected:
                    return ConnectionState.Disconnected;
                case ClientState.ConnectingToMasterserver:
                    return ConnectionState.Connecting;
                case ClientState.Disconnecting:
                    return ConnectionState.Disconnecting;
                default:
                    return ConnectionState.Connected;
            }
        }
    }

    /// <summary>Players in the current room ordered by ID; only the local player outside a room.</summary>
    public static PhotonPlayer[] playerList
    {
        get
        {
            if (room == null) return new[] { player };
            return room.players.OrderBy(p => p.ID).ToArray();
        }
    }

    private static bool IsDisconnected => connectionState == ConnectionState.Disconnected;

    private static bool OnServer => networkingPeer.State == ClientState.ConnectedToMaster || networkingPeer.State == ClientState.JoinedLobby;

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (!IsDisconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() is only allowed while disconnected; state: " + networkingPeer.State);
            return false;
        }
        // No server settings are read, so the client always goes to the in-process master; PUN
        // connects to the address in its PhotonServerSettings.
        networkingPeer.State = ClientState.ConnectingToMasterserver;
        networkingPeer.ServerAddress = NetworkingPeer.InProcessMasterAddress;
        string userId = AuthValues?.UserId;
        Engine.Post(() => PhotonServerStandIn.Connect(userId, gameVersion));
        return true;
    }

    public static bool Reconnect()
    {
        if (!IsDisconnected)
        {
            Debug.LogWarning("Reconnect() is only allowed while disconnected; state: " + networkingPeer.State);
            return false;
        }
        networkingPeer.State = ClientState.ConnectingToMasterserver;
        networkingPeer.ServerAddress = NetworkingPeer.InProcessMasterAddress;
        string userId = AuthValues?.UserId;
        Engine.Post(() => PhotonServerStandIn.Connect(userId, null));
        return true;
    }

    /// <summary>Reconnects and takes back this client's place in the room a disconnect left.</summary>
    public static bool ReconnectAndRejoin()
    {
        if (!IsDisconnected || rejoinRoomName == null)
        {
            Debug.LogWarning("ReconnectAndRejoin() needs a disconnected client that was in a room; state: " + networkingPeer.State);
            return false;
        }
        networkingPeer.State = ClientState.ConnectingToMasterserver;
        string roomName = rejoinRoomName;
        int actorNumber = player.ID;
        string userId = AuthValues?.UserId;
        Engine.Post(() => PhotonServerStandIn.RejoinAfterReconnect(userId, roomName, actorNumber));
        return true;
    }

    public static void Disconnect()
    {
        if (IsDisconnected || networkingPeer.State == ClientState.Disconnecting) return;
        networkingPeer.State = ClientState.Disconnecting;
        Engine.Post(() => PhotonServerStandIn.Disconnect());
    }

    public static bool JoinLobby(TypedLobby typedLobby)
    {
        if (networkingPeer.State != ClientState.ConnectedToMaster)
        {
            Debug.LogWarning("JoinLobby() needs the state ConnectedToMaster; state: " + networkingPeer.State);
            return false;
        }
        lobby = typedLobby ?? DefaultLobby();
        var requested = lobby;
        Engine.Post(() => PhotonServerStandIn.JoinLobby(requested));
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!OnServer)
        {
            Debug.LogWarning("CreateRoom() needs the state ConnectedToMaster or JoinedLobby; state: " + networkingPeer.State);
            return false;
        }
        var before = networkingPeer.State;
        networkingPeer.State = ClientState.Joining;
        var options = roomOptions ?? new RoomOptions();
        var props = player.customProperties.Copy();
        Engine.Post(() => PhotonServerStandIn.CreateRoom(roomName, options, typedLobby, props, before));
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!OnServer)
        {
            Debug.LogWarning("JoinRoom() needs the state ConnectedToMaster or JoinedLobby; state: " + networkingPeer.State);
            return false;
        }
        var before = networkingPeer.State;
        networkingPeer.State = ClientState.Joining;
        var props = player.customProperties.Copy();
        Engine.Post(() => PhotonServerStandIn.JoinRoom(roomName, props, before));
        return true;
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter)
    {
        if (!OnServer)
        {
            Debug.LogWarning("JoinRandomRoom() needs the state ConnectedToMaster or JoinedLobby; state: " + networkingPeer.State);
            return false;
        }
        var before = networkingPeer.State;
        networkingPeer.State = ClientState.Joining;
        var expected = expectedCustomRoomProperties?.Copy();
        var props = player.customProperties.Copy();
        Engine.Post(() => PhotonServerStandIn.JoinRandomRoom(expected, expectedMaxPlayers, sqlLobbyFilter, props, before));
        return true;
    }

    public static bool LeaveRoom()
    {
        if (!inRoom)
        {
            Debug.LogWarning("LeaveRoom() needs the client to be in a room; state: " + networkingPeer.State);
            return false;
        }
        networkingPeer.State = ClientState.Leaving;
        Engine.Post(() => PhotonServerStandIn.LeaveRoom());
        return true;
    }

    /// <summary>Sends an event to the room; the server stand-in records it in PhotonServerStandIn.SentEvents.</summary>
    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
    {
        if (!inRoom)
        {
            Debug.LogWarning("RaiseEvent(" + eventCode + ") needs the client to be in a room; state: " + networkingPeer.State);
            return false;
        }
        int sender = player.ID;
        // The server only records the event: no other player gets it, and sendReliable is ignored.
        // PUN sends it, reliably or not, to the players the options name.
        Engine.Post(() => PhotonServerStandIn.ReceiveEvent(eventCode, eventContent, options, sender));
        return true;
    }

    /// <summary>Sends one of the game's server commands: parameter 244 the command code (short), 245 its Hashtable.</summary>
    public static bool OpCustomCommand(Dictionary<byte, object> parameters)
    {
        if (connectionState != ConnectionState.Connected)
        {
            Debug.LogWarning("OpCustomCommand() needs a connection; state: " + networkingPeer.State);
            return false;
        }
        Engine.Post(() => PhotonServerStandIn.ReceiveCustomCommand(parameters));
        return true;
    }

    internal static bool SendOperation(byte operationCode, Dictionary<byte, object> parameters)
    {
        if (connectionState != ConnectionState.Connected)
        {
            Debug.LogWarning("OpCustom(" + operationCode + ") needs a connection; state: " + networkingPeer.State);
            return false;
        }
        Engine.Post(() => PhotonServerStandIn.ReceiveOperation(operationCode, parameters));
        return true;
    }

    /// <summary>
    /// Sets properties of the local player at once (a null value removes the key). In a room the
    /// server also gets them and answers with OnPhotonPlayerPropertiesChanged.
    /// </summary>
    public static void SetPlayerCustomProperties(Hashtable customProperties)
    {
        // A null argument does nothing here, whereas PUN then clears all of the local player's
        // custom properties.
        if (customProperties == null) return;
        player.MergeProperties(customProperties);
        if (inRoom)
        {
            var changes = customProperties.Copy();
            Engine.Post(() => PhotonServerStandIn.ReceivePlayerProperties(changes));
        }
    }

    /// <summary>Back to a fresh, disconnected client (used by PhotonServerStandIn.Reset).</summary>
    internal static void ResetClient()
    {
        OnEventCall = null;
        AuthValues = null;
        networkingPeer = new NetworkingPeer();
        player = NewLocalPlayer();
        room = null;
        lobby = DefaultLobby();
        rejoinRoomName = null;
    }

    private static PhotonPlayer NewLocalPlayer() => new PhotonPlayer(true, -1, string.Empty);

    private static TypedLobby DefaultLobby() => new TypedLobby(string.Empty, LobbyType.Default);

    /// <summary>Hands an event to OnEventCall; a handler's exception is logged.</summary>
    internal static void DeliverEvent(byte eventCode, object content, int senderId)
    {
        var handler = OnEventCall;
        if (handler == null) return;
        try { handler(eventCode, content, senderId); }
        catch (System.Exception e) { Debug.LogException(e); }
    }
}
