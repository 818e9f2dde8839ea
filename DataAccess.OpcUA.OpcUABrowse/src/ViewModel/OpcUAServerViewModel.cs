using Shared.MvvmHelpers;

namespace DataAccess.OpcUA.OpcUABrowse.ViewModel;

/// <summary>
/// Represents view model of an OPC UA server found by discovery.
/// </summary>
public sealed class OpcUAServerViewModel : ViewModelBase {
	/// <summary>
	/// Application name of the server.
	/// </summary>
	public string Name { get; }

	/// <summary>
	/// Endpoint URL of the server.
	/// </summary>
	public string ServerUrl { get; }

	public OpcUAServerViewModel(string name, string serverUrl) {
		Name = name;
		ServerUrl = serverUrl;
	}
}
