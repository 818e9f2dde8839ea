/*
 * Wraps one OPC DA server for the browse tree and reports its host and a display ProgID. Selecting
 * it makes it the dialog's SelectedServer.
 */
using ZENBERA.Shared.Wpf.Mvvm;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.OpcBrowse;

public sealed class ServerViewModel : NotifyPropertyChanged {
    #region Fields

    private bool _isSelected;
    private OpcBrowseViewModel _opcBrowseViewModel;

    #endregion

    #region Public properties

    public Opc.Da.Server Server {
        get;
        private set;
    }

    public string Host {
        get {
            if (IsLocalHost) return "localhost";
            return Server.Url.HostName;
        }
    }

    public string ProgId {
        get {
            // Jeśli serwer jest na localhost, zwraca ProgID - nazwę to ProgID uży?ą zwykle porgramy do 
            // do obsługi OPC DA
            var result = Server.Name;
            if (!IsLocalHost) {
                var fullName = Server.Name.Split('.');
                // For remote servers a leading host-name segment is removed, compared
                // case-insensitively. For example, Name "PC1.Vendor.Srv.1" on host "pc1" gives
                // "Vendor.Srv.1", and a name without that prefix is returned unchanged.
                if (fullName.Length > 0 && fullName[0].ToUpper().Equals(Server.Url.HostName.ToUpper()))
                    result = string.Join(".", fullName, 1, fullName.Length - 1);
            }

            return result;
        }
    }

    public bool IsSelected
        {
        get {
            return _isSelected;
        }
        set {
            SetValue(ref _isSelected, value);
            // Only selection, not deselection, updates SelectedServer.
            if (_isSelected) {
                _opcBrowseViewModel.SelectedServer = this;
            }
        }
    }

    #endregion

    /// <summary>
    /// An empty or null host name, or exactly "localhost" compared case-sensitively, counts as
    /// local.
    /// </summary>
    public bool IsLocalHost => string.IsNullOrEmpty(Server.Url.HostName) || Server.Url.HostName.Equals("localhost");

    #region Constructors

    public ServerViewModel(Opc.Da.Server server, OpcBrowseViewModel opcBrowseViewModel) {
        Server = server;
        _opcBrowseViewModel = opcBrowseViewModel;
    }

    #endregion
}
