/*
 * Provides sample settings for the editor's settings view: a fixed viewer executable path, a
 * select-file command set to ViewCommand.ClampCan, and a nested trainer-viewer sample built with
 * that path.
 */
using Shared.MvvmHelpers;
using System.Windows.Input;

namespace Trainer.App.Editor.Design;

public sealed class SettingsViewModelDesign
{
    public string ViewerExecutablePath { get; set; }
    public SettingsTrainerViewerViewModelDesign SettingsTrainerViewer { get; private set; }

    public ICommand SelectViewerFileCommand { get; set; }

    public SettingsViewModelDesign()
    {
        ViewerExecutablePath = @"C:\Viewer\Trainer.App.Viewer.exe";

        SelectViewerFileCommand = ViewCommand.ClampCan;

        SettingsTrainerViewer = new SettingsTrainerViewerViewModelDesign(ViewerExecutablePath);
    }
}
