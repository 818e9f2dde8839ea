/*
 * Modal OPC browse dialog; Select and Cancel in the view model set DialogResult, and every close
 * also calls Cancel on the view model.
 */
using ZENBERA.Shared.Structure.Wpf.ViewModel.OpcBrowse;
using System.ComponentModel;
using System.Windows;

namespace ZENBERA.Shared.Structure.Wpf.View.OpcBrowse
{
	public partial class OpcBrowseView : Window
	{
		private OpcBrowseViewModel _viewModel;
		public OpcBrowseView(OpcBrowseViewModel viewModel)
		{
			_viewModel = viewModel;
			viewModel.SelectAction = () =>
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

		/// <summary>
		/// This runs on every close, including after Select, so Cancel is always called.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			_viewModel.Cancel();
			base.OnClosing(e);
		}
	}
}
