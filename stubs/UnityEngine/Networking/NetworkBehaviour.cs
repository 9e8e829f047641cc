// Stands in for the UNET HLAPI's NetworkBehaviour: the isServer/isClient/isLocalPlayer/hasAuthority
// flags and the OnStart* callbacks, which NetworkManager.StartHost sets and calls on the player it
// spawns. No NetworkIdentity, SyncVars or message handling.
namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer { get; internal set; }
        public bool isClient { get; internal set; }
        public bool isLocalPlayer { get; internal set; }
        public bool hasAuthority { get; internal set; }

        public virtual void OnStartServer() { }
        public virtual void OnStartClient() { }
        public virtual void OnStartLocalPlayer() { }
    }
}
