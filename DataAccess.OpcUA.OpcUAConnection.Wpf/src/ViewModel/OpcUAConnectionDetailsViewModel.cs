using DataAccess.OpcUA.OpcUAClient;
using DataAccess.OpcUA.OpcUAConnection.Wpf.View;
using Opc.Ua;
using Shared.MvvmHelpers;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Trainer.Model.ViewModel;

namespace DataAccess.OpcUA.OpcUAConnection.Wpf.ViewModel;

/// <summary>
/// The data model of the OPC UA connection.
/// </summary>
public sealed class OpcUAConnectionDetailsViewModel : ViewModelBase
{
    #region Fields

    private OpcUAConnectionDetails _opcConnection;
    private bool _isFetchingNamespaces;
    private bool _opcUaServerIsNotAvailable;
    private string? _selectedNamespace;
    private CancellationTokenSource? _cancellationTokenSource;
    private Task? _currentFetchTask;

    #endregion

    #region Properties

    /// <summary>
    /// The server URL.
    /// </summary>
    public string ServerUrl
    {
        get
        {
            return _opcConnection.ServerUrl;
        }
        set
        {
            if (value != _opcConnection.ServerUrl)
            {
                _opcConnection.ServerUrl = value;
                OnPropertyChanged(nameof(ServerUrl));

                if (BaseViewModel.UsedInEditor)
                {
                    _ = Task.Factory.StartNew(NewFetchNamespaceTableStartAsync);
                }
            }
        }
    }

    /// <summary>
    /// The index of the namespace.
    /// </summary>
    public int NamespaceIndex
    {
        get
        {
            return _opcConnection.NamespaceIndex;
        }
        set
        {
            _opcConnection.NamespaceIndex = value;
            OnPropertyChanged(nameof(NamespaceIndex));
        }
    }

    public ObservableCollection<string> Namespaces { get; private set; }

    public string? SelectedNamespace
    {
        get
        {
            return _selectedNamespace;
        }
        set
        {
            _selectedNamespace = value;
            OnPropertyChanged(nameof(SelectedNamespace));

            if (_selectedNamespace != null)
            {
                NamespaceIndex = Namespaces.IndexOf(_selectedNamespace);
            }
        }
    }

    /// <summary>
    /// <see langword="true" />, if the namespaces will fetched, <see langword="false" /> otherwise.
    /// </summary>
    public bool IsFetchingNamespaces
    {
        get
        {
            return _isFetchingNamespaces;
        }
        set
        {
            _isFetchingNamespaces = value;
            OnPropertyChanged(nameof(IsFetchingNamespaces));
        }
    }

    /// <summary>
    /// Set <see langword="true" />, if the OPC UA server has send an error message, <see  langword="false" /> otherwise.
    /// </summary>
    public bool OpcUaServerIsNotAvailable
    {
        get
        {
            return _opcUaServerIsNotAvailable;
        }
        set
        {
            _opcUaServerIsNotAvailable = value;
            OnPropertyChanged(nameof(OpcUaServerIsNotAvailable));
        }
    }

    /// <summary>
    /// <see langword="true" /> if the connection is anonymous, <see langword="false" /> otherwise.
    /// </summary>
    public bool IsAnonymous
    {
        get
        {
            return _opcConnection.IsAnonymous;
        }
        set
        {
            _opcConnection.IsAnonymous = value;
            OnPropertyChanged(nameof(IsAnonymous));
        }
    }

    /// <summary>
    /// The user name if the connection is not anonymous.
    /// </summary>
    public string UserName
    {
        get
        {
            return _opcConnection.UserName;
        }
        set
        {
            _opcConnection.UserName = value;
            OnPropertyChanged(nameof(UserName));
        }
    }

    /// <summary>
    /// The password if the connection is not anonymous.
    /// </summary>
    public string Password
    {
        get
        {
            return _opcConnection.Password;
        }
        set
        {
            _opcConnection.Password = value;
            OnPropertyChanged(nameof(Password));
        }
    }

    /// <summary>
    /// <see langword="true" /> to use the security of the server, <see langword="false" /> otherwise.
    /// </summary>
    public bool UseSecurity
    {
        get
        {
            return _opcConnection.UseSecurity;
        }
        set
        {
            _opcConnection.UseSecurity = value;
            OnPropertyChanged(nameof(UseSecurity));
        }
    }

    /// <summary>
    /// The session timeout.
    /// </summary>
    public int SessionTimeout
    {
        get
        {
            return _opcConnection.SessionTimeout;
        }
        set
        {
            if (value > 60)
            {
                _opcConnection.SessionTimeout = 60;
            }
            else if (value < 1)
            {
                _opcConnection.SessionTimeout = 1;
            }
            else
            {
                _opcConnection.SessionTimeout = value;
            }

            OnPropertyChanged(nameof(SessionTimeout));
        }
    }

