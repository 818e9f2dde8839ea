/*
 * Shows a modal dialog bound to a given settings view model, which closes the window through
 * CloseCallback.
 */
using ZENBERA.Server.Settings.Wpf.ViewModel;
using System.Windows;

namespace ZENBERA.Server.Service.App.Views;

public partial class ServerSettingsWindow : Window {
  public DAServerSettingsViewModel ViewModel { get; private set; }

  public ServerSettingsWindow(DAServerSettingsViewModel viewModel) {
    ViewModel = viewModel;
    ViewModel.CloseCallback = this.Close;
    DataContext = ViewModel;
    InitializeComponent();
  }

  public static void ShowSettings(DAServerSettingsViewModel viewModel) {
    ServerSettingsWindow settingsWindow = new ServerSettingsWindow(viewModel) {
      Owner = App.Current.MainWindow
    };

    // Blocks until the dialog is closed; Owner ties it to the main window.
    settingsWindow.ShowDialog();
  }
}
