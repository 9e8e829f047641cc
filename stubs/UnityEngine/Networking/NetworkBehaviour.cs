// Stands in for the UNET HLAPI's NetworkBehaviour: the isLocalPlayer flag and the OnStartLocalPlayer
// callback, which NetworkManager.StartHost sets and calls on the player it spawns. No NetworkIdentity,
// SyncVars or message handling.
namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer { get; internal set; }

        public virtual void OnStartLocalPlayer() { }
    }
}
