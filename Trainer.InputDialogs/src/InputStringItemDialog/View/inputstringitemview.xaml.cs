/*
 * Window for the name dialog that also offers an element choice: it hooks the view model's
 * CloseAction to set DialogResult true, which closes the modal window and makes ShowDialog return
 * true.
 */
using System.ComponentModel;
using System.Windows;
using Trainer.InputDialogs.InputStringItemDialog.ViewModel;

namespace Trainer.InputDialogs.InputStringItemDialog.View
{
	/// <summary>
	/// InputStringItemView.xaml
	/// </summary>
	public partial class InputStringItemView : Window
	{
		public InputStringItemView(InputStringItemViewModel viewModel)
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
