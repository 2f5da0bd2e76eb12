// Stand-in for the ExitGames Photon client types the game uses (Hashtable, OperationResponse, ClientState): plain code written from how the game calls them, not Photon's code.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Dictionary of object keys and values. The indexer returns null for a missing key, and
    /// foreach yields DictionaryEntry items (the game iterates it as DictionaryEntry).
    /// </summary>
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }

        public new object this[object key]
        {
            get { return TryGetValue(key, out var value) ? value : null; }
            set { base[key] = value; }
        }

        public new IDictionaryEnumerator GetEnumerator() => ((IDictionary)this).GetEnumerator();

        /// <summary>Shallow copy, used when the same properties are handed to several parties.</summary>
        internal Hashtable Copy()
        {
            var copy = new Hashtable();
            foreach (var pair in (IEnumerable<KeyValuePair<object, object>>)this) copy[pair.Key] = pair.Value;
            return copy;
        }

        /// <summary>Lists the entries as {key=value, ...}.</summary>
        public override string ToString()
        {
            var sb = new StringBuilder("{");
            bool first = true;
            foreach (var pair in (IEnumerable<KeyValuePair<object, object>>)this)
            {
                if (!first) sb.Append(", ");
                first = false;
                sb.Append(pair.Key).Append('=').Append(pair.Value ?? "null");
            }
            return sb.Append('}').ToString();
        }
    }

    /// <summary>The server's answer to an operation.</summary>
    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    /// <summary>
    /// The game spells the client state both as ExitGames.Client.Photon.ClientState.X and, in files
    /// without that using, as plain ClientState.X; these constants are the global enum's values.
    /// </summary>
    public static class ClientState
    {
        public const global::ClientState ConnectedToMaster = global::ClientState.ConnectedToMaster;
        public const global::ClientState JoinedLobby = global::ClientState.JoinedLobby;
        public const global::ClientState Joined = global::ClientState.Joined;
    }
}

/// <summary>Where the client is in its connection to the (in-process) server.</summary>
public enum ClientState
{
    PeerCreated,
    ConnectingToMasterserver,
    ConnectedToMaster,
    JoinedLobby,
    Joining,
    Joined,
    Leaving,
    Disconnecting,
    Disconnected
}
