using System;

namespace Advantech.OpcUa
{
    /// <summary>What happened to the OPC UA connection: "Connect", "Reconnect" or "Disconnect".</summary>
    public class ConnectionEventArgs : EventArgs
    {
        public ConnectionEventArgs(string state)
        {
            State = state;
        }

        public string State { get; }
    }
}
