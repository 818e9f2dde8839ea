/*
 * Opens a modal dialog that edits a copy of OPC UA connection details and writes the values back
 * to the original view model only when the dialog is saved.
 */
using DataAccess.OpcUA.OpcUAConnection.Wpf.ViewModel;
using System.Windows;

namespace DataAccess.OpcUA.OpcUAConnection.Wpf.View;

/// <summary>
/// Interaction logic for EditorOpcUAConnectionDetailsView.xaml
/// </summary>
public partial class EditorOpcUAConnectionDetailsView : Window
{
    public EditorOpcUAConnectionDetailsView(EditorOpcUAConnectionDetailsViewModel viewModel)
    {
        // Setting DialogResult closes the modal window and decides what ShowDialog returns.
        viewModel.SaveAction = () => DialogResult = true;
        viewModel.CancelAction = () => DialogResult = false;

        DataContext = viewModel;

        InitializeComponent();
    }

    public static void Edit(OpcUAConnectionDetailsViewModel viewModel)
    {
        // Editing a copy means cancelling leaves the original connection unchanged.
        EditorOpcUAConnectionDetailsViewModel editViewModel = new(viewModel.ConnectionDetails.Copy());

        EditorOpcUAConnectionDetailsView view = new(editViewModel)
        {
            Owner = Application.Current.MainWindow
        };

        if (view.ShowDialog() == true)
        {
            // This goes through the property setters, so a changed ServerUrl starts a new
            // namespace fetch when the view model is used in the editor.
            viewModel.CopyFrom(editViewModel);
        }
    }
}
