/*
 * Exposes a connection-details settings model for WPF binding, reading and writing every value
 * straight through to the model rather than keeping copies. Each setter stores the value in the
 * model first, then raises change notifications. Because Address is recomputed from the model,
 * host, port and virtual host edits also announce Address so that the bound address text
 * refreshes.
 */
using System;
using ZENBERA.RabbitMQ.Trends.ConnectionDetails;
using ZENBERA.Shared.Wpf.Mvvm;

namespace ZENBERA.RabbitMQ.Trends.ConnectionDetails.Wpf.ViewModel
{

    public sealed partial class RabbitMqConnectionDetailsViewModel : NotifyPropertyChanged
    {
        private RabbitMqConnectionDetails _model;

        public RabbitMqUserViewModel User { get; private set; }

        public bool IsEnabled
        {
            get => _model.IsEnabled; 
            set
            {
                _model.IsEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }
        /// <summary>
        /// Has no setter and is read from the model on every access, so it only updates on screen
        /// when another setter raises its notification.
        /// </summary>
        public string Address => _model.Address; 

        public string HostAddress
        { 
            get => _model.HostAddress;
            set
            {
                _model.HostAddress = value;
                OnPropertyChanged(nameof(HostAddress));
                OnPropertyChanged(nameof(Address));
            }
        }
        public int Port
        { 
            get => _model.Port;
            set
            {
                _model.Port = value;
                OnPropertyChanged(nameof(Port));
                OnPropertyChanged(nameof(Address));
            }
        }
        public string VirtualHost 
        { 
            get => _model.VirtualHost; 
            set
            {
                _model.VirtualHost = value;
                OnPropertyChanged(nameof(VirtualHost));
                OnPropertyChanged(nameof(Address));
            }
        }

        public RabbitMqConnectionDetailsViewModel(RabbitMqConnectionDetails model)
        {
            // A null model is rejected before anything is stored, so neither the getters nor the
            // user view model built from the model's user need a null check.
            if (model == null)
                throw new ArgumentNullException($"{nameof(RabbitMqConnectionDetailsViewModel)} argument {nameof(model)} must be not null");
            _model = model;
            User = new RabbitMqUserViewModel(_model.User);
        }

    }


}
