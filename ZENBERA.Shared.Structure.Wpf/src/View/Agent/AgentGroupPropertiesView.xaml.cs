/*
 * Modal dialog for an agent group's properties; the view model's save and cancel actions set
 * DialogResult, closing the window.
 */
using ZENBERA.Shared.Structure.Wpf.ViewModel.Agent;
using System.Windows;

namespace ZENBERA.Shared.Structure.Wpf.View.Agent
{
    public partial class AgentGroupPropertiesView : Window
    {
        public AgentGroupPropertiesView(AgentGroupPropertiesViewModel viewModel)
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
