using DataAccess.OpcUA.OpcUABrowse.View;
using DataAccess.OpcUA.OpcUABrowse.ViewModel;
using Shared.MvvmHelpers;
using System;
using System.Windows.Input;

namespace DataAccess.OpcUA.OpcUAConnection.Wpf.ViewModel;

/// <summary>
/// The data model to edit the OPC UA connection.
/// </summary>
public sealed class EditorOpcUAConnectionDetailsViewModel : ViewModelBase
{
    #region Fields

    private OpcUAConnectionDetails _opcConnection;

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
            _opcConnection.ServerUrl = value;
            OnPropertyChanged(nameof(ServerUrl));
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

    public Action? SaveAction { get; set; }

    public Action? CancelAction { get; set; }

    /// <summary>
    /// The command to open the browse view.
    /// </summary>
    public ICommand OpcBrowseCommand { get; private set; }

    public ICommand SaveCommand { get; private set; }

    public ICommand CancelCommand { get; private set; }

    #endregion

    #region Constructors

    /// <summary>
    /// Creates a new instance of the <see cref="EditorOpcUAConnectionDetailsViewModel"/> class.
    /// </summary>
    public EditorOpcUAConnectionDetailsViewModel()
    {
        _opcConnection = new OpcUAConnectionDetails();

        Init();
    }

    /// <summary>
    /// Creates a new instance of the <see cref="EditorOpcUAConnectionDetailsViewModel"/> class.
    /// </summary>
    /// <param name="opcConnection">The OPC UA connection, which shall be
    /// edited.</param>
    public EditorOpcUAConnectionDetailsViewModel(OpcUAConnectionDetails opcConnection)
    {
        _opcConnection = opcConnection;

        Init();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Initializes the view model.
    /// </summary>
    private void Init()
    {
        OpcBrowseCommand = new ViewCommand(ExecuteOpcBrowse, CanOpcBrowse);
        SaveCommand = new ViewCommand(ExecuteSave, CanSave);
        CancelCommand = new ViewCommand(ExecuteCancel, CanCancel);
    }

    private void CopyFrom(EditorOpcUAConnectionDetailsViewModel source)
    {
        ServerUrl = source.ServerUrl;
        IsAnonymous = source.IsAnonymous;
        UserName = source.UserName;
        Password = source.Password;
        UseSecurity = source.UseSecurity;
        SessionTimeout = source.SessionTimeout;
    }

    private void ExecuteOpcBrowse(object? parameter)
    {
        OpcUAServerViewModel? selectedServer = OpcUABrowseView.Browse();

        if (selectedServer != null)
        {
            ServerUrl = selectedServer.ServerUrl;
        }
    }

    private bool CanOpcBrowse(object? parameter)
    {
        return true;
    }

    private void ExecuteSave(object? parameter)
    {
        SaveAction?.Invoke();
    }

    private bool CanSave(object? parameter)
    {
        return true;
    }

    private void ExecuteCancel(object? parameter)
    {
        CancelAction?.Invoke();
    }

    private bool CanCancel(object? parameter)
    {
        return true;
    }

    #endregion
}
