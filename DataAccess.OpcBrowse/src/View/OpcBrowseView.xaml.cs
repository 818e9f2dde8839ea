using System.ComponentModel;
using System.Windows;
using DataAccess.OpcBrowse.ViewModel;

namespace DataAccess.OpcBrowse.View;

/// <summary>
/// Interaction logic for OpcBrowseView.xaml
/// </summary>
public partial class OpcBrowseView : Window {
	#region Private fields

	private readonly OpcBrowseViewModel _viewModel;

	#endregion

	#region Constructors

	public OpcBrowseView(OpcBrowseViewModel viewModel) {
		_viewModel = viewModel;
		viewModel.SelectAction = () => {
			DialogResult = true;
		};
		viewModel.CancelAction = () => {
			DialogResult = false;
		};
		DataContext = viewModel;
		InitializeComponent();
	}

	#endregion

	#region Public and private methods

	protected override void OnClosing(CancelEventArgs e) {
		_viewModel.Cancel();
		base.OnClosing(e);
	}

	/// <summary>
	/// Browses local and remote network for OPC COM Data Access Servers.
	/// </summary>
	/// <returns>Return object representing previously selected OPC COM server or null if no server was selected.</returns>
	public static ServerViewModel Browse()
	{
		// Create OpcBrowseViewModel
		var opcBrowseViewModel = new OpcBrowseViewModel();

		// Create OpcBrowseView
		var opcBrowseView = new OpcBrowseView(opcBrowseViewModel)
		{
			Owner = Application.Current.MainWindow
		};

		// Show OpcBrowseView and return it
		var dialogResult = opcBrowseView.ShowDialog();
		if (dialogResult is true)
		{
			return opcBrowseViewModel.SelectedServer;
		}

		return null;
	}

	#endregion
}
