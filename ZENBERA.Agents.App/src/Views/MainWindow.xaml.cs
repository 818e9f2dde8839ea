/*
 * Main window bound to a MainViewModel; before it closes, every client still open is stopped and
 * offered a save of unsaved changes.
 */
using ZENBERA.Agents.App.ViewModels;

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ZENBERA.Agents.App.Views
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		MainViewModel _viewModel = new MainViewModel();

		public MainWindow()
		{
			_viewModel.CloseAction = () => { Close(); };
			DataContext = _viewModel;
			InitializeComponent();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			foreach(ClientViewModel clientVM in _viewModel.Clients)
			{
				// Clients closed through their own command were already stopped and checked, so
				// they are skipped and prompt only once.
				if(clientVM.IsClosed == false)
				{
					clientVM.Stop();
					clientVM.CheckChanged();
				}
			}
			base.OnClosing(e);
		}
	}
}
