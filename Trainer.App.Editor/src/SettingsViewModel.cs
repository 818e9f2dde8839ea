/*
 * Edits the editor's own settings and owns a nested view model for the viewer's settings. Changing
 * the viewer executable path saves the editor settings and reloads the viewer settings from the
 * new executable's folder.
 */
using System.IO;
using System.Windows.Input;
using Shared.MvvmHelpers;
using Trainer.Settings;

namespace Trainer.App.Editor;

/// <summary>
/// ViewModel для отображения настроек Editor
/// </summary>
public sealed class SettingsViewModel : ViewModelBase
{
    /// <summary>
    /// The field initializer runs before the constructor body, so the settings are already loaded
    /// when the constructor passes ViewerExecutablePath on.
    /// </summary>
    private TrainerEditorSettings _settings = TrainerEditorSettings.Open();

    public string ViewerExecutablePath
    {
        get => _settings.ViewerExecutable;
        set
        {
            if (_settings.ViewerExecutable != value)
            {
                _settings.ViewerExecutable = value;
                OnPropertyChanged(nameof(ViewerExecutablePath));

                TrainerEditorSettings.Save(_settings);

                // SettingsTrainerViewer must already exist here; it is created in the constructor,
                // and only the setter reaches this line.
                SettingsTrainerViewer.ReopenSettingsViewer(_settings.ViewerExecutable);
            }
        }
    }
    public SettingsTrainerViewerViewModel SettingsTrainerViewer { get; private set; }


    public ICommand SelectViewerFileCommand { get; set; }

    public SettingsViewModel()
    {
        SelectViewerFileCommand = new ViewCommand(SelectViewerFile, CanSelectViewerFile);

        SettingsTrainerViewer = new SettingsTrainerViewerViewModel(ViewerExecutablePath);
    }

    private void SelectViewerFile(object parameter)
    {
        var viewerExePath = Trainer.InputDialogs.StandartDialogs.WindowsDialogs.SelectFileToOpen(ViewerExecutablePath, "Trainer.App.*.exe", "Исполняемый файл Viewer|Trainer.App.*.exe", 1);

        if (File.Exists(viewerExePath))
        {
            // Only a file that exists is accepted; going through the property setter triggers the
            // save and the reload of the viewer settings.
            ViewerExecutablePath = viewerExePath;
        }
    }
    private bool CanSelectViewerFile(object parameter)
    {
        return true;
    }
}
