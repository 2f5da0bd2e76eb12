// Stand-in for Photon PUN's client API: Photon.MonoBehaviour and Photon.PunBehaviour, whose virtual no-op callbacks the in-process server calls. Own code written from the game's overrides, not PUN's.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
    }

    /// <summary>
    /// Every live instance receives the network callbacks. Instances register when constructed
    /// (AddComponent) and when awoken (copies made by Instantiate); destroyed or inactive ones are
    /// skipped.
    /// </summary>
    public class PunBehaviour : Photon.MonoBehaviour
    {
        private static readonly List<PunBehaviour> live = new List<PunBehaviour>();

        public PunBehaviour()
        {
            Register(this);
        }

        private void Awake()
        {
            Register(this);
        }

        private static void Register(PunBehaviour b)
        {
            lock (live)
            {
                if (!live.Contains(b)) live.Add(b);
            }
        }

        /// <summary>Calls the callback on each live behaviour; an exception is logged and the others still run.</summary>
        internal static void Deliver(Action<PunBehaviour> callback)
        {
            PunBehaviour[] targets;
            lock (live)
            {
                live.RemoveAll(b => b == null);
                targets = live.ToArray();
            }
            foreach (var b in targets)
            {
                if (b == null || b.gameObject == null || !b.gameObject.activeInHierarchy) continue;
                try { callback(b); }
                catch (Exception e) { UnityEngine.Debug.LogException(e); }
            }
        }

        public virtual void OnConnectedToPhoton() { }
        public virtual void OnConnectedToMaster() { }
        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
        public virtual void OnConnectionFail(DisconnectCause cause) { }
        public virtual void OnDisconnectedFromPhoton() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
        public virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) { }
        public virtual void OnCustomOperationResponse(OperationResponse operationResponse) { }
        public virtual void OnPluginError(OperationResponse operationResponse) { }
        public virtual void OnPlayerInactive(object[] content) { }
        public virtual void OnSetSliceIndex(int sliceIndex) { }
    }
}
