/*
 * Wraps a DAServer and its settings view model for a WPF screen, and builds three commands in the
 * constructor. Run starts the server with the selected Group, but only while the server is stopped
 * and a group is chosen. Stop is available only while the server runs. Close stops the server and
 * then raises ClosedEvent for whoever owns the screen. IsRun is read from the server on each
 * access.
 */
using System;
using System.Windows.Input;
using ZENBERA.Server.Settings.Wpf.ViewModel;
using ZENBERA.Shared.Structure;
using ZENBERA.Shared.Wpf.Commands;
using ZENBERA.Shared.Wpf.Mvvm;

namespace ZENBERA.Server.Wpf
{
    public sealed class DAServerViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// This is never null after construction, because the constructor throws before it would
        /// store a null server.
        /// </summary>
        private DAServer _server = null;
        private DAServerSettingsViewModel _serverSettings = null;
        private DAServerGroup _group = null;

        public DAServerSettingsViewModel ServerSettings
        {
            get
            {
                return _serverSettings;
            }
            private set
            {
                SetValue(() =>
                {
                    _serverSettings = value;
                });
            }
        }

        public bool IsRun
        {
            get
            {
                // This does not cache the state, so it follows the server's own flag.
                return _server.IsRun;
            }
        }

        public DAServerGroup Group
        {
            get
            {
                return _group;
            }
            set
            {
                SetValue(ref _group, value);
            }
        }

        public DAServer Server
        {
            get
            {
                return _server;
            }
        }

        public ICommand CloseServerCommand { get; private set; }
        public ICommand RunServerCommand { get; private set; }
        public ICommand StopServerCommand { get; private set; }

        public event EventHandler ClosedEvent;

        public DAServerViewModel(DAServer server, DAServerSettingsViewModel serverSettings)
        {
            if (server == null)
            {
                throw new ArgumentNullException("DAServerViewModel argument 'server' must be not null");
            }
            _server = server;

            if (serverSettings == null)
            {
                throw new ArgumentNullException("DAServerViewModel argument 'serverSettings' must be not null");
            }
            _serverSettings = serverSettings;

            CloseServerCommand = new DelegateCommand(CloseServerCommandExecute, CloseServerCommandCanExecute);
            RunServerCommand = new DelegateCommand(RunServerCommandExecute, RunServerCommandCanExecute);
            StopServerCommand = new DelegateCommand(StopServerCommandExecute, StopServerCommandCanExecute);
        }

        private void CloseServerCommandExecute(object parameter)
        {
            // Stop is called even when the server is not running. ClosedEvent is raised only after
            // Stop returns, so handlers see the server already stopped.
            _server.Stop();
            OnClosedEvent();
        }

        private bool CloseServerCommandCanExecute(object parameter)
        {
            return true;
        }

        private void RunServerCommandExecute(object parameter)
        {
            // This repeats the CanExecute test, so a direct Execute call while the server runs or
            // with no group set does nothing.
            if(_server.IsRun == false && Group != null)
            {
                _server.Run(Group);
            }
        }

        private bool RunServerCommandCanExecute(object parameter)
        {
            // For example, with the server stopped and Group null this gives false; once a group
            // is set it gives true.
            return _server.IsRun == false && Group != null;
        }

        private void StopServerCommandExecute(object parameter)
        {
            _server.Stop();
        }

        private bool StopServerCommandCanExecute(object parameter)
        {
            return _server.IsRun;
        }

        private void OnClosedEvent()
        {
            // Nothing happens when no handler is attached.
            ClosedEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
