using System.Windows;
using System.Windows.Input;

namespace Trainer.App.Editor;

/// <summary>
/// Логика взаимодействия для MainWindow.xaml
/// </summary>
public partial class MainWindow : Window
{
    private MainViewModel? _viewModel = null;

    public MainWindow()
    {
        _viewModel = new MainViewModel();
        DataContext = _viewModel;

        InitializeComponent();
    }

    private void ProcessKeys(object sender, KeyEventArgs e)
    {
        _viewModel.IsMultiSelected = Keyboard.IsKeyDown(Key.LeftCtrl);
    }
}
