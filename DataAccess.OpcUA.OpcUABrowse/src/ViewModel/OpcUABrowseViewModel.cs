using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Opc.Ua;
using Shared.MvvmHelpers;

namespace DataAccess.OpcUA.OpcUABrowse.ViewModel;

/// <summary>
/// Represents view model that holds the OPC UA servers found by the discovery server of a host.
/// </summary>
public sealed class OpcUABrowseViewModel : ViewModelBase {
	/// <summary>
	/// Port of the local discovery server of a host.
	/// </summary>
	public const int DiscoveryPort = 4840;

	private string _host = "localhost";
	private OpcUAServerViewModel _selectedServer;

	/// <summary>
	/// Host whose servers are listed.
	/// </summary>
	public string Host {
		get => _host;
		set => SetValue(ref _host, value);
	}

	/// <summary>
	/// Servers found on the host.
	/// </summary>
	public ObservableCollection<OpcUAServerViewModel> Servers { get; } = new ObservableCollection<OpcUAServerViewModel>();

	public OpcUAServerViewModel SelectedServer {
		get => _selectedServer;
		set => SetValue(ref _selectedServer, value);
	}

	public Action SelectAction { get; set; }
	public Action CancelAction { get; set; }

	public ICommand RefreshCommand { get; }
	public ICommand SelectCommand { get; }
	public ICommand CancelCommand { get; }

	public OpcUABrowseViewModel() {
		RefreshCommand = new ViewCommand(_ => _ = RefreshAsync(), _ => true);
		SelectCommand = new ViewCommand(_ => SelectAction?.Invoke(), _ => SelectedServer != null);
		CancelCommand = new ViewCommand(_ => CancelAction?.Invoke(), _ => true);
	}

	/// <summary>
	/// Lists the servers that the discovery server of <see cref="Host"/> knows; none if it can't be reached.
	/// </summary>
	public async Task RefreshAsync() {
		Servers.Clear();
		SelectedServer = null;
		string host = Host;
		var servers = await Task.Run(() => FindServers(host));
		foreach (var server in servers) {
			Servers.Add(server);
		}
	}

	private static List<OpcUAServerViewModel> FindServers(string host) {
		var servers = new List<OpcUAServerViewModel>();
		try {
			using var client = DiscoveryClient.Create(new Uri($"opc.tcp://{host}:{DiscoveryPort}"));
			foreach (var application in client.FindServers(null)) {
				foreach (var url in application.DiscoveryUrls) {
					servers.Add(new OpcUAServerViewModel(application.ApplicationName?.Text, url));
				}
			}
		}
		catch (Exception e) {
			Utils.LogError(e, host);
		}

		return servers;
	}
}
