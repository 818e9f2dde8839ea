/*
 * Coordinates the main window: holds the open connection clients, forwards menu and toolbar
 * commands to the selected one, and keeps AgentSettings in step with the files opened and saved.
 * The constructor reads the settings from the host, builds the recent-file list and reopens every
 * file from the previous session through OpenClient. Opening and creating both go through
 * AddClient, which adds the client and selects it. Every open or save ends in
 * NewFileConnectionCreatedHandler, which records the path and writes the settings out, and closing
 * a client removes it and drops its path from the session list.
 */
using ZENBERA.Agents.App.AppSettings;
using ZENBERA.Agents.App.Models;
using ZENBERA.Agents.App.Views;
using ZENBERA.Shared.JsonHelpers;
using ZENBERA.Shared.Services.RecentList;
using ZENBERA.Shared.StandardDialogs;
using ZENBERA.Shared.Wpf.Commands;
using ZENBERA.Shared.Wpf.Mvvm;
using Microsoft.Extensions.Options;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Trainer.MQ.Connection;

namespace ZENBERA.Agents.App.ViewModels;

public sealed class MainViewModel : NotifyPropertyChanged
{
    /// <summary>
    /// Backs SelectedClient; every forwarding command checks it for null, so with nothing selected
    /// those commands are disabled and do nothing.
    /// </summary>
    ClientViewModel _selectedClient;
    readonly AgentSettings _appSettings;

    public ObservableCollection<ClientViewModel> Clients
    {
        get;
        private set;
    }
    public ClientViewModel SelectedClient
    {
        get
        { return _selectedClient; }
        set { SetValue(() => _selectedClient = value); }
    }

    public ObservableCollection<RecentItemViewModel> RecentList { get; private set; }
    public Action CloseAction { get; set; }

    #region Commands

    public ICommand NewClientCommand { get; private set; }
    public ICommand OpenClientCommand { get; private set; }
    public ICommand SaveClientCommand { get; private set; }
    public ICommand SaveAsClientCommand { get; private set; }
    public ICommand SaveAllClientsCommand { get; private set; }
    public ICommand ShowPropertiesCommand { get; private set; }
    public ICommand ShutdownCommand { get; private set; }
    public ICommand RunAgentCommand { get; private set; }
    public ICommand StopAgentCommand { get; private set; }
    public ICommand AutoCreateItemsCommand { get; private set; }

    #endregion

    public MainViewModel()
    {
        // Settings come from the application's service container; a missing registration stops
        // construction here instead of failing later on a null _appSettings.
        var appSettings = App.Current.GetService<IOptions<AgentSettings>>();
        if (appSettings == null)
        {
            throw new InvalidOperationException("appSettings is null");
        }
        _appSettings = appSettings.Value;
        Clients = new ObservableCollection<ClientViewModel>();

        NewClientCommand = new DelegateCommand(NewClientExecute, CanNewClient);
        OpenClientCommand = new DelegateCommand(OpenClientExecute, CanOpenClient);
        SaveClientCommand = new DelegateCommand(SaveClientExecute, CanSaveClient);
        SaveAsClientCommand = new DelegateCommand(SaveAsClientExecute, CanSaveAsClient);
        SaveAllClientsCommand = new DelegateCommand(SaveAllClientsExecute, CanSaveAllClients);
        ShowPropertiesCommand = new DelegateCommand(ShowPropertiesExecute, CanShowProperties);
        ShutdownCommand = new DelegateCommand(ShutdownExecute, CanShutdown);
        RunAgentCommand = new DelegateCommand(RunAgentCommandExecute, RunAgentCommandCanExecute);
        StopAgentCommand = new DelegateCommand(StopAgentCommandExecute, StopAgentCommandCanExecute);
        AutoCreateItemsCommand = new DelegateCommand(AutoCreateItemsExecute, CanAutoCreateItems);

        // Static hook: recent-list entries call back into OpenClient through it, so any later
        // assignment from another instance would redirect them all.
        RecentItemViewModel.Open = OpenClient;

        RecentList = new ObservableCollection<RecentItemViewModel>(_appSettings.RecentList.Select(e => new RecentItemViewModel(e)));

        // Each reopened file passes through NewFileConnectionCreatedHandler, which adds only paths
        // not already listed, so this list is not changed while it is enumerated; paths whose file
        // no longer exists are skipped by OpenClient.
        foreach (var path in _appSettings.PrevSessionFiles)
        {
            OpenClient(path);
        }
    }


