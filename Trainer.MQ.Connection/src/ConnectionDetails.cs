/*
 * Two constructors set up either a binding end (port only, IsServer true, HostName left null) or a
 * connecting end (host and port, IsServer false). The address methods read these properties on
 * each call, so changing them later changes the addresses. Serialisation is opt-in, so only the
 * four marked properties go to JSON.
 */
using System;
using Newtonsoft.Json;

namespace Trainer.MQ.Connection
{
    public enum Protocols
    {
        TCP = 0,
        Tcp = TCP,
        WebSocket,
        DA3
    }

    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ConnectionDetails
    {
        /// <summary>
        /// Rebuilt on each read; it has no JsonProperty, so it is not serialised.
        /// </summary>
        public string Address => GetSocketAddress();


        /// <summary>
        /// Protocol to use for MQ
        /// </summary>
        [JsonProperty]
        public Protocols Protocol { get; set; }

        /// <summary>
        /// Host name or IP Address to bind/connect on
        /// </summary>
        [JsonProperty]
        public string HostName { get; set; }

        /// <summary>
        /// Port to bind/connect on
        /// </summary>
        [JsonProperty]
        public ushort Port { get; set; }

        /// <summary>
        /// Is this the "server" (i.e. binder) or the "client" (i.e. connector)
        /// </summary>
        [JsonProperty]
        public bool IsServer { get; set; }

        [JsonConstructor]
        private ConnectionDetails()
        {
        }


        /// <summary>
        /// Parameterised constructor used when configuring server
        /// </summary>
        /// <param name="protocol">Communication protocol to use</param>
        /// <param name="port">Binding port. Host names are automatically configured for server.</param>
        public ConnectionDetails(Protocols protocol, ushort port)
        {
            if (port == 0)
                throw new ArgumentException("ConnectionDetails argument 'port' must be greater than 0");
            Protocol = protocol;
            Port = port;
            // Only this constructor sets IsServer, so GetSocketAddress ignores the null HostName
            // left here.
            IsServer = true;
        }

        /// <summary>
        /// Parameterised constructor used when configuring client
        /// </summary>
        /// <param name="protocol">Communication protocol to use</param>
        /// <param name="hostName">Host name or IP address to connect to</param>
        /// <param name="port">Port to connect to</param>
        public ConnectionDetails(Protocols protocol, string hostName, ushort port)
        {
            if (String.IsNullOrEmpty(hostName))
                throw new ArgumentException("ConnectionDetails argument 'hostName' must be not empty");
            if (port == 0)
                throw new ArgumentException("ConnectionDetails argument 'port' must be greater than 0");

            Protocol = protocol;
            HostName = hostName;
            Port = port;
        }

        /// <summary>
        /// Get connection string to use for TCP/IP communications.
        /// </summary>
        /// <returns>A connection string</returns>
        public string GetSocketAddress()
        {
            string connectionString = string.Empty;
            string host = IsServer ? "*" : HostName;

            // DA3, the data server's protocol that the agents app gives its new clients, is its NetMQ router over TCP.
            if (Protocol == Protocols.TCP || Protocol == Protocols.DA3)
            {
                connectionString = $"tcp://{host}:{Port}";
            }

            // Any other protocol (WebSocket: NetMQ has no such transport) gives an empty string.
            return connectionString;
        }

        public string GetMonitorAddress()
        {
            return $"inproc://{HostName}:{Port}";
        }

        public void CopyTo(ConnectionDetails connectionDetails)
        {
            connectionDetails.Protocol = Protocol;
            connectionDetails.HostName = HostName;
            // IsServer is not copied; the target keeps its own value.
            connectionDetails.Port = Port;
        }

        public ConnectionDetails GetInteractive()
        {
            // The client constructor leaves IsServer false, so this always connects to the same
            // port on the local machine.
            return new ConnectionDetails(Protocol, "localhost", Port);
        }
    }
}
