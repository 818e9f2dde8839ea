/*
 * When the window closes, a Yes/No prompt offers to save if ChangedCollector reports changes, and
 * the save command runs only if it can execute. The OPC provider and the view model are then
 * stopped whatever the answer, and the close itself is never cancelled here.
 */
using ZENBERA.Server.Settings.Wpf.ViewModel;
using ZENBERA.Shared.Requests;
using ZENBERA.Shared.Services.ChangedMonitor;
using ZENBERA.Server.Service.App.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using System.Windows;
using System.Windows.Controls;

namespace ZENBERA.Server.Service.App.Views;

public partial class MainWindow : Window {
  private MainViewModel _viewModel = new();

  public MainWindow() {
    // A close requested by the view model still passes through OnClosing, so the save prompt
    // applies there too.
    _viewModel.CloseAction = () => this.Close();
    DataContext = _viewModel;
    InitializeComponent();
  }

  protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
    if(ChangedCollector.Instance.HasChanged && MessageBox.Show("Имеются несохраненные изменения. Сохранить?", "Сохранить", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {
      if(_viewModel.SaveStructureCommand.CanExecute(null))
        _viewModel.SaveStructureCommand.Execute(null);
    }

    ZENBERA.Shared.OPC.OpcProvider.Stop();
    _viewModel.Stop();

    base.OnClosing(e);
  }
}