    /// <summary>
    /// Rebuilds the bound collection from the settings so its order matches AddRecentFile, newest
    /// first.
    /// </summary>
    void RefreshRecentList()
    {
        RecentList.Clear();
        foreach (var e in _appSettings.RecentList)
        {
            RecentList.Add(new RecentItemViewModel(e));
        }
    }

    /// <summary>
    /// Runs after every open or save: StructurePath becomes what OpenClientExecute hands the file
    /// dialog next time, the path joins the session list once, moves to the top of the recent list,
    /// RecentList is rebuilt and the settings are written to AgentSettings.json.
    /// </summary>
    public void NewFileConnectionCreatedHandler(string filePath)
    {
        _appSettings.StructurePath = filePath;
        if (!_appSettings.PrevSessionFiles.Contains(filePath))
        {
            _appSettings.PrevSessionFiles.Add(filePath);
        }
        _appSettings.AddRecentFile(filePath);
        RefreshRecentList();
        JsonSerializator.SerializeWrapper(_appSettings, "AgentSettings.json");
    }

    /// <summary>
    /// A client made here has no FilePath yet, so it is in neither the session list nor the recent
    /// list until it is saved.
    /// </summary>
    private void NewClientExecute(object parameter)
    {
        ConnectionDetails connection = EditClientWindow.ShowWindow(new EditClientViewModel());
        if (connection != null)
        {
            var client = AddClient(new ConnectionClient(connection));
            client.Monitor.Add(client.Structure); //запуск мониторинга для нового клиента 
        }
    }
    private bool CanNewClient(object parameter)
    {
        return true;
    }

    private void OpenClientExecute(object parameter)
    {
        var filePath = WindowsDialogs.SelectFileToOpen(_appSettings.StructurePath, string.Empty, "Файл клиента|*.client");
        if (!string.IsNullOrEmpty(filePath))
        {
            OpenClient(filePath);
        }
    }
    private bool CanOpenClient(object parameter)
    {
        return true;
    }

    private void SaveClientExecute(object parameter)
    {
        if (SelectedClient != null)
        {
            SelectedClient.SaveClientCommand.Execute(parameter);
            // FilePath is read after the save runs, so the path the client holds at that point is
            // the one recorded.
            if (!string.IsNullOrEmpty(SelectedClient.FilePath))
                NewFileConnectionCreatedHandler(SelectedClient.FilePath);
        }
    }
    private bool CanSaveClient(object parameter)
    {
        return SelectedClient != null && SelectedClient.SaveClientCommand.CanExecute(parameter);
    }

    private void SaveAsClientExecute(object parameter)
    {
        if (SelectedClient != null)
        {
            SelectedClient.SaveAsClientCommand.Execute(parameter);
            if (!string.IsNullOrEmpty(SelectedClient.FilePath))
                NewFileConnectionCreatedHandler(SelectedClient.FilePath);
        }
    }
    private bool CanSaveAsClient(object parameter)
    {
        return SelectedClient != null && SelectedClient.SaveAsClientCommand.CanExecute(parameter);
    }

