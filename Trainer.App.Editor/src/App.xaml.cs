/*
 * Creates and shows the editor's main window once base startup has run.
 */
using System.Windows;

namespace Trainer.App.Editor;

public partial class App : Application
{
    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        MainWindow = new MainWindow();
        MainWindow.Show();
    }
}
