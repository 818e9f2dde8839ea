/*
 * Represents one machine in the OPC server browse tree and holds the DA servers found on it.
 * Selecting a host row clears the dialog's SelectedServer, so the Select command stays disabled
 * until a server row is chosen.
 */
using System.Collections.ObjectModel;
using ZENBERA.Shared.Wpf.Mvvm;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.OpcBrowse;

public sealed class HostViewModel : NotifyPropertyChanged {
    #region Fields

    private bool _isSelected;
    private OpcBrowseViewModel _opcBrowseViewModel;

    #endregion

    #region Public properties

    public string Host {
        get;
        private set;
    }

    public ObservableCollection<ServerViewModel> Servers {
        get;
        private set;
    }

    public bool IsSelected
        {
        get {
            return _isSelected;
        }
        set {
            SetValue(ref _isSelected, value);
            // Only a change to true touches the shared selection; deselecting a host leaves
            // SelectedServer as it is.
            if (_isSelected) {
                _opcBrowseViewModel.SelectedServer = null;
            }
        }
    }

    #endregion

    #region Constructors

    public HostViewModel(string host, OpcBrowseViewModel opcBrowseViewModel) {
        Host = host;
        _opcBrowseViewModel = opcBrowseViewModel;
        Servers = [];
    }

    #endregion
}
