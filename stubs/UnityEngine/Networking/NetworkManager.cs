// Stands in for the UNET HLAPI's NetworkManager with exactly one local host connection.
// StartHost calls, in order: OnStartServer, OnStartHost, OnStartClient(client), OnServerConnect(conn),
// OnClientConnect(conn); the base OnClientConnect readies the connection (OnServerReady) and adds
// player 0 (OnServerAddPlayer), whose base instantiates playerPrefab, marks its NetworkBehaviours
// as the local player (before their Start runs) and calls OnStartLocalPlayer on them once their
// Start has run (in the animator-style update after the next frame's Update). There is no StopHost
// (OnStopHost, OnServerDisconnect, OnStopServer, OnStopClient are only callable).
// No remote clients, no network scenes (OnServerSceneChanged/OnClientSceneChanged are only
// callable), no spawn positions, no messages.
using System;

namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        public GameObject playerPrefab;
        [NonSerialized] public bool isNetworkActive;
        [NonSerialized] NetworkClient localClient;

        public virtual NetworkClient StartHost()
        {
            if (isNetworkActive) return localClient;
            isNetworkActive = true;
            var conn = new NetworkConnection();
            localClient = new NetworkClient();
            OnStartServer();
            OnStartHost();
            OnStartClient(localClient);
            OnServerConnect(conn);
            OnClientConnect(conn);
            return localClient;
        }

        public virtual void OnStartHost() { }
        public virtual void OnStartServer() { }
        public virtual void OnStartClient(NetworkClient client) { }
        public virtual void OnStopHost() { }
        public virtual void OnStopServer() { }
        public virtual void OnStopClient() { }
        public virtual void OnServerConnect(NetworkConnection conn) { }
        public virtual void OnServerSceneChanged(string sceneName) { }

        /// <summary>Readies the connection and asks for player 0.</summary>
        public virtual void OnClientConnect(NetworkConnection conn)
        {
            OnServerReady(conn);
            OnServerAddPlayer(conn, 0);
        }

        public virtual void OnClientSceneChanged(NetworkConnection conn) { }

        public virtual void OnServerReady(NetworkConnection conn)
        {
            conn.isReady = true;
        }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            var player = Instantiate(playerPrefab);
            var nbs = player.transform.GetComponentsInChildren<NetworkBehaviour>(true);
            foreach (var nb in nbs) nb.isLocalPlayer = true;
            StartLocalPlayerLater(nbs);
        }

        public virtual void OnServerDisconnect(NetworkConnection conn) { }

        // OnStartLocalPlayer after Start: Start runs at the beginning of the frame after the one in
        // which the player was made, so wait for an OnAfterUpdate of a later frame.
        static void StartLocalPlayerLater(NetworkBehaviour[] nbs)
        {
            int madeIn = Time.frameCount;
            Action tick = null;
            Action reset = null;
            reset = () =>
            {
                EngineLoop.OnAfterUpdate -= tick;
                EngineLoop.OnReset -= reset;
            };
            tick = () =>
            {
                if (Time.frameCount <= madeIn) return;
                reset();
                foreach (var nb in nbs)
                    if (nb != null) nb.OnStartLocalPlayer();
            };
            EngineLoop.OnAfterUpdate += tick;
            EngineLoop.OnReset += reset;
        }
    }
}
