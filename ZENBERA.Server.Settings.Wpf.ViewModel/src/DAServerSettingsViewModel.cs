/*
 * Loads the server's settings from the options system, lets them be edited and writes each group
 * back to its own JSON file on save. The constructor reads each IOptions value once and keeps
 * those objects. The router and broker objects go to their own child view models, while
 * DaServerUrl edits the stored server settings directly. Saving serializes the three kept objects
 * and then invokes the close callback once.
 */
using System;
using System.Windows.Input;
using ZENBERA.RabbitMQ.Trends.ConnectionDetails;
using ZENBERA.RabbitMQ.Trends.ConnectionDetails.Wpf.ViewModel;
using ZENBERA.Shared.JsonHelpers;
using ZENBERA.Shared.Wpf.Commands;
using Microsoft.Extensions.Options;
using Trainer.MQ;

namespace ZENBERA.Server.Settings.Wpf.ViewModel;

public sealed class DAServerSettingsViewModel : Shared.Wpf.Mvvm.NotifyPropertyChanged
{
    /// <summary>
    /// When this is null, saving still writes the files but does not close anything.
    /// </summary>
    public Action? CloseCallback { get; set; }
    
    public RouterViewModel RouterComponent { get; private set; }
    public RabbitMqConnectionDetailsViewModel RabbitMq { get; private set; }
    public string DaServerUrl
    {
        // There is no separate copy of the address: the getter and setter use the stored settings
        // object, which is what the save command serializes.
        get => _serverSettings.DaServerUrl;
        set
        {
            _serverSettings.DaServerUrl = value;
            OnPropertyChanged(nameof(DaServerUrl));
        }
    }

    public ICommand SaveSettingsCommand { get; private set; }
    
    private readonly RabbitMqConnectionDetails _rabbitMq;
    private readonly Trainer.MQ.Router _router;

    private readonly ServerSettings _serverSettings;

    public DAServerSettingsViewModel(
        IOptions<RabbitMqConnectionDetails> rabbitMq,
        IOptions<Trainer.MQ.Router> router,
        IOptions<ServerSettings> serverSettings)
    {
        // Each argument is checked just before its Value is read, so a null argument throws before
        // any later option is read.
        if (rabbitMq == null)
        {
            throw new ArgumentNullException("DAServerSettingsViewModel argument 'rabbitMq' must be not null");
        }
        
        _rabbitMq = rabbitMq.Value;

        if (router == null)
        {
            throw new ArgumentNullException("DAServerSettingsViewModel argument 'router' must be not null");
        }
        
        _router = router.Value;

        if (serverSettings == null)
        {
            throw new ArgumentNullException("DAServerSettingsViewModel argument 'serverSettings' must be not null");
        }
        
        _serverSettings = serverSettings.Value;

        RouterComponent = new RouterViewModel(_router);
        RabbitMq = new RabbitMqConnectionDetailsViewModel(_rabbitMq);
        
        SaveSettingsCommand = new DelegateCommand(SaveSettingsCommandExecute, SaveSettingsCommandCanExecute);
    }

    private void SaveSettingsCommandExecute(object parameter)
    {
        JsonSerializator.SerializeWrapper(_router, "Router.json");
        JsonSerializator.SerializeWrapper(_rabbitMq, "RabbitMqConnectionDetails.json");
        JsonSerializator.SerializeWrapper(_serverSettings, "ServerSettings.json");
        
        CloseCallback?.Invoke();
        
        // Clearing the callback after invoking it means that a repeated save writes the files
        // again without invoking the callback a second time.
        CloseCallback = null;
    }

    private bool SaveSettingsCommandCanExecute(object parameter)
    {
        // This always returns true, so the save command is never disabled.
        return true;
    }
}
