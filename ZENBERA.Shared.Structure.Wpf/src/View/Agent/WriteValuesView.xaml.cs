/*
 * Shows a WriteValuesViewModel in a modal window owned by the main window. The view model closes
 * the window through the OK and Cancel actions wired in the constructor.
 */
using ZENBERA.Shared.Structure.Wpf.ViewModel.Agent;
using System.Windows;

namespace ZENBERA.Shared.Structure.Wpf.View.Agent
{
  public partial class WriteValuesView : Window
  {
    public WriteValuesView(WriteValuesViewModel viewModel)
    {
      // Assigning DialogResult closes a window shown with ShowDialog, so these actions end the
      // dialog with a yes or no result.
      viewModel.OKAction = () => DialogResult = true;
      viewModel.CancelAction = () => DialogResult = false;
      DataContext = viewModel;
      InitializeComponent();
    }

    /// <summary>
    /// Показать окно с заданным view model
    /// </summary>
    /// <param name="viewModel"></param>
    public static void Show(WriteValuesViewModel viewModel)
    {
      new WriteValuesView(viewModel)
      {
        Owner = Application.Current.MainWindow,
      }.ShowDialog();
    }
  }
}
