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

    /// <summary>
    /// The clicked form or item takes the keyboard focus, so that its key bindings (Delete, arrows, Ctrl+C/V, F2, Ctrl+G) reach it.
    /// </summary>
    private void FocusOnMouseDown(object sender, MouseButtonEventArgs e)
    {
        ((UIElement)sender).Focus();
    }
}
