using DataAccess.OpcConnection;
using Shared.MvvmHelpers;
using Server = Opc.Da.Server;

namespace DataAccess.OpcBrowse.ViewModel;

/// <summary>
/// Represents view model of OPC COM Data Access Server.
/// </summary>
public sealed class ServerViewModel : ViewModelBase {
	#region Properties

	/// <summary>
	/// Underlying OPC COM Data Access Server.
	/// </summary>
	public Server Server { get; private set; }

	/// <summary>
	/// Name of the host, where OPC COM Data Access Server is located.
	/// </summary>
	public string Host => OpcConnectionDetails.GetHostName(Server);

	/// <summary>
	/// OPC Progid that identifies OPC COM Data Access Server on the host.
	/// </summary>
	public string ProgId => OpcConnectionDetails.GetServerName(Server);

	/// <summary>
	/// Flag that determines if this server is selected or not.
	/// </summary>
	public bool IsSelected {
		get => _isSelected;
		set {
			SetValue(ref _isSelected, value);
			if (_isSelected)
			{
				_opcBrowseViewModel.SelectedServer = this;
			}
		}
	}

	#endregion

	#region Constructors

	public ServerViewModel(Server server, OpcBrowseViewModel opcBrowseViewModel) {
		Server = server;
		_opcBrowseViewModel = opcBrowseViewModel;
	}

	#endregion

	#region Private fields

	private bool _isSelected;
	private OpcBrowseViewModel _opcBrowseViewModel;

	#endregion
}
