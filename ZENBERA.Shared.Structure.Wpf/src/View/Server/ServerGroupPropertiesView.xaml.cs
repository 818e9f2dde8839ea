/*
 * Modal dialog for a server group's properties; the view model's save and cancel actions set
 * DialogResult, closing the window.
 */
using ZENBERA.Shared.Structure.Wpf.ViewModel.Server;
using System.Windows;

namespace ZENBERA.Shared.Structure.Wpf.View.Server
{
	public partial class ServerGroupPropertiesView : Window
	{
		public ServerGroupPropertiesView(GroupPropertiesViewModel viewModel)
		{
			viewModel.SaveAction = () => 
			{
				DialogResult = true;
			};
			viewModel.CancelAction = () => 
			{
				DialogResult = false;
			};
			DataContext = viewModel;
			InitializeComponent();
		}
	}
}
