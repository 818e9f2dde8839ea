using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Opc;
using OpcCom;
using Shared.MvvmHelpers;
using Server = Opc.Da.Server;

namespace DataAccess.OpcBrowse.ViewModel;

/// <summary>
/// Represents view model that holds list of available OPC COM Data Access Servers.
/// </summary>
public sealed class OpcBrowseViewModel : ViewModelBase {
	#region Properties

	/// <summary>
	/// List of available hosts with OPC COM Data Access Servers.
	/// </summary>
	public ObservableCollection<HostViewModel> Hosts { get; private set; }

	/// <summary>
	/// Selected OPC Server.
	/// </summary>
	public ServerViewModel SelectedServer {
		get => _selectedServer;
		set {
			SetValue(ref _selectedServer, value);
		}
	}

	/// <summary>
	/// Action to call when Server was selected.
	/// </summary>
	public Action SelectAction { get; set; }

	/// <summary>
	/// Action to call when Cancel was pressed.
	/// </summary>
	public Action CancelAction { get; set; }

	#endregion

	#region Commands

	public ICommand SelectCommand { get; private set; }
	public ICommand CancelCommand { get; private set; }

	#endregion

	#region Constructors

	public OpcBrowseViewModel()
	{
		Hosts = new ObservableCollection<HostViewModel>();

		// Create commands
		SelectCommand = new ViewCommand(ExecuteSelect, CanSelect);
		CancelCommand = new ViewCommand(ExecuteCancel, CanCancel);

		OpcServersListBuilderAsync();
	}

	private async void OpcServersListBuilderAsync()
	{
		var enumerator = new ServerEnumerator();

		// Add local host to the list
		var localhostViewModel = new HostViewModel("localhost", this);
		Application.Current.Dispatcher.Invoke(() => Hosts.Add(localhostViewModel));

		// Get all local OPC servers and add them to local host list
		var localServers = await Task.Run(() => enumerator.GetAvailableServers(Specification.COM_DA_20));
		foreach (var localServer in localServers)
		{
			var localServerViewModel = new ServerViewModel((Server)localServer, this);
			Application.Current.Dispatcher.Invoke(() => localhostViewModel.Servers.Add(localServerViewModel));
			if (_isCanceled)
			{
				return;
			}
		}

		// Get remote hosts
		var hosts = await Task.Run(enumerator.EnumerateHosts);
		var hostViewModels = new List<HostViewModel>();
		foreach (var host in hosts)
		{
			// Create remote host view model
			var hostViewModel = new HostViewModel(host, this);
			Application.Current.Dispatcher.Invoke(() => Hosts.Add(hostViewModel));
			hostViewModels.Add(hostViewModel);
		}

		// Get all remote OPC servers and add them to the appropriate remote host list
		foreach (var host in hostViewModels)
		{
			// Get all remote OPC servers on specified host
			var remoteServers = await Task.Run(() =>
			{
				try
				{
					return enumerator.GetAvailableServers(Specification.COM_DA_20, host.Host, null);
				}
				catch (Exception)
				{
					// Host is unreachable or denies access, skip it
					return null;
				}
			});
			if (remoteServers == null)
			{
				continue;
			}
			foreach (var remoteServer in remoteServers)
			{
				var serverViewModel = new ServerViewModel((Server)remoteServer, this);
				Application.Current.Dispatcher.Invoke(() => host.Servers.Add(serverViewModel));
				if (_isCanceled)
				{
					return;
				}
			}
		}
	}

	#endregion

	#region Private fields

	private ServerViewModel _selectedServer;
	private bool _isCanceled;

	#endregion

	#region Public and private methods

	public void Cancel()
	{
		_isCanceled = true;
	}

	private void ExecuteSelect(object parameter)
	{
		Cancel();

		// Raise SelectAction
		SelectAction?.Invoke();
	}

	private bool CanSelect(object parameter)
	{
		return SelectedServer != null;
	}

	private void ExecuteCancel(object parameter)
	{
		Cancel();

		// Raise CancelAction
		CancelAction?.Invoke();
	}

	private bool CanCancel(object parameter)
	{
		return true;
	}

	#endregion
}