    /// <summary>
    /// Only clients without a FilePath are handled: the user is asked per connection address, and a
    /// Yes saves the client and records its new path. Clients already bound to a file are left as
    /// they are.
    /// </summary>
    private void SaveAllClientsExecute(object parameter)
    {
        foreach (var c in Clients)
        {
            if (string.IsNullOrEmpty(c.FilePath))
            {
                if (MessageBox.Show($"Сохранить подключение {c.Agent.RequesterConnectionDetails.Address}?", "Сохранение", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (c.SaveClientCommand != null && c.SaveClientCommand.CanExecute(parameter))
                    {
                        c.SaveClientCommand.Execute(parameter);
                        if (!string.IsNullOrEmpty(c.FilePath))
                            NewFileConnectionCreatedHandler(c.FilePath);
                    }
                }
            }
        }
    }
    private bool CanSaveAllClients(object parameter)
    {
        return Clients.Any();
    }

    private void ShowPropertiesExecute(object parameter)
    {
        if (SelectedClient != null)
        {
            SelectedClient.ShowPropertiesCommand.Execute(parameter);
        }
    }
    private bool CanShowProperties(object parameter)
    {
        return SelectedClient != null && SelectedClient.ShowPropertiesCommand.CanExecute(parameter);
    }

    private void ShutdownExecute(object parameter)
    {
        CloseAction?.Invoke();
    }
    private bool CanShutdown(object parameter)
    {
        // CloseAction is set from outside; until it is, Shutdown stays disabled.
        return CloseAction != null;
    }

    /// <summary>
    /// Run, Stop and AutoCreateItems only forward to the selected client's own commands, so whether
    /// they are enabled follows that client's state.
    /// </summary>
    private void RunAgentCommandExecute(object parameter)
    {
        if (SelectedClient != null)
        {
            SelectedClient.Agent.RunAgentCommand.Execute(parameter);
        }
    }
    private bool RunAgentCommandCanExecute(object parameter)
    {
        return SelectedClient != null && SelectedClient.Agent.RunAgentCommand.CanExecute(parameter);
    }

    private void StopAgentCommandExecute(object parameter)
    {
        if (SelectedClient != null)
        {
            SelectedClient.Agent.StopAgentCommand.Execute(parameter);
        }
    }
    private bool StopAgentCommandCanExecute(object parameter)
    {
        return SelectedClient != null && SelectedClient.Agent.StopAgentCommand.CanExecute(parameter);
    }

    private void AutoCreateItemsExecute(object parameter)
    {
        if (SelectedClient != null)
        {
            SelectedClient.AutoCreateItemsCommand.Execute(parameter);
        }
    }
    private bool CanAutoCreateItems(object parameter)
    {
        return SelectedClient != null && SelectedClient.AutoCreateItemsCommand.CanExecute(parameter);
    }

    /// <summary>
    /// Unsubscribes before removing so the closed view model keeps no handler pointing back here;
    /// the settings are rewritten only when the path was in the session list, so closing a
    /// never-saved client writes nothing.
    /// </summary>
    void Client_ClosedEvent(object sender, EventArgs e)
    {
        if (sender is ClientViewModel client)
        {
            client.ClosedEvent -= Client_ClosedEvent;
            Clients.Remove(client);
            if (_appSettings.PrevSessionFiles.Remove(client.FilePath))
            {
                JsonSerializator.SerializeWrapper(_appSettings, "AgentSettings.json");
            }
        }
    }

    /// <summary>
    /// Добавление подключения и соответствующих ему переменных.
    /// </summary>
    /// <param name="connectionClient"></param>
    private ClientViewModel AddClient(ConnectionClient connectionClient)
    {
        // Adds the wrapper, hooks ClosedEvent so Client_ClosedEvent can remove it later, and makes
        // it the selected client that the forwarding commands act on; NewClientExecute uses the
        // returned instance to start monitoring.
        var clientViewModel = new ClientViewModel(connectionClient);
        Clients.Add(clientViewModel);
        clientViewModel.ClosedEvent += Client_ClosedEvent;
        SelectedClient = clientViewModel;
        return clientViewModel;
    }

    private void OpenClient(string filePath)
    {
        // A missing file or a null deserialization result leaves nothing opened. Loading passes
        // ConnectionClient.SharedKnownTypes to the deserializer, then records the path and starts
        // the agent at once without asking, including for files reopened at startup.
        if (File.Exists(filePath))
        {
            var loadedConnectionClient = JsonSerializator.Deserialize<ConnectionClient>(filePath, ConnectionClient.SharedKnownTypes);
            if (loadedConnectionClient != null)
            {
                var client = AddClient(loadedConnectionClient);
                client.FilePath = filePath;
                NewFileConnectionCreatedHandler(filePath);
                client.Agent.RunAgentCommand.Execute(null);
            }
        }
    }

}
