/*
 * View model that wraps one MqConnectionDetails instance and exposes its protocol, host name and
 * port for editing. Each setter writes straight into that shared instance, then raises change
 * notification for Address as well. EditConnectionCommand first snapshots the three values and
 * then opens the modal dialog. SaveCommand closes the dialog through SaveAction and then calls the
 * bindings callback. CancelCommand writes the snapshot back through the setters and then closes
 * the dialog through CancelAction.
 */
namespace Trainer.MQ.Connection.Wpf.ViewModel
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Shared.MvvmHelpers;
    using Trainer.MQ.Connection.Wpf.View;

    public sealed class MqConnectionDetailsViewModel : ViewModelBase
    {
        /// <summary>
        /// The same instance is returned by GetConnectionDetails, so dialog edits are visible to
        /// its holders immediately, not only after Save.
        /// </summary>
        private MqConnectionDetails _connectionDetails;
        private Func<Task> _addAllBindingsToFactoryAsync;
        /// <summary>
        /// Snapshot taken when editing starts and used by ExecuteCancel. Before any edit it holds
        /// the defaults: the default protocol, an empty host name and port 0.
        /// </summary>
        private Protocols _savedProtocol;
        private string _savedHostName = string.Empty;
        private ushort _savedPort;

        public string Address
        {
            get
            {
                return this._connectionDetails.Address;
            }
        }

        public Protocols Protocol
        {
            get
            {
                return this._connectionDetails.Protocol;
            }
            set
            {
                this.SetValue(() =>
                {
                    this._connectionDetails.Protocol = value;
                }, nameof(this.Protocol));
                // Raised after the protocol changes so that bindings re-read Address. The host
                // name and port setters do the same.
                this.OnPropertyChanged(nameof(Address));
            }
        }

        public string HostName
        {
            get
            {
                return this._connectionDetails.HostName;
            }
            set
            {
                this.SetValue(() =>
                {
                    this._connectionDetails.HostName = value;
                }, nameof(this.HostName));
                this.OnPropertyChanged(nameof(Address));
            }
        }

        public ushort Port
        {
            get
            {
                return this._connectionDetails.Port;
            }
            set
            {
                this.SetValue(() =>
                {
                    this._connectionDetails.Port = value;
                }, nameof(this.Port));
                this.OnPropertyChanged(nameof(Address));
            }
        }

        /// <summary>
        /// Assigned by the view's constructor. These stay null until a dialog has been created,
        /// which is why the commands invoke them with ?. instead of calling them directly.
        /// </summary>
        public Action? SaveAction { get; set; }
        public Action? CancelAction { get; set; }

        public ICommand EditConnectionCommand { get; set; }

        public ICommand SaveCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public MqConnectionDetailsViewModel(
            MqConnectionDetails connectionDetails,
            Func<Task> addAllBindingsToFactoryAsync)
        {
            if (connectionDetails == null)
            {
                throw new ArgumentNullException($"{nameof(MqConnectionDetailsViewModel)} argument {nameof(connectionDetails)} must be not null");
            }

            this._connectionDetails = connectionDetails;

            // May be null. ExecuteSave uses ?.Invoke, so a null callback is simply skipped.
            this._addAllBindingsToFactoryAsync = addAllBindingsToFactoryAsync;

            this.EditConnectionCommand = new ViewCommand(this.ExecuteEditConnection, this.CanEditConnection);
            this.SaveCommand = new ViewCommand(this.ExecuteSave, this.CanSave);
            this.CancelCommand = new ViewCommand(this.ExecuteCancel, this.CanCancel);
        }

        public MqConnectionDetails GetConnectionDetails()
        {
            return this._connectionDetails;
        }

        private void ExecuteEditConnection(object parameter)
        {
            // The snapshot must be taken before the dialog opens, because every edit writes
            // straight into _connectionDetails.
            this._savedProtocol = this._connectionDetails.Protocol;
            this._savedHostName = this._connectionDetails.HostName;
            this._savedPort = this._connectionDetails.Port;
            MqConnectionDetailsView.Edit(viewModel: this);
        }

        private bool CanEditConnection(object parameter)
        {
            return true;
        }

        private void ExecuteSave(object parameter)
        {
            // Closes the dialog first. The bindings callback then runs after ShowDialog has
            // returned in ExecuteEditConnection. The task it returns is not awaited.
            SaveAction?.Invoke();

            this._addAllBindingsToFactoryAsync?.Invoke();
        }

        private bool CanSave(object parameter)
        {
            return true;
        }

        private void ExecuteCancel(object parameter)
        {
            // The values are restored through the property setters so each one raises
            // notifications, including Address. If Cancel runs without a prior edit, the details
            // are reset to the default snapshot.
            this.Protocol = this._savedProtocol;
            this.HostName = this._savedHostName;
            this.Port = this._savedPort;
            CancelAction?.Invoke();
        }

        private bool CanCancel(object parameter)
        {
            return true;
        }

    }
}
