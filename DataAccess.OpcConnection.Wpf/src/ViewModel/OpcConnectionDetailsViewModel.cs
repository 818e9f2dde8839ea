/*
 * Exposes the host, ProgId and ClsId of an OpcConnectionDetails object for binding, and writes
 * each change straight into that object. The edit command opens the details window on this same
 * instance and puts the three values back when the dialog does not return true. Browsing fills the
 * fields from the browse window, and saving looks up the class id again before it closes the
 * dialog and starts the supplied callback.
 */
using Shared.MvvmHelpers;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DataAccess.OpcConnection.Wpf.ViewModel
{
    public sealed class OpcConnectionDetailsViewModel : ViewModelBase
    {
        private readonly OpcConnectionDetails _opcConnection;
        private readonly Func<Task> _addAllBindingsToFactoryAsync;

        public string Host
        {
            get => _opcConnection.Host;
            set
            {
                _opcConnection.Host = value;
                OnPropertyChanged();
            }
        }
        public string ProgId
        {
            get => _opcConnection.ProgId;
            set
            {
                _opcConnection.ProgId = value;
                OnPropertyChanged();
            }
        }
        public Guid ClsId
        {
            get => _opcConnection.ClsId;
            set
            {
                _opcConnection.ClsId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The details window sets these before it is shown. Each is null-checked where it is
        /// invoked, so with no window attached, Save still does the lookup and starts the callback,
        /// but nothing is closed.
        /// </summary>
        public Action SaveAction { get; set; }
        public Action CancelAction { get; set; }

        public ICommand EditOpcConnectionCommand { get; set; }
        public ICommand OpcBrowseCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        public OpcConnectionDetailsViewModel(OpcConnectionDetails opcConnection, Func<Task> addAllBindingsToFactoryAsync)
        {
            _opcConnection = opcConnection;
            _addAllBindingsToFactoryAsync = addAllBindingsToFactoryAsync;

            EditOpcConnectionCommand = new ViewCommand(ExecuteEditOpcConnection, CanEditOpcConnection);
            OpcBrowseCommand = new ViewCommand(ExecuteOpcBrowse, CanOpcBrowse);
            SaveCommand = new ViewCommand(ExecuteSave, CanSave);
            CancelCommand = new ViewCommand(ExecuteCancel, CanCancel);
        }

        private void ExecuteEditOpcConnection(object parameter)
        {
            // The values have to be captured before the dialog opens, because the setters write
            // into the shared connection object as soon as the bindings change.
            string savedHost = Host;
            string savedProgId = ProgId;
            Guid savedClsId = ClsId;
            // Cancel and the title bar's close both leave the dialog without saving, so the edits
            // are undone.
            if (View.OpcConnectionDetailsView.Edit(this) != true)
            {
                Host = savedHost;
                ProgId = savedProgId;
                ClsId = savedClsId;
            }
        }

        private bool CanEditOpcConnection(object parameter)
        {
            return true;
        }

        private void ExecuteOpcBrowse(object parameter)
        {
            var serverView = OpcBrowse.View.OpcBrowseView.Browse();
            if (serverView is not null)
            {
                Host = serverView.Host;
                ProgId = serverView.ProgId;
                // The class id is looked up from the ProgId and host set just above. When browsing
                // returns null, no field changes.
                ClsId = OpcConnectionDetails.GetServerClsId(ProgId, Host);
            }
        }

        private bool CanOpcBrowse(object parameter)
        {
            return true;
        }

        private void ExecuteSave(object parameter)
        {
            // The id is looked up again even after browsing, so a host or ProgId typed by hand is
            // checked too. Guid.Empty means no server was found, and the user is then asked
            // whether to save anyway.
            ClsId = OpcConnectionDetails.GetServerClsId(ProgId, Host);
            if (ClsId == Guid.Empty)
            {
                var messageBoxResult = MessageBox.Show("OPC-сервер не обнаружен. Сохранить?", "Сохранить", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (messageBoxResult == MessageBoxResult.No)
                {
                    return;
                }
            }

            // Once the server is found or the user answers Yes, the dialog closes with true before
            // the callback starts. The callback's task is not awaited here.
            SaveAction?.Invoke();
            _addAllBindingsToFactoryAsync?.Invoke();
        }

        private bool CanSave(object parameter)
        {
            return true;
        }

        private void ExecuteCancel(object parameter)
        {
            CancelAction?.Invoke();
        }

        private bool CanCancel(object parameter)
        {
            return true;
        }
    }
}
