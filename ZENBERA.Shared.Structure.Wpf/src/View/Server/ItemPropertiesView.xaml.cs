/*
 * Modal dialog for editing one item's properties: the view model's save and cancel actions set
 * DialogResult, which closes the window and tells the caller whether to apply the edits.
 */
using ZENBERA.Shared.Structure.Wpf.ViewModel.Server;
using System.Windows;

namespace ZENBERA.Shared.Structure.Wpf.View.Server
{
    public partial class ItemPropertiesView : Window
    {
        public ItemPropertiesView(ItemPropertiesViewModel viewModel)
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
