using System.Collections.ObjectModel;
using Shared.MvvmHelpers;

namespace DataAccess.OpcBrowse.ViewModel;

/// <summary>
/// Represents view model that holds information about host and available OPC COM Data Access Servers on this host.
/// </summary>
public sealed class HostViewModel : ViewModelBase {
	#region Properties

	/// <summary>
	/// Name of the host.
	/// </summary>
	public string Host { get; private set; }

	/// <summary>
	/// List of available OPC COM Data Access Servers on the host.
	/// </summary>
	public ObservableCollection<ServerViewModel> Servers { get; private set; }

	/// <summary>
	/// Flag that determines if this host is selected or not.
	/// </summary>
	public bool IsSelected {
		get => _isSelected;
		set {
			SetValue(ref _isSelected, value);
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
		Servers = new ObservableCollection<ServerViewModel>();
	}

	#endregion

	#region Private fields

	private bool _isSelected;
	private OpcBrowseViewModel _opcBrowseViewModel;

	#endregion
}
