/*
 * Lets a bound screen edit one connection-details object's protocol, host name, port and server
 * flag. Each setter writes through SetValue to the wrapped object, then raises a change for
 * Address, which that object derives, so the shown address stays current. GetConnectionDetails
 * returns the same field the setters write to.
 */
using ZENBERA.Shared.Wpf.Mvvm;
using System;

namespace Trainer.MQ.Connection
{
    public sealed class ConnectionDetailsViewModel : NotifyPropertyChanged
    {
        private ConnectionDetails _connectionDetails;

        /// <summary>
        /// No value is kept here; Address is read from the details on each request, so every setter
        /// must announce its change.
        /// </summary>
        public string Address => _connectionDetails.Address;

        public Protocols Protocol
        {
            get => _connectionDetails.Protocol;
            set
            {
                SetValue(() => _connectionDetails.Protocol = value, nameof(Protocol));
                // Raised after SetValue, so a re-read of Address sees the new protocol.
                OnPropertyChanged(nameof(Address));
            }
        }

        public string HostName
        {
            get => _connectionDetails.HostName;
            set
            {
                SetValue(() => _connectionDetails.HostName = value, nameof(HostName));
                OnPropertyChanged(nameof(Address));
            }
        }

        public ushort Port
        {
            get => _connectionDetails.Port;
            set
            {
                SetValue(() => _connectionDetails.Port = value, nameof(Port));
                OnPropertyChanged(nameof(Address));
            }
        }

        public bool IsServer
        {
            get => _connectionDetails.IsServer;
            set
            {
                SetValue(() => _connectionDetails.IsServer = value, nameof(IsServer));
                OnPropertyChanged(nameof(Address));
            }
        }

        public ConnectionDetailsViewModel(ConnectionDetails connectionDetails)
        {
            // Rejecting null here spares every getter and setter its own check.
            if (connectionDetails == null)
            {
                throw new ArgumentNullException("ConnectionDetailsViewModel argument 'connectionDetails' must be not null");
            }
            _connectionDetails = connectionDetails;
        }

        public ConnectionDetails GetConnectionDetails()
        {
            return _connectionDetails; 
        }
    }
}
