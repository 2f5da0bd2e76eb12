// Stand-in for Photon PUN's client API: the plain data types the game reads (players, room, options, lobby, enums, peer). Own code written from the game's calls, not PUN's.
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>A player as the client sees it. The local player's ID is -1 outside a room.</summary>
public class PhotonPlayer
{
    public int ID { get; internal set; }
    public string name { get; internal set; }
    public bool isLocal { get; }
    public bool isInactive { get; internal set; }

    /// <summary>Properties set by this client or the server for this player.</summary>
    public Hashtable customProperties { get; internal set; } = new Hashtable();

    /// <summary>All the player's properties (the stand-in keeps only custom ones).</summary>
    public Hashtable allProperties => customProperties;

    internal PhotonPlayer(bool isLocal, int id, string name)
    {
        this.isLocal = isLocal;
        ID = id;
        this.name = name ?? string.Empty;
    }

    /// <summary>Sets the given values; a null value removes the key.</summary>
    internal void MergeProperties(Hashtable changes)
    {
        foreach (var pair in (IEnumerable<KeyValuePair<object, object>>)changes)
        {
            if (pair.Value == null) customProperties.Remove(pair.Key);
            else customProperties[pair.Key] = pair.Value;
        }
    }
}

/// <summary>The room the client is in.</summary>
public class Room
{
    public string name { get; internal set; }
    public Hashtable customProperties { get; internal set; } = new Hashtable();
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();

    public int playerCount => players.Count;
}

public class RoomOptions
{
    public byte MaxPlayers;
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}

public class RaiseEventOptions
{
    public int[] TargetActors;
}

public enum LobbyType
{
    Default,
    SqlLobby
}

public class TypedLobby
{
    public string Name;
    public LobbyType Type;

    public TypedLobby(string name, LobbyType type)
    {
        Name = name;
        Type = type;
    }
}

public enum MatchmakingMode
{
    RandomMatching
}

public class AuthenticationValues
{
    public string UserId { get; set; }

    public AuthenticationValues(string userId)
    {
        UserId = userId;
    }
}

public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting
}

/// <summary>Why a connection failed or ended (only logged by the game).</summary>
public enum DisconnectCause
{
    ExceptionOnConnect,
    DisconnectByServerTimeout
}

/// <summary>
/// The client's connection object. Addresses are plain names of the in-process server; the
/// timing settings are plain numbers that nothing acts on.
/// </summary>
public class NetworkingPeer
{
    internal const string InProcessMasterAddress = "in-process:master";
    internal const string InProcessGameAddress = "in-process:game";

    public ClientState State { get; internal set; } = ClientState.PeerCreated;
    public string ServerAddress { get; internal set; } = InProcessMasterAddress;
    public string GameServerAddress { get; set; }

    public int TimePingInterval = 1000;
    public int DisconnectTimeout = 10000;
    public int SentCountAllowance = 7;
    public byte QuickResendAttempts = 0;

    /// <summary>Sends an operation to the server; the answer arrives as OnCustomOperationResponse on a later frame.</summary>
    public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
    {
        return PhotonNetwork.SendOperation(customOpCode, customOpParameters);
    }
}
