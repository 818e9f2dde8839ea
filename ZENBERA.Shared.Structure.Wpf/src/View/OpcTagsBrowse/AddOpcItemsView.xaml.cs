/*
 * Dialog for picking tags from an OPC server. It builds its own browse view model from the server
 * and exposes it through ViewModel, so the caller can reach it after ShowDialog returns.
 */
using ZENBERA.Shared.OPC;
using ZENBERA.Shared.Structure.Wpf.ViewModel.OpcTagsBrowse;
using System.Windows;

namespace ZENBERA.Shared.Structure.Wpf.View.OpcTagsBrowse
{
    public partial class AddOpcItemsView : Window
    {
        public OpcTagsBrowseStructureViewModel ViewModel { get; }

		public AddOpcItemsView(OpcServer server)
        {
            ViewModel = new OpcTagsBrowseStructureViewModel(server);
            // Save and cancel in the view model close the dialog by setting DialogResult.
            ViewModel.SaveAction = () =>
            {
                DialogResult = true;
            };
            ViewModel.CancelAction = () =>
            {
                DialogResult = false;
            };
            DataContext = ViewModel;
            InitializeComponent();
        }
    }
}
