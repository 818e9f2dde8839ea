/*
 * Supplies fixed sample data for the editor's main window at design time: one project holding one
 * form with a valve, a block arrow, a button and a text label. The constructor builds the progress
 * object first, then calls GetProject. GetProject also writes SelectedTreeItem and Progress as
 * side effects. The project's forms are then copied into OpenedForms, the first of them becomes
 * the selected tab, and the project is added to Projects.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using Shared.CustomProgress.ViewModel;
using Shared.MvvmHelpers;
using Trainer.CustomEventArgs;
using Trainer.Model.Form.Interface;
using Trainer.Model.Form.ViewModel;
using Trainer.Model.Item.Library.BlockArrow.ViewModel.Design;
using Trainer.Model.Item.Library.Button.ViewModel.Design;
using Trainer.Model.Item.Library.TextLabel.ViewModel.Design;
using Trainer.Model.Item.Library.Valve.ViewModel.Design;
using Trainer.Model.Project.Interface;
using Trainer.Model.Project.ViewModel;
using Trainer.Model.Project.ViewModel.Design;
using Trainer.Model.ViewModel;

namespace Trainer.App.Editor.Design;

/// <summary>
/// Главная дизайн ViewModel окна Editor
/// </summary>
public sealed class MainViewModelDesign
{
    /// <summary>
    /// Set once in the constructor and never refreshed, so it stays at the time the design instance
    /// was created.
    /// </summary>
    public DateTime CurrentTime { get; set; }
    public ObservableCollection<BaseProjectViewModel> Projects { get; set; } = new();
    public ObservableCollection<BaseFormViewModel> OpenedForms { get; set; } = new();

    public BaseFormViewModel SelectedOpenedForm { get; set; }
    public BaseViewModel SelectedTreeItem { get; set; }
    public ObservableCollection<BaseViewModel> SelectedItems { get; set; } = new();
    public BaseProjectViewModel CurrentOpenedProject { get; set; }

    public string Title { get; } = "Редактор [Путь к файлу проекта]";

    public ProgressViewModel Progress { get; private set; }

    public bool IsLogicsEditorSelected { get; set; } = false;
    public bool IsFormsEditorSelected { get; set; } = true;

    public bool IsMultiSelected { get; set; } = false;

    public ICommand NewCommand { get; set; }
    public ICommand OpenCommand { get; set; }
    public ICommand SaveCommand { get; set; }
    public ICommand NewItemCommand { get; set; }
    public ICommand RunViewerCommand { get; set; }
    public ICommand RunLogicsHandlerCommand { get; set; }
    public ICommand OpenSettingsCommand { get; set; }

    public MainViewModelDesign()
    {
        CurrentTime = DateTime.Now;
        // Must be created before GetProject runs, because GetProject writes Progress.Text, Percent
        // and ShowProgress and would otherwise throw a NullReferenceException.
        Progress = new ProgressViewModel();

        // All seven commands are given the same ViewCommand.ClampCan value.
        NewCommand = ViewCommand.ClampCan;
        OpenCommand = ViewCommand.ClampCan;
        SaveCommand = ViewCommand.ClampCan;
        NewItemCommand = ViewCommand.ClampCan;
        RunViewerCommand = ViewCommand.ClampCan;
        RunLogicsHandlerCommand = ViewCommand.ClampCan;
        OpenSettingsCommand = ViewCommand.ClampCan;

        // Besides returning the project, this call sets SelectedTreeItem to the sample form and
        // fills in Progress.
        CurrentOpenedProject = GetProject();

        foreach (BaseFormViewModel form in CurrentOpenedProject.Forms)
        {
            OpenedForms.Add(form);
        }
        // FirstOrDefault gives null when the project has no forms; with the sample data it picks
        // Form1.
        SelectedOpenedForm = OpenedForms.FirstOrDefault();
        Projects.Add(CurrentOpenedProject);
    }

    /// <summary>
    /// Возвращает ViewModel проекта
    /// </summary>
    public BaseProjectViewModel GetProject()
    {
        // The first three items are stacked vertically with a one-unit gap: the valve spans Y 1 to
        // 51, the arrow starts at 52 (1 + 50 + 1) and the button at 103 (52 + 50 + 1).
        var valveViewModelItemDesign = new ValveViewModelDesign()
        {
            Name = "Valve",
            ItemColor = Colors.Fuchsia,
            ItemWidth = 50,
            ItemHeight = 50,
            X = 1,
            Y = 1,
            ZIndex = 0
        };

        var blockArrowViewModelItemDesign = new BlockArrowViewModelDesign()
        {
            Name = "BlockArrow",
            ItemColor = Colors.DarkOrange,
            ItemWidth = 250,
            ItemHeight = 50,
            X = 1,
            Y = 52,
            ZIndex = 0,
            BodySize = 0.2,
            HeadAngle = 30,
        };

        var buttonViewModelItemDesign = new ButtonViewModelDesign()
        {
            Name = "Button",
            ItemColor = Colors.SkyBlue,
            ItemWidth = 75,
            ItemHeight = 25,
            X = 1,
            Y = 103,
            ZIndex = 0,

            Text = "Button",
            FontFamilyName = new System.Windows.Media.FontFamily("Segoe UI"),
            FontSize = 12,
            TextFontWeight = System.Windows.FontWeights.Normal,
            TextFontStyle = System.Windows.FontStyles.Normal,

            ButtonClickMode = System.Windows.Controls.ClickMode.Press,
            BorderColor = System.Windows.Media.Colors.Black,
            BorderThickness = 1,
        };

        // Placed at 300,300, away from the stacked column at X = 1.
        var textLabelViewModelItemDesign = new TextLabelViewModelDesign()
        {
            Name = "TextLabel1",
            ItemColor = Colors.BlueViolet,
            ItemWidth = 50,
            ItemHeight = 15,
            X = 300,
            Y = 300,
            ZIndex = 0,

            Text = "TestText",
            FontFamilyName = new System.Windows.Media.FontFamily("Times New Roman"),
            FontSize = 16,
            TextFontWeight = System.Windows.FontWeights.SemiBold,
            TextFontStyle = System.Windows.FontStyles.Italic,
        };

        // The form is 1920 wide, so the arrow (250 wide) and the label at X = 300 fit well inside
        // it.
        var formViewModelDesign = new BaseFormViewModel()
        {
            Name = "Form1",
            FormColor = Colors.Black,
            FormWidth = 1920,
            FormHeight = 500,
            Expanded = true
        };

        // All items have ZIndex 0, so only the order in which they are added here distinguishes
        // them.
        formViewModelDesign.Items.Add(valveViewModelItemDesign);
        formViewModelDesign.Items.Add(blockArrowViewModelItemDesign);
        formViewModelDesign.Items.Add(buttonViewModelItemDesign);
        formViewModelDesign.Items.Add(textLabelViewModelItemDesign);


        var projectViewModelDesign = new BaseProjectViewModel()
        {
            Name = "Project1"
        };

        projectViewModelDesign.Forms.Add(formViewModelDesign);

        projectViewModelDesign.TopScreens = new TopScreensPanelViewModelDesign();

        // Built from the process's current working directory, so the result depends on where the
        // process was started; Path.Combine only joins strings and does not check that the file
        // exists.
        projectViewModelDesign.LogoFilePath = Path.Combine(Directory.GetCurrentDirectory(), "App", "Trainer.App.Editor", "Images", "VALVAREX.png");


        // Side effect that the constructor relies on: after construction the tree selection is the
        // sample form.
        SelectedTreeItem = formViewModelDesign;

        Progress.Text = "Form 55";
        Progress.Percent = 50;
        // Text and percent are filled in, but ShowProgress is set to false.
        Progress.ShowProgress = false;

        return projectViewModelDesign;
    }


    private void FormCloseTabEventHandler(object sender, EventArgs args)
    { }

    private void OpenTabFormEventHandler(object sender, EventArgs args)
    { }

    private void TransitionToFormEventHandler(object sender, TransitionToFormEventArgs args)
    { }

    private void BackwardToFormEventHandler(object sender, EventArgs args)
    { }

    private void ForwardToFormEventHandler(object sender, EventArgs args)
    { }

    private void PreviousToFormEventHandler(object sender, EventArgs args)
    { }

    private void NextToFormEventHandler(object sender, EventArgs args)
    { }

    private void AcknowledgeAllEventHandler(object sender, EventArgs args)
    { }

    private void ToAssociatedFormEventHandler(object sender, EventArgs args)
    { }
}
