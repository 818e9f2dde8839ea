/*
 * Dialog for adding items from an agent's sources. It creates its own browse view model from the
 * agent, gives it the window's dispatcher, and closes through its save and cancel actions.
 */
using ZENBERA.Agent;
using ZENBERA.Shared.Structure.Wpf.ViewModel.DaBrowse;
using System.ComponentModel;
using System.Windows;

namespace ZENBERA.Shared.Structure.Wpf.View.DaBrowse
{
    public partial class AddAgentItemsView : Window
    {
        public DaBrowseStructureViewModel ViewModel { get; }
		public AddAgentItemsView(DAAgent agent)
        {
            ViewModel = new DaBrowseStructureViewModel(agent);
            ViewModel.SaveAction = () =>
            {
                DialogResult = true;
            };
            ViewModel.CancelAction = () =>
            {
                DialogResult = false;
            };
            // Dispatcher.Invoke is handed over so the view model can run work on this window's UI
            // thread.
            ViewModel.DispatcherInvoke = Dispatcher.Invoke;
            DataContext = ViewModel;
            InitializeComponent();
        }

		/// <summary>
		/// Cancel runs on every close, whether the user saved or canceled.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if(ViewModel != null) 
			{
				ViewModel.Cancel();
			}
			base.OnClosing(e);
		}
	}
}