    /// <summary>
    /// Gets the OPC UA connection details.
    /// </summary>
    public OpcUAConnectionDetails ConnectionDetails
    {
        get
        {
            return _opcConnection;
        }
    }

    /// <summary>
    /// Eine Command, das Fenster oder einen Editor öffnet, 
    /// </summary>
    public ICommand? EditOpcConnectionCommand { get; set; }

    #endregion

    #region Constructors

    /// <summary>
    /// Creates a new instance of the <see cref="OpcUAConnectionDetailsViewModel"/> class.
    /// </summary>
    public OpcUAConnectionDetailsViewModel()
    {
        _opcConnection = new OpcUAConnectionDetails();
        Init();
    }

    /// <summary>
    /// Creates a new instance of the <see cref="OpcUAConnectionDetailsViewModel"/> class.
    /// </summary>
    /// <param name="opcConnection">The connection to the OPC UA server to connect.</param>
    public OpcUAConnectionDetailsViewModel(OpcUAConnectionDetails opcConnection)
    {
        _opcConnection = opcConnection;
        Init();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    private void Init()
    {
        Namespaces = new ObservableCollection<string>();
        EditOpcConnectionCommand = new ViewCommand(ExecuteEditOpcConnection, CanEditOpcConnection);

        // Startet automatisch eine Anforderung, um die Namespaces beim creieren der ViewModel nicht zu Blockieren.
        if (BaseViewModel.UsedInEditor)
        {
            _ = Task.Factory.StartNew(NewFetchNamespaceTableStartAsync);
        }
    }

    /// <summary>
    /// Holt die namespaces vom OPC UA Server. Holt die namespaces vom OPC UA Server. 
    /// Jeder Versuch über diese Methode einen neue Anforderung zu Stellen werden alle laufenden 
    /// Anforderungen beendet und anschließend eine neue gestartet.
    /// </summary>
    private async Task NewFetchNamespaceTableStartAsync()
    {
        try
        {
            if (_cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested)
            {
                await _cancellationTokenSource.CancelAsync();
                _cancellationTokenSource = null;
            }
        }
        catch (ObjectDisposedException)
        {
            _cancellationTokenSource = null;
        }
        catch
        {
            return;
        }

        if (_currentFetchTask != null)
        {
            await _currentFetchTask;
        }

        _currentFetchTask = Task.Factory.StartNew(FetchNamespaceTableAsync).Unwrap();
    }

    /// <summary>
    /// Holt die namespaces vom OPC UA Server.
    /// </summary>
    private async Task FetchNamespaceTableAsync()
    {
        IsFetchingNamespaces = true;

        CancellationTokenSource cancellationTokenSource = _cancellationTokenSource = new();

        try
        {
            OpcUAClientConnection client = new(_opcConnection);
            await client.ConnectAsync(cancellationTokenSource.Token);

            string[]? namespaces = client.CurrentSession.NamespaceUris.ToArray();

            if (namespaces != null && namespaces.Length > 0)
            {
                await Application.Current.Dispatcher.BeginInvoke(() =>
                {
                    Namespaces.Clear();
                    foreach (string item in namespaces)
                    {
                        Namespaces.Add(item);
                    }
                });

                await Application.Current.Dispatcher.BeginInvoke(() =>
                {
                    if (Namespaces.Count > NamespaceIndex)
                    {
                        SelectedNamespace = Namespaces[NamespaceIndex];
                    }
                    else
                    {
                        SelectedNamespace = Namespaces.FirstOrDefault();
                    }
                });

                OpcUaServerIsNotAvailable = false;
            }

            client.Disconnect();
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception)
        {
            OpcUaServerIsNotAvailable = true;
        }
        // Because there is a disposing, no using statement should be used.
        finally
        {
            cancellationTokenSource.Dispose();
        }

        IsFetchingNamespaces = false;
    }

    internal void CopyFrom(EditorOpcUAConnectionDetailsViewModel source)
    {
        ServerUrl = source.ServerUrl;
        IsAnonymous = source.IsAnonymous;
        UserName = source.UserName;
        Password = source.Password;
        UseSecurity = source.UseSecurity;
        SessionTimeout = source.SessionTimeout;
    }

    private void ExecuteEditOpcConnection(object? parameter)
    {
        EditorOpcUAConnectionDetailsView.Edit(this);
    }

    private bool CanEditOpcConnection(object? parameter)
    {
        return true;
    }

    #endregion
}
