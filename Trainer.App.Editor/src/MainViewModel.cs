/*
 * Opening or creating a project first drops the loaded bindings and points the project directory
 * at the file's folder. SetProject then ties the view service to the project's connection,
 * remembers the file in the editor settings, and rebuilds the tree, tabs and selection. Form view
 * models open and close tabs through the weak events bus. Selection in the tree is kept in
 * SelectedEntities, from which SelectedItems and SelectedGroups are derived. Commands that need a
 * project stay disabled until one is set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;
using DataAccess.CommonBinding;
using DataAccess.ViewService;
using Shared.CustomProgress.ViewModel;
using Shared.MvvmHelpers;
using Shared.Other;
using Trainer.Helpers;
using Trainer.InputDialogs.StandartDialogs;
using Trainer.Model;
using Trainer.Model.Form.Interface;
using Trainer.Model.Interface;
using Trainer.Model.Project;
using Trainer.Model.Project.Interface;
using Trainer.Model.Project.ViewModel;
using Trainer.Model.ViewModel;
using Trainer.OPC.CSV;
using Trainer.Settings;
using Trainer.Settings.Common;

namespace Trainer.App.Editor;

/// <summary>
/// Главная ViewModel окна Editor: проект, дерево, вкладки форм и команды меню.
/// </summary>
public sealed class MainViewModel : ViewModelBase, IEditorMainViewModel
{
    /// <summary>
    /// In the dialog filter's "description|pattern" form.
    /// </summary>
    private const string ProjectFilter = "Файл проекта тренажера (*.project)|*.project";

    /// <summary>
    /// Read once at construction; written back whenever a project is set or a CSV file is imported.
    /// </summary>
    private readonly TrainerEditorSettings _settings = TrainerEditorSettings.Open();
    /// <summary>
    /// Form view models raise their requests to open or close a tab through this bus.
    /// </summary>
    private readonly WeakEventsBus _eventsBus = new WeakEventsBus();
    private ModelProject? _project;
    private BaseViewModel? _currentOpenedProject;
    private BaseViewModel _selectedOpenedForm;
    private BaseViewModel? _selectedEntity;

    public MainViewModel()
    {
        // Static fields, so every view model can tell it runs in the editor and can reach this
        // view model.
        BaseViewModel.UsedInEditor = true;
        BaseViewModel.EditorMainViewModel = this;
        _eventsBus.OpenTabFormEvent += (sender, args) => SetOpenedForm(sender as BaseViewModel);
        _eventsBus.FormCloseTabEvent += (sender, args) => OpenedForms.Remove(sender as BaseViewModel);
        // Rebuilt from the items among the selected entities on every change of the selection.
        SelectedEntities.CollectionChanged += (sender, args) =>
            SelectedItems = new ObservableCollection<BaseViewModel>(SelectedEntities.Where(e => e.IsItem));

        NewCommand = new ViewCommand(New);
        OpenCommand = new ViewCommand(Open);
        SaveCommand = new ViewCommand(Save, () => _project != null);
        NewItemCommand = new ViewCommand(NewItem, () => SelectedOpenedForm is IFormViewModel);
        RunViewerCommand = new ViewCommand(RunViewer, () => _project != null);
        // Enabled only while the executable named in the viewer settings exists; those settings
        // are read again on each check.
        RunLogicsHandlerCommand = new ViewCommand(RunLogicsHandler, () => File.Exists(TrainerViewerSettings.Open().LogicsViewExecutable));
        OpenSettingsCommand = new ViewCommand(OpenSettings);
        ExportOpcCsvCommand = new ViewCommand(ExportOpcCsv, () => _project != null);
        ImportOpcCsvCommand = new ViewCommand(ImportOpcCsv, () => _project != null);
    }

    public ObservableCollection<BaseViewModel> Projects { get; } = new ObservableCollection<BaseViewModel>();

    public BaseViewModel? CurrentOpenedProject
    {
        get => _currentOpenedProject;
        private set => SetValue(ref _currentOpenedProject, value);
    }

    /// <summary>
    /// Built from _project on each read, so SetProject raises its change by hand.
    /// </summary>
    public string Title => "Редактор [" + (_project?.FileName ?? string.Empty) + "]";

    public ProgressViewModel Progress { get; } = new ProgressViewModel();

    public ObservableCollection<BaseViewModel> OpenedForms { get; set; } = new ObservableCollection<BaseViewModel>();

    public ObservableCollection<BaseViewModel> SelectedEntities { get; set; } = new ObservableCollection<BaseViewModel>();

    /// <summary>
    /// Computed anew on each read from the current selection.
    /// </summary>
    public List<BaseViewModel> SelectedGroups => SelectedEntities.Where(e => e.IsGroup).ToList();

    public BaseViewModel SelectedOpenedForm
    {
        get => _selectedOpenedForm;
        set => SetValue(ref _selectedOpenedForm, value);
    }

    public BaseViewModel? SelectedEntity
    {
        get => _selectedEntity;
        set => SetValue(ref _selectedEntity, value);
    }

    public bool IsMultiSelected { get; set; }

    public ObservableCollection<BaseViewModel> SelectedItems { get; set; } = new ObservableCollection<BaseViewModel>();

    public ICommand NewCommand { get; }
    public ICommand OpenCommand { get; }
    public ICommand SaveCommand { get; }
    public ICommand NewItemCommand { get; }
    public ICommand RunViewerCommand { get; }
    public ICommand RunLogicsHandlerCommand { get; }
    public ICommand OpenSettingsCommand { get; }
    public ICommand ExportOpcCsvCommand { get; }
    public ICommand ImportOpcCsvCommand { get; }

    public void SetOpenedForm(BaseViewModel? form)
    {
        if (form == null)
        {
            return;
        }

        // A form that is already open is only selected, so it never gets a second tab.
        if (!OpenedForms.Contains(form))
        {
            OpenedForms.Add(form);
        }

        SelectedOpenedForm = form;
    }

    public void Expand(BaseViewModel viewModel)
    {
        // Expands every ancestor up to the root, so the view model is visible in the tree.
        for (BaseViewModel? current = viewModel; current != null; current = current.Parent)
        {
            current.Expanded = true;
        }
    }

    private void New()
    {
        string file = WindowsDialogs.SelectFilePathToSave("project", ProjectFilter);
        // An empty path means the dialog was cancelled.
        if (!string.IsNullOrEmpty(file))
        {
            ModelProject project = ModelProject.New(file);
            // The directory is set before the project is shown, so its bindings are read from and
            // saved to its own folder.
            UseProjectDirectory(project.FileName);
            SetProject(project);
        }
    }

    private async void Open()
    {
        string file = WindowsDialogs.SelectFileToOpen(_settings.LastOpenedProject, "project", ProjectFilter);
        // A file that is no project leaves the open project its directory and bindings.
        if (!string.IsNullOrEmpty(file) && SerializeHelperXML.Deserialize(typeof(ModelProject), file) is ModelProject)
        {
            // Set before OpenAsync reads the project.
            UseProjectDirectory(file);
            SetProject(await ModelProject.OpenAsync(file, Progress, OpenStages.Project));
        }
    }

    /// <summary>
    /// Bindings are read from and saved to the Bindings folder of the project's directory (TagBindingFactory.BindingsDirectory),
    /// as the viewer's boot sets it; the bindings of a project opened before are dropped.
    /// </summary>
    private static void UseProjectDirectory(string projectFile)
    {
        TagBindingFactory.Reset();
        // GetFullPath makes a relative file name absolute first, so the directory stored is a full
        // path.
        CommonSettings.ProjectDirectory = Path.GetDirectoryName(Path.GetFullPath(projectFile));
    }

    private void SetProject(ModelProject? project)
    {
        if (project == null)
        {
            return;
        }

        _project = project;
        // The connection is set up and the file recorded before the tree is built.
        InitializeViewService(project);
        _settings.LastOpenedProject = project.FileName;
        TrainerEditorSettings.Save(_settings);

        // The tabs, selection and tree of the previous project are cleared.
        OpenedForms.Clear();
        SelectedEntities.Clear();
        SelectedEntity = null;
        Projects.Clear();
        CurrentOpenedProject = project.GetViewModel(_eventsBus) as BaseViewModel;
        // The previous project's view model keeps its subscription, but the handler ignores any
        // sender that is not the current project.
        CurrentOpenedProject.PropertyChanged += ProjectPropertyChangedHandler;
        Projects.Add(CurrentOpenedProject);
        OnPropertyChanged(nameof(Title));
    }

    /// <summary>
    /// The tag pickers and the source check (TagBindingViewModel) use the project's connection of its type.
    /// </summary>
    private static void InitializeViewService(ModelProject project)
    {
        // Connection types other than these three leave the view service as it was.
        switch (project.ConnectionType)
        {
            case DataAccessEngineType.OPC:
                ViewServiceContext.Initialize(project.OpcConnection);
                break;
            case DataAccessEngineType.MessageQueue:
                ViewServiceContext.Initialize(project.MqConnection);
                break;
            case DataAccessEngineType.OPCUA:
                ViewServiceContext.Initialize(project.OpcUAConnection);
                break;
        }
    }

    /// <summary>
    /// The project selected in the tree becomes the selected entity, so that its properties panel opens;
    /// a new connection type is used by the tag pickers at once.
    /// </summary>
    private void ProjectPropertyChangedHandler(object? sender, PropertyChangedEventArgs e)
    {
        if (sender is not BaseViewModel project || !ReferenceEquals(project, CurrentOpenedProject))
        {
            return;
        }

        if (e.PropertyName == nameof(BaseViewModel.Selected))
        {
            if (project.Selected)
            {
                // A copy is iterated so that changes to the collection while entities are
                // deselected do not break the loop.
                foreach (BaseViewModel entity in SelectedEntities.ToArray())
                {
                    entity.Selected = false;
                }
                SelectedEntities.Clear();
                SelectedEntities.Add(project);
                SelectedEntity = project;
            }
            else
            {
                // Deselecting the project only removes it from the selection; SelectedEntity keeps
                // its value.
                SelectedEntities.Remove(project);
            }
        }
        else if (e.PropertyName == nameof(BaseProjectViewModel.ConnectionType))
        {
            // _project is set before this handler is attached, so it is not null here.
            InitializeViewService(_project!);
        }
    }

    private async void Save()
    {
        // Saving reports its progress through Progress.
        await _project!.SaveAsync(Progress);
    }

    /// <summary>
    /// The command is enabled only while the selected tab is a form view model, so the cast holds.
    /// </summary>
    private void NewItem()
    {
        ((IFormViewModel)SelectedOpenedForm).NewItemCommand.Execute(null);
    }

    /// <summary>
    /// Записывает открытый проект в настройки просмотрщика и запускает его.
    /// </summary>
    private void RunViewer()
    {
        // The viewer's settings file, under its usual file name, is looked for in the folder of
        // the viewer executable named in the editor settings.
        string viewerDirectory = Path.GetDirectoryName(Path.GetFullPath(_settings.ViewerExecutable))!;
        string settingsFile = Path.Combine(viewerDirectory, Path.GetFileName(TrainerViewerSettings.SettingsFile));
        TrainerViewerSettings viewerSettings = TrainerViewerSettings.Open(settingsFile, true);
        viewerSettings.Project = _project!.FileName;
        TrainerViewerSettings.Save(viewerSettings);
        // The viewer is started through the shell, with its own folder as working directory.
        Process.Start(new ProcessStartInfo(_settings.ViewerExecutable) { UseShellExecute = true, WorkingDirectory = viewerDirectory });
    }

    private void OpenSettings()
    {
        SettingsViewModel viewModel = new SettingsViewModel();
        if (CurrentOpenedProject is IProjectViewModel project)
        {
            // The settings dialog is given the open project's NoWindowForms setting.
            viewModel.SettingsTrainerViewer.SetNoWindowsForms(project.NoWindowForms);
        }
        SettingsView.ShowDialog(viewModel);
    }

    private void RunLogicsHandler()
    {
        // The path is read anew from the viewer settings each time.
        Process.Start(new ProcessStartInfo(TrainerViewerSettings.Open().LogicsViewExecutable) { UseShellExecute = true });
    }

    private void ExportOpcCsv()
    {
        string file = WindowsDialogs.SelectFilePathToSave("csv", Export.WindowsDialogsFilter);
        if (!string.IsNullOrEmpty(file))
        {
            // The open project is written to the chosen CSV file.
            new Export(_project!).Save(file);
        }
    }

    private void ImportOpcCsv()
    {
        string file = WindowsDialogs.SelectFileToOpen(_settings.LastOpenedImport, "csv", Import.WindowsDialogsFilter);
        if (!string.IsNullOrEmpty(file))
        {
            // The path is remembered before parsing, so the next import dialog starts from it.
            _settings.LastOpenedImport = file;
            TrainerEditorSettings.Save(_settings);
            // The whole file is parsed before SetBindings applies its bindings to the open
            // project.
            Import import = new Import(_project!);
            import.Parse(file);
            import.SetBindings();
        }
    }
}
