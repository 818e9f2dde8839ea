/*
 * Modal dialog for an OPC group's properties, closed through the view model's save and cancel
 * actions, which set DialogResult for the caller.
 */
using ZENBERA.Shared.Structure.Wpf.ViewModel.Server;
using System.Windows;

namespace ZENBERA.Shared.Structure.Wpf.View.Server
{

    public partial class OpcGroupPropertiesView : Window
    {
        public OpcGroupPropertiesView(OpcGroupPropertiesViewModel viewModel)
        {
            viewModel.SaveAction = () =>
            {
                DialogResult = true;
            };
            viewModel.CancelAction = () =>
            {
                DialogResult = false;
            };
            // DataContext is assigned before InitializeComponent so the XAML bindings find the
            // view model as soon as they are created.
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
