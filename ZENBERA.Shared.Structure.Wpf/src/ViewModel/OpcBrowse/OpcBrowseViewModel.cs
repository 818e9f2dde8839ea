/*
 * Drives the OPC server browse dialog. The constructor starts a background enumeration of COM DA
 * 2.0 servers, first on localhost and then on every DCOM host the enumerator reports, and fills
 * Hosts as results arrive. Host and server rows write the shared SelectedServer when they are
 * selected, and a non-null SelectedServer enables SelectCommand. Select and Cancel both set a
 * cancel flag before calling the caller's action, so no further hosts or servers are added after
 * the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZENBERA.Shared.Wpf.Commands;
using ZENBERA.Shared.Wpf.Mvvm;
using Opc;
using OpcCom;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.OpcBrowse;

public sealed class OpcBrowseViewModel : NotifyPropertyChanged {
    #region Fields

    /// <summary>
    /// Set by Cancel and read after every await in the enumeration. It does not interrupt a query
    /// that is already running; it only stops that query's results from being added.
    /// </summary>
    private bool _isCanceled;

    #endregion

    #region Public properties

    public ObservableCollection<HostViewModel> Hosts {
        get;
        private set;
    }

    /// <summary>
    /// Written by ServerViewModel and cleared by HostViewModel. It raises no change notification.
    /// </summary>
    public ServerViewModel SelectedServer {
        get;
        set;
    }

    public Action SelectAction {
        get;
        set;
    }

    public Action CancelAction {
        get;
        set;
    }

    #endregion

    #region Commands

    public ICommand SelectCommand {
        get;
        private set;
    }

    public ICommand CancelCommand {
        get;
        private set;
    }

    #endregion

    #region Constructors

    public OpcBrowseViewModel() {
        // Stwórz kolekcję hostów
        Hosts = [];
        // Stwórz polecenia
        SelectCommand = new DelegateCommand(ExecuteSelect, CanSelect);
        CancelCommand = new DelegateCommand(ExecuteCancel, CanCancel);
        // Uruchom wyszukiwanie serwerów OPC
        OpcServersListBuilderAsync();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Runs fire-and-forget from the constructor. Each enumerator call runs on the thread pool, and
    /// every collection change goes through the application dispatcher, so the bound collections
    /// change only on the UI thread. Remote hosts are queried one after another, so one slow host
    /// delays all later ones.
    /// </summary>
    private async void OpcServersListBuilderAsync() {
        // Sprawdź dostępność serwerów DA na hoście localhost
        var enumerator = new ServerEnumerator();
        var localhostViewModel = new HostViewModel("localhost", this);
        var opcAvailableServers =
            await Task.Run(() => enumerator.GetAvailableServers(Specification.COM_DA_20));
        if (_isCanceled) return;
        // Dodaj HostViewModel dla localhost
        Application.Current.Dispatcher.Invoke(() => Hosts.Add(localhostViewModel));
        // Dla każdego znalezionego serwera utwórz ServerViewModel & dodaj do HostViewModel
        if (null != opcAvailableServers)
            foreach (var server in opcAvailableServers) {
                var localServerViewModel = new ServerViewModel((Opc.Da.Server)server, this);
                Application.Current.Dispatcher.Invoke(() => localhostViewModel.Servers.Add(localServerViewModel));
            }

        // Pozyskaj dostępne hosty DCOM-a, dla których możliwy będzie przegląd serwerów OPC
        var hostNames = await Task.Run(() => enumerator.EnumerateHosts());
        // The localhost row is added even when no local servers were found. A null host list ends
        // the enumeration without adding any remote rows.
        if (_isCanceled || null == hostNames) return;
        var hosts = new List<HostViewModel>();
        foreach (var hostName in hostNames) {
            var hostViewModel = new HostViewModel(hostName, this);
            hosts.Add(hostViewModel);
            Application.Current.Dispatcher.Invoke(() => Hosts.Add(hostViewModel));
        }

        // Pozyskaj serwery każdego znalezionego hosta i dodaj je do modelu
        foreach (var host in hosts) {
            var hostServers = await Task.Run(() => {
                try {
                    return enumerator.GetAvailableServers(Specification.COM_DA_20, host.Host, null);
                } catch (Exception) {
                    return null;
                }
            });
            if (_isCanceled) return;
            if (null == hostServers) continue;
            foreach (var server in hostServers) {
                var serverViewModel = new ServerViewModel((Opc.Da.Server)server, this);
                Application.Current.Dispatcher.Invoke(() => host.Servers.Add(serverViewModel));
            }
        }
    }

    public void Cancel() {
        _isCanceled = true;
    }

    private void ExecuteSelect(object parameter) {
        Cancel();
        SelectAction?.Invoke();
    }

    private bool CanSelect(object parameter) {
        return null != SelectedServer;
    }

    private void ExecuteCancel(object parameter) {
        Cancel();
        CancelAction?.Invoke();
    }

    private bool CanCancel(object parameter) {
        return true;
    }

    #endregion
}
