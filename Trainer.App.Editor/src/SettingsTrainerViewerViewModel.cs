/*
 * Edits the viewer's settings file, which sits in the same folder as the viewer executable.
 * ReopenSettingsViewer loads TrainerViewerSettings from that folder when the executable exists. It
 * then rebuilds one ScreenViewModel per connected monitor, all sharing the loaded settings object,
 * and raises a change for every property. Each setter writes straight into the settings and saves
 * at once. Until settings are loaded, the string getters return empty strings and every setter
 * does nothing. StartForm is stored by name and resolved against NoWindowForms, which callers
 * supply through SetNoWindowsForms.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Shared.MvvmHelpers;
using Trainer.Model.Form.Interface;
using Trainer.Settings;
using Screen = System.Windows.Forms.Screen;

namespace Trainer.App.Editor;

/// <summary>
/// ViewModel для отображения настроек проигрывателя
/// </summary>
public sealed class SettingsTrainerViewerViewModel : ViewModelBase
{
    /// <summary>
    /// Starts empty, so ViewerBindingExist is false until ReopenSettingsViewer receives the path of
    /// a file that exists.
    /// </summary>
    private string _viewerExecutablePath = string.Empty;
    private TrainerViewerSettings _settingsViewer;
    private ObservableCollection<IFormViewModel> _noWindowForms;

    public ObservableCollection<IFormViewModel> NoWindowForms
    {
        get => _noWindowForms;
        private set => SetValue(ref _noWindowForms, value);
    }

    /// <summary>
    /// File.Exists is checked on every read, so deleting the executable after the settings load
    /// makes DebugMode and StartForm behave as if nothing were loaded.
    /// </summary>
    public bool ViewerBindingExist => File.Exists(_viewerExecutablePath);
    public bool SettingsViewerExist => _settingsViewer != null;

    public bool DebugMode
    {
        get => ViewerBindingExist && SettingsViewerExist && _settingsViewer.DebugMode;
        set
        {
            if (ViewerBindingExist && SettingsViewerExist)
            {
                _settingsViewer.DebugMode = value;

                TrainerViewerSettings.Save(_settingsViewer);
            }
        }
    }

    public IFormViewModel StartForm
    {
        get
        {
            // Only the name is kept in the settings; the getter returns the first form in
            // NoWindowForms with that name, or null when there is no match, e.g. when the list is
            // still empty.
            if (ViewerBindingExist && SettingsViewerExist && !string.IsNullOrEmpty(_settingsViewer.StartForm))
            {
                var startForm = NoWindowForms.FirstOrDefault(e => e.Name == _settingsViewer.StartForm);
                if (startForm != null)
                    return startForm;
            }
            return null;
        }
        set
        {
            // Assigning null leaves the stored start form unchanged rather than clearing it.
            if (ViewerBindingExist && SettingsViewerExist && value != null)
            {
                _settingsViewer.StartForm = value.Name;

                TrainerViewerSettings.Save(_settingsViewer);
            }
        }
    }

    public ObservableCollection<ScreenViewModel> Screens { get; }

    public string LogicsViewExecutablePath
    {
        // The string properties only check that settings are loaded, not that the executable still
        // exists.
        get => _settingsViewer?.LogicsViewExecutable ?? string.Empty;
        set
        {
            if (_settingsViewer != null && _settingsViewer.LogicsViewExecutable != value)
            {
                _settingsViewer.LogicsViewExecutable = value;
                OnPropertyChanged(nameof(LogicsViewExecutablePath));

                TrainerViewerSettings.Save(_settingsViewer);
            }
        }
    }

    public string Username
    {
        get => _settingsViewer?.Username ?? string.Empty;
        set
        {
            if (_settingsViewer != null && _settingsViewer.Username != value)
            {
                _settingsViewer.Username = value;
                OnPropertyChanged(nameof(Username));

                TrainerViewerSettings.Save(_settingsViewer);
            }
        }
    }

    public string Password
    {
        get => _settingsViewer?.Password ?? string.Empty;
        set
        {
            if (_settingsViewer != null && _settingsViewer.Password != value)
            {
                _settingsViewer.Password = value;
                OnPropertyChanged(nameof(Password));

                TrainerViewerSettings.Save(_settingsViewer);
            }
        }
    }

    public string TorleriaOfflineEstimationFilesPath
    {
        get => _settingsViewer?.TorleriaOfflineEstimationFilesPath ?? string.Empty;
        set
        {
            if (_settingsViewer != null && _settingsViewer.TorleriaOfflineEstimationFilesPath != value)
            {
                _settingsViewer.TorleriaOfflineEstimationFilesPath = value;
                OnPropertyChanged(nameof(TorleriaOfflineEstimationFilesPath));

                TrainerViewerSettings.Save(_settingsViewer);
            }
        }
    }

    public string TorleriaUserEventsFileName
    {
        get => _settingsViewer?.TorleriaUserEventsFileName ?? string.Empty;
        set
        {
            if (_settingsViewer != null && _settingsViewer.TorleriaUserEventsFileName != value)
            {
                _settingsViewer.TorleriaUserEventsFileName = value;
                OnPropertyChanged(nameof(TorleriaUserEventsFileName));

                TrainerViewerSettings.Save(_settingsViewer);
            }
        }
    }
    public ICommand SelectLogicsViewFileCommand { get; set; }
    public ICommand SelectOfflineEstimationFilesPathCommand { get; set; }

    public SettingsTrainerViewerViewModel(string viewerExecutablePath)
    {
        // Both collections must exist before ReopenSettingsViewer, because RebuildScreens clears
        // Screens and StartForm searches NoWindowForms.
        NoWindowForms = new ObservableCollection<IFormViewModel>();
        Screens = new ObservableCollection<ScreenViewModel>();

        SelectLogicsViewFileCommand = new ViewCommand(SelectLogicsViewFile, CanSelectLogicsViewFile);
        // This command has no CanExecute check, so it stays enabled without settings; the
        // TorleriaOfflineEstimationFilesPath setter then ignores the chosen folder.
        SelectOfflineEstimationFilesPathCommand = new ViewCommand(SelectOfflineEstimationFilesPath);

        ReopenSettingsViewer(viewerExecutablePath);
    }

    public void SetNoWindowsForms(ObservableCollection<IFormViewModel> noWindowForms)
    {
        // A null argument becomes an empty collection, so the FirstOrDefault call in the StartForm
        // getter never runs on null.
        NoWindowForms = noWindowForms ?? new ObservableCollection<IFormViewModel>();
    }

    public void ReopenSettingsViewer(string viewerExecutablePath)
    {
        _viewerExecutablePath = viewerExecutablePath;
        // When the new path does not exist, the previously loaded settings and screens are kept,
        // but DebugMode and StartForm become inactive because they also check ViewerBindingExist.
        if (ViewerBindingExist)
        {
            // The settings file name comes from TrainerViewerSettings.SettingsFile and is placed
            // in the executable's directory.
            var settingsViewerPath = Path.Combine(Path.GetDirectoryName(viewerExecutablePath), TrainerViewerSettings.SettingsFile);
            _settingsViewer = TrainerViewerSettings.Open(settingsViewerPath, true);

            RebuildScreens();
            // An empty property name tells WPF bindings that every property may have changed, so
            // the whole settings view re-reads after the reload.
            OnPropertyChanged(string.Empty);
        }
    }
    private void RebuildScreens()
    {
        // Screens are rebuilt so that each ScreenViewModel points at the newly loaded settings
        // object; monitors with no entry get one added to that object.
        Screens.Clear();
        foreach (var screen in Screen.AllScreens)
        {
            var viewModelScreen = new ScreenViewModel(screen, _settingsViewer);
            Screens.Add(viewModelScreen);
        }
    }


    private void SelectLogicsViewFile(object parameter)
    {
        // The current path is passed in as the starting point. The result is applied only if the
        // file exists, so a result that names no existing file leaves the setting as it was.
        var logicsViewExePath = Trainer.InputDialogs.StandartDialogs.WindowsDialogs.SelectFileToOpen(LogicsViewExecutablePath, "Logics.View.exe", "Исполняемый файл Logics.View|Logics.View.exe", 1);

        if (File.Exists(logicsViewExePath))
        {
            LogicsViewExecutablePath = logicsViewExePath;
        }
    }
    private bool CanSelectLogicsViewFile(object parameter)
    {
        // Disabled until a settings file is loaded, since the setter would otherwise ignore the
        // choice.
        return SettingsViewerExist;
    }

    private void SelectOfflineEstimationFilesPath()
    {
        // Создаем экземпляр FolderBrowserDialog
        using var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();

        // Устанавливаем владельца окна
        var owner = new System.Windows.Forms.NativeWindow();
        // The NativeWindow wraps the WPF main window's handle so that the WinForms dialog can use
        // it as its owner.
        owner.AssignHandle(new System.Windows.Interop.WindowInteropHelper(System.Windows.Application.Current.MainWindow).Handle);

        // Открываем диалоговое окно
        if (folderBrowserDialog.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
        {
            TorleriaOfflineEstimationFilesPath = folderBrowserDialog.SelectedPath;
        }

        // ReleaseHandle detaches the wrapper from the handle; it does not close the main window.
        owner.ReleaseHandle();
    }
}
