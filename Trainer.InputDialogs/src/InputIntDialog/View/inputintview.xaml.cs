/*
 * Window for the whole-number dialog: it hooks the view model's CloseAction to set DialogResult
 * true, which closes the modal window with a positive result.
 */
using System.ComponentModel;
using System.Windows;
using Trainer.InputDialogs.InputIntDialog.ViewModel;

namespace Trainer.InputDialogs.InputIntDialog.View
{
	public partial class InputIntView : Window
	{
		public InputIntView(InputIntViewModel viewModel)
		{
			viewModel.CloseAction = new Action(() =>
			{
				DialogResult = true;
			});
			
			DataContext = viewModel;

			InitializeComponent();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
		}
	}
}
