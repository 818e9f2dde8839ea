/*
 * Builds fixed sample data so the trainer-viewer settings view can be laid out without a running
 * application. The constructor creates one black 1920x500 form. It adds the form to NoWindowForms
 * and also assigns it to StartForm, so the start-form selection points at an item that is in the
 * list. It then fills sample paths and credentials and adds four placeholder screens. Both
 * existence flags are constant true.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Shared.MvvmHelpers;
using Trainer.App.Editor.Interfaces;
using Trainer.Model.Form.Interface;
using Trainer.Model.Form.ViewModel;

namespace Trainer.App.Editor.Design;

public sealed class SettingsTrainerViewerViewModelDesign
{
    public ObservableCollection<IFormViewModel> NoWindowForms { get; private set; }

    public bool ViewerBindingExist => true;
    public bool SettingsViewerExist => true;

    public bool DebugMode { get; set; }
    public IFormViewModel StartForm { get; set; }
    public ObservableCollection<IScreenViewModel> Screens { get; }
    public string LogicsViewExecutablePath { get; set; }
    
    public string Username { get; set; }
    public string Password { get; set; }
    public string TorleriaOfflineEstimationFilesPath { get; set; }
    public string TorleriaUserEventsFileName { get; set; }

    public ICommand SelectLogicsViewFileCommand { get; set; }
    public ICommand SelectOfflineEstimationFilesPathCommand { get; set; }
    
    public SettingsTrainerViewerViewModelDesign(string viewerExecutablePath)
    {
        NoWindowForms = new ObservableCollection<IFormViewModel>();
        Screens = new ObservableCollection<IScreenViewModel>();

        // CanExecute returns SettingsViewerExist, which is always true here, so anything bound to
        // this command shows as enabled.
        SelectLogicsViewFileCommand = new ViewCommand(SelectLogicsViewFile, CanSelectLogicsViewFile);
        SelectOfflineEstimationFilesPathCommand = ViewCommand.ClampCan;

        BaseFormViewModel form = new()
        {
            Name = "Form1",
            FormColor = System.Windows.Media.Colors.Black,
            FormWidth = 1920,
            FormHeight = 500,
            Expanded = true
        };

        NoWindowForms.Add(form);
        StartForm = form;
        
        LogicsViewExecutablePath = @"C:\Logics\Logics.View.exe";
        Username = "operator";
        Password = "operator";
        TorleriaOfflineEstimationFilesPath = @"C:\Logics\Protocols\";
        TorleriaUserEventsFileName = @"C:\Logics\Protocols\Events.dat";

        // Each pass uses the parameterless screen constructor, which gives four identical
        // 1920x1080 entries named DISPLAY.
        for (int i = 0; i < 4; i++)
        {
            ScreenViewModelDesign screen = new();
            Screens.Add(screen);
        }
    }

    private void SelectLogicsViewFile()
    {
    }

    private bool CanSelectLogicsViewFile()
    {
        return SettingsViewerExist;
    }
}
