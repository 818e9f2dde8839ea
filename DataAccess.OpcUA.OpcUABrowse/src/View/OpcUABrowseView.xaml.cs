using System.Windows;
using DataAccess.OpcUA.OpcUABrowse.ViewModel;

namespace DataAccess.OpcUA.OpcUABrowse.View;

/// <summary>
/// Interaction logic for OpcUABrowseView.xaml
/// </summary>
public partial class OpcUABrowseView : Window {
	public OpcUABrowseView(OpcUABrowseViewModel viewModel) {
		viewModel.SelectAction = () => DialogResult = true;
		viewModel.CancelAction = () => DialogResult = false;
		DataContext = viewModel;
		InitializeComponent();
	}

	/// <summary>
	/// Browses the discovery server of a host for OPC UA servers.
	/// </summary>
	/// <returns>The selected server or null if no server was selected.</returns>
	public static OpcUAServerViewModel Browse() {
		var viewModel = new OpcUABrowseViewModel();
		_ = viewModel.RefreshAsync();
		var view = new OpcUABrowseView(viewModel) {
			Owner = Application.Current.MainWindow
		};
		return view.ShowDialog() is true ? viewModel.SelectedServer : null;
	}
}
