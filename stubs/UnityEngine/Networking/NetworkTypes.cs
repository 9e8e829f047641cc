// Stands in for the UNET HLAPI's NetworkConnection, NetworkClient, [Command] and [ClientRpc]:
// plain records for one local host connection. Nothing is sent over a network; Command and
// ClientRpc methods are ordinary local calls, as on a host.
using System;

namespace UnityEngine.Networking
{
    public class NetworkConnection
    {
        public bool isReady;
    }

    public class NetworkClient { }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
        public int channel;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute
    {
        public int channel;
    }
}
