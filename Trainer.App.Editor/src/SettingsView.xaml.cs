/*
 * Hosts the settings dialog: it binds the given SettingsViewModel and shows the dialog modally
 * over the application's main window.
 */
using System.Windows;

namespace Trainer.App.Editor;

/// <summary>
/// Логика взаимодействия для SettingsView.xaml
/// </summary>
public partial class SettingsView : Window
{
    public SettingsView(SettingsViewModel viewModel)
    {
        // DataContext is set before InitializeComponent, so the XAML bindings resolve against the
        // view model as soon as they are created.
        DataContext = viewModel;

        InitializeComponent();
    }

    public static SettingsView ShowDialog(SettingsViewModel viewModel)
    {
        var view = new SettingsView(viewModel)
        {
            Owner = Application.Current.MainWindow
        };

        // ShowDialog blocks until the user closes the window, so the returned view is already
        // closed.
        view.ShowDialog();

        return view;
    }
}
