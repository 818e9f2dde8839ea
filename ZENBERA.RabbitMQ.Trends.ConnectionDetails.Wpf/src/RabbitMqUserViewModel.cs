/*
 * Exposes the login part of the connection settings for binding, passing user name and password
 * straight through to the wrapped user model. Each setter writes the value to the model before
 * raising a change notification for that one property.
 */
using System;
using ZENBERA.RabbitMQ.Trends.ConnectionDetails;
using ZENBERA.Shared.Wpf.Mvvm;

namespace ZENBERA.RabbitMQ.Trends.ConnectionDetails.Wpf.ViewModel
{

    public sealed partial class RabbitMqUserViewModel : NotifyPropertyChanged
    {
        private RabbitMqUser _model;

        public string UserName
        {
            get => _model.UserName;
            set
            {
                _model.UserName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }
        public string Password
        {
            get => _model.Password;
            set
            {
                _model.Password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        /// <summary>
        /// A null model throws before it is stored, so the getters never need a null check.
        /// </summary>
        public RabbitMqUserViewModel(RabbitMqUser model)
        {
            if (model == null)
                throw new ArgumentNullException($"{nameof(RabbitMqUserViewModel)} argument {nameof(model)} must be not null");
            _model = model;
        }

    }


}
