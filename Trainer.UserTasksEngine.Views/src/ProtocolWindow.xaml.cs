/*
 * Binds the given view model as data context, then ShowWindow opens the window modelessly under
 * the main window and returns it.
 */
namespace Trainer.UserTasksEngine.Views
{
  using System.Windows;
  using Trainer.UserTasksEngine.ViewModel;


  /// <summary>
  /// Логика взаимодействия для ProtocolWindow.xaml
  /// </summary>
  public partial class ProtocolWindow : Window
  {
    public ProtocolWindow(ProtocolViewModel viewModel)
    {
      // Set before InitializeComponent so XAML bindings resolve against the view model when
      // created.
      DataContext = viewModel;

      this.InitializeComponent();
    }


    public static ProtocolWindow ShowWindow(ProtocolViewModel viewModel)
    {
      var window = new ProtocolWindow(viewModel) {Owner = Application.Current.MainWindow};
      // Show returns immediately, unlike ShowDialog.
      window.Show();
      
      return window;
    }


    private void CloseClickHandler(object sender, RoutedEventArgs e)
    {
      this.Close();
    }
  }
}
