using System;

namespace Trainer.MQ.Connection
{
    [Serializable]
    public sealed class MqConnectionDetails
    {
        /// <summary>
        /// Defines the port number for connecting to Router from the client
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public const ushort DefaultRouterPort = 17772;

        /// <summary>
        /// Socket address that is used for establishing a communication channel with MQ Router
        /// </summary>
        public string Address
        {
            get
            {
                return GetSocketAddress();
            }
        }

        public Protocols Protocol { get; set; }
        public string HostName { get; set; }
        public ushort Port { get; set; }

        public MqConnectionDetails()
            : this(Protocols.TCP, "127.0.0.1", DefaultRouterPort) { }

        public MqConnectionDetails(Protocols protocol, ushort port)
        {
            if (port == 0)
            {
                throw new ArgumentException("MqConnectionDetails argument port must be greater than 0");
            }

            this.Protocol = protocol;
            this.Port = port;
        }

        public MqConnectionDetails(Protocols protocol, string hostName, ushort port)
            : this(protocol, port)
        {
            if (String.IsNullOrEmpty(hostName))
            {
                throw new ArgumentException("MqConnectionDetails argument hostName must be not empty");
            }

            this.HostName = hostName;
        }

        public string GetSocketAddress()
        {
            string address = String.Empty;

            string validHostName = this.HostName;

            switch (this.Protocol)
            {
                case Protocols.TCP:
                    address = String.Format("tcp://{0}:{1}", validHostName, this.Port);
                    break;

                default:
                    break;
            }

            return address;
        }

        /// <summary>
        /// The connecting form of these details, used by the Requester
        /// </summary>
        public static implicit operator ConnectionDetails(MqConnectionDetails connectionDetails)
        {
            return connectionDetails == null ? null : new ConnectionDetails(connectionDetails.Protocol, connectionDetails.HostName, connectionDetails.Port);
        }

        /// <summary>
        /// Copies the content of the current Mq Connection Details object to the passed one
        /// </summary>
        /// <param name="connectionDetails" >Mq Connection Details object to copy to</param>
        public void CopyTo(MqConnectionDetails connectionDetails)
        {
            connectionDetails.Protocol = this.Protocol;
            connectionDetails.HostName = this.HostName;
            connectionDetails.Port = this.Port;
        }
    }
}
