/*
 * Modal dialog that edits a connection through an EditClientViewModel and, when the user confirms,
 * hands back the edited connection details.
 */
using ZENBERA.Agents.App.ViewModels;

using System.Windows;
using System.Windows.Controls;

using Trainer.MQ.Connection;

namespace ZENBERA.Agents.App.Views
{
	/// <summary>
	/// Interaction logic for EditClientWindow.xaml
	/// </summary>
	public partial class EditClientWindow : Window
	{
		public EditClientViewModel ViewModel { get; private set; }
		public EditClientWindow(EditClientViewModel viewModel)
		{
			ViewModel = viewModel;
			// Setting DialogResult to true closes the modal window and makes ShowDialog return
			// true, so the view model's OK command ends the dialog.
			ViewModel.CloseAction = () => { DialogResult = true; };
			DataContext = ViewModel;
			InitializeComponent();
		}

		public static ConnectionDetails? ShowWindow(EditClientViewModel viewModel)
		{
			EditClientWindow editClientWindow = new EditClientWindow(viewModel);
			editClientWindow.Owner = App.Current.MainWindow;
			// Closing the window any other way leaves DialogResult unset, so null is returned and
			// the caller keeps its old settings.
			if(editClientWindow.ShowDialog() == true)
			{
				return viewModel.Connection.GetConnectionDetails();
			}
			return null;
		}
	}
}
