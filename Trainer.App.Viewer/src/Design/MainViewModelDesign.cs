/*
 * Builds a fixed sample project for the viewer's main window. The project holds three forms, and
 * only the first has items: a valve, a block arrow, a button and a text label. Alongside it sit an
 * alarms model, a captured clock value and three bottom-panel flags. The constructor creates
 * Progress first, then calls GetProject, which returns the project and also writes progress
 * values; only then does it pick the first form as current. Each command pairs an execute method
 * with a can-execute method. Most can-execute methods return a constant, while three read the
 * bottom-panel flags, so their enabled state follows the flag values set in the constructor.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Shared.MvvmHelpers;
using Trainer.Alarm.Controls.ViewModel.Design;
using Trainer.Model.Form.ViewModel;
using Trainer.Model.Item.Library.BlockArrow.ViewModel.Design;
using Trainer.Model.Item.Library.Button.ViewModel.Design;
using Trainer.Model.Item.Library.TextLabel.ViewModel.Design;
using Trainer.Model.Item.Library.Valve.ViewModel.Design;
using Trainer.Model.Project.ViewModel;
using Trainer.Model.Project.ViewModel.Design;
using Shared.CustomProgress.ViewModel;

namespace Trainer.App.Viewer.Design
{
  /// <summary>
  /// State is exposed only through public auto-properties and the class implements no change
  /// notification, so every value a bound view reads must already be in place when the constructor
  /// returns.
  /// </summary>
  public sealed class MainViewModelDesign
  {
    #region Data

    /// <summary>
    /// Holds the project GetProject returned during construction. Assigning a different project
    /// later leaves CurrentForm pointing at a form of the old one, because CurrentForm is picked
    /// only once, in the constructor.
    /// </summary>
    public BaseProjectViewModel CurrentProject { get; set; }

    public BaseFormViewModel CurrentForm { get; set; }

    public BaseFormViewModel AlarmForm { get; set; }

    /// <summary>
    /// Get-only, so the constructor is the single place this text can be set.
    /// </summary>
    public string Title { get; }

    /// <summary>
    /// Private setter, assigned once in the constructor. GetProject writes to this object, so it
    /// must exist before GetProject runs.
    /// </summary>
    public ProgressViewModel Progress { get; private set; }

    public AlarmsViewModelDesign AlarmsViewModel { get; set; }

    /// <summary>
    /// Captured once from DateTime.Now at construction. Nothing in this class updates it
    /// afterwards, so it stays at that moment.
    /// </summary>
    public DateTime CurrentTime { get; set; }

    /// <summary>
    /// Read by CanShowAlarmsList and CanGoToBottomPanel2 each time they are evaluated. Since it
    /// starts false, both of those commands report disabled.
    /// </summary>
    public bool IsVisibleBottomPanel1 { get; set; }

    /// <summary>
    /// Read together with IsVisibleBottomPanelAlarm by CanGoToBottomPanel1, which is enabled when
    /// either of the two is true.
    /// </summary>
    public bool IsVisibleBottomPanel2 { get; set; }

    public bool IsVisibleBottomPanelAlarm { get; set; }

    #endregion

    #region Command

    public ICommand F1Command { get; private set; }

    public ICommand F2Command { get; private set; }

    public ICommand F3Command { get; private set; }

    public ICommand F4Command { get; private set; }

    public ICommand F5Command { get; private set; }

    public ICommand F6Command { get; private set; }


    public ICommand F7Command { get; private set; }

    public ICommand F8Command { get; private set; }

    public ICommand F9Command { get; private set; }

    public ICommand F10Command { get; private set; }

    public ICommand F11Command { get; private set; }

    public ICommand F12Command { get; private set; }

    public ICommand CloseCommand { get; private set; }

    public ICommand TransitionToFormCommand { get; private set; }

    public ICommand ShowTrendCommand { get; private set; }

    public ICommand ShowAlarmsListCommand { get; private set; }

    public ICommand ShowIncomingAlarmsListCommand { get; private set; }

    public ICommand ShowUnacknowledgedAlarmsListCommand { get; private set; }

    public ICommand ShowAcknowledgedAlarmsListCommand { get; private set; }

    public ICommand ShowGoneAlarmsListCommand { get; private set; }

    public ICommand ShowShelvedAlarmsListCommand { get; private set; }

    public ICommand ShowActiveAlarmsListCommand { get; private set; }

    public ICommand ShowOperatorActionsListCommand { get; private set; }

    public ICommand TransitionToAlarmAssociatedFormCommand { get; private set; }

    public ICommand GoToBottomPanel2Command { get; private set; }

    public ICommand LoginCommand { get; private set; }

    public ICommand ShowAllReportsCommand { get; private set; }

    public ICommand TransitionToItemAssociatedFormCommand { get; private set; }

    public ICommand TransitionToFormByNameCommand { get; private set; }

    public ICommand TransitionToLeftFormInCurrentLevelCommand { get; private set; }

    public ICommand TransitionToUpFormCommand { get; private set; }

    public ICommand TransitionToDownFormCommand { get; private set; }

    public ICommand TransitionToRightFormInCurrentLevelCommand { get; private set; }

    public ICommand BackwardToFormCommand { get; private set; }

    public ICommand ForwardToFormCommand { get; private set; }

    public ICommand SaveFormCommand { get; private set; }

    public ICommand ShowSavedFormCommand { get; private set; }

    public ICommand ShowScreenPresetCommand { get; private set; }

    public ICommand SaveScreenPresetCommand { get; private set; }

    public ICommand RemoveScreenPresetCommand { get; private set; }

    public ICommand AcknowledgeSoundAlarmsCommand { get; private set; }

    public ICommand AcknowledgeScreenAlarmsCommand { get; private set; }

    public ICommand GoToBottomPanel1Command { get; private set; }

    public ICommand LockMessagesCommand { get; private set; }

    public ICommand UnlockMessagesCommand { get; private set; }

    public ICommand ExitCommand { get; private set; }

    #endregion

    #region Constructors

    public MainViewModelDesign()
    {
      // Must come before GetProject, because GetProject sets Progress.Text, Percent and
      // ShowProgress. With the order reversed, Progress would still be null and those assignments
      // would throw a NullReferenceException.
      Progress = new ProgressViewModel();

      CurrentProject = GetProject();
      Title = "Путь к файлу проекта";
      // Here this yields form1, the first form GetProject added. It would be null if Forms were
      // empty, or if the first entry were not a BaseFormViewModel, because the as cast returns
      // null instead of throwing.
      CurrentForm = CurrentProject.Forms.FirstOrDefault() as BaseFormViewModel;
      
      CurrentTime = DateTime.Now;

      AlarmsViewModel = new AlarmsViewModelDesign();

      // Worked case with these values: panel 1 false, panel 2 false, alarm panel true.
      // CanShowAlarmsList and CanGoToBottomPanel2 return false, and CanGoToBottomPanel1 returns
      // false || true, which is true.
      IsVisibleBottomPanel1 = false;
      IsVisibleBottomPanel2 = false;
      IsVisibleBottomPanelAlarm = true;
      // Each ViewCommand receives the execute delegate first and the can-execute delegate second.
      // For this command the can-execute delegate always returns false, so it never reports
      // enabled.
      ShowTrendCommand = new ViewCommand(ExecuteShowTrendCommand, CanExecuteShowTrendCommand);

      ShowAlarmsListCommand = new ViewCommand(ShowAlarmsList, CanShowAlarmsList);

      ShowIncomingAlarmsListCommand = new ViewCommand(ShowIncomingAlarmsList, CanShowIncomingAlarmsList);

      ShowUnacknowledgedAlarmsListCommand = new ViewCommand(ShowUnacknowledgedAlarmsList, CanShowUnacknowledgedAlarmsList);

      ShowAcknowledgedAlarmsListCommand = new ViewCommand(ShowAcknowledgedAlarmsList, CanShowAcknowledgedAlarmsList);

      ShowGoneAlarmsListCommand = new ViewCommand(ShowGoneAlarmsList, CanShowGoneAlarmsList);

      ShowShelvedAlarmsListCommand = new ViewCommand(ShowShelvedAlarmsList, CanShowShelvedAlarmsList);

      ShowActiveAlarmsListCommand = new ViewCommand(ShowActiveAlarmsList, CanShowActiveAlarmsList);

      ShowOperatorActionsListCommand = new ViewCommand(ShowOperatorActionsList, CanShowOperatorActionsList);

      GoToBottomPanel2Command = new ViewCommand(GoToBottomPanel2, CanGoToBottomPanel2);

      LoginCommand = new ViewCommand(Login, CanLogin);

      ShowAllReportsCommand = new ViewCommand(ShowAllReports, CanShowAllReports);

      TransitionToItemAssociatedFormCommand = new ViewCommand(TransitionToItemAssociatedForm, CanTransitionToItemAssociatedForm);

      TransitionToFormByNameCommand = new ViewCommand(TransitionToFormByName, CanTransitionToFormByName);

      TransitionToLeftFormInCurrentLevelCommand = new ViewCommand(TransitionToLeftFormInCurrentLevel, CanTransitionToLeftFormInCurrentLevel);

      TransitionToUpFormCommand = new ViewCommand(TransitionToUpForm, CanTransitionToUpForm);

      TransitionToDownFormCommand = new ViewCommand(TransitionToDownForm, CanTransitionToDownForm);

      TransitionToRightFormInCurrentLevelCommand = new ViewCommand(TransitionToRightFormInCurrentLevel, CanTransitionToRightFormInCurrentLevel);

      BackwardToFormCommand = new ViewCommand(BackwardToForm, CanBackwardToForm);

      ForwardToFormCommand = new ViewCommand(ForwardToForm, CanForwardToForm);

      SaveFormCommand = new ViewCommand(SaveForm, CanSaveForm);

      ShowSavedFormCommand = new ViewCommand(ShowSavedForm, CanShowSavedForm);

      ShowScreenPresetCommand = new ViewCommand(ShowScreenPreset, CanShowScreenPreset);

      SaveScreenPresetCommand = new ViewCommand(SaveScreenPreset, CanSaveScreenPreset);

      RemoveScreenPresetCommand = new ViewCommand(RemoveScreenPreset, CanRemoveScreenPreset);

      AcknowledgeSoundAlarmsCommand = new ViewCommand(AcknowledgeSoundAlarms, CanAcknowledgeSoundAlarms);

      AcknowledgeScreenAlarmsCommand = new ViewCommand(AcknowledgeScreenAlarms, CanAcknowledgeScreenAlarms);

      GoToBottomPanel1Command = new ViewCommand(GoToBottomPanel1, CanGoToBottomPanel1);

      LockMessagesCommand = new ViewCommand(LockMessages, CanLockMessages);

      UnlockMessagesCommand = new ViewCommand(UnlockMessages, CanUnlockMessages);

      ExitCommand = new ViewCommand(Exit, CanExit);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Creates new item, form and project objects on every call, so repeated calls return separate
    /// projects that share nothing. As a side effect it overwrites the Progress text, percent and
    /// visibility, which is why Progress must already exist.
    /// </summary>
    public BaseProjectViewModel GetProject()
    {
      #region Valve

      // The first three items are stacked in one column at X = 1. The valve spans Y 1 to 51, the
      // block arrow Y 52 to 102, and the button starts at Y 103, which leaves a one-unit gap
      // between neighbours. All use ZIndex 0.
      ValveViewModelDesign valveViewModelDesign = new ValveViewModelDesign
      {
        Name = "Valve",
        ItemColor = Colors.Fuchsia,
        ItemWidth = 50,
        ItemHeight = 50,
        X = 1,
        Y = 1,
        ZIndex = 0
      };
      #endregion
      #region BlockArrow

      // Five times as wide as the valve but the same height, so it fills the second slot of the
      // column.
      BlockArrowViewModelDesign blockArrowViewModelDesign = new BlockArrowViewModelDesign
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
      #endregion
      #region Button

      // Besides position and colour, this item carries text, font, click-mode and border settings
      // that the valve and block arrow do not set.
      ButtonViewModelDesign buttonViewModelDesign = new ButtonViewModelDesign
      {
        Name = "Button",
        ItemColor = Colors.SkyBlue,
        ItemWidth = 75,
        ItemHeight = 25,
        X = 1,
        Y = 103,
        ZIndex = 0,

        Text = "Button",
        FontFamilyName = new FontFamily("Segoe UI"),
        FontSize = 12,
        TextFontWeight = FontWeights.Normal,
        TextFontStyle = FontStyles.Normal,

        ButtonClickMode = System.Windows.Controls.ClickMode.Press,
        BorderColor = Colors.Black,
        BorderThickness = 1,
      };
      #endregion
      #region TextLabel

      // Placed apart from the column at (300, 300), with its own font family, size, weight and
      // style.
      TextLabelViewModelDesign designTextLabelViewModel1 = new TextLabelViewModelDesign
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
        TextFontWeight = FontWeights.SemiBold,
        TextFontStyle = FontStyles.Italic,
      };
      #endregion
      #region Form

      // The only form that receives items. Its size and colour match form2 and form3 exactly, so
      // the three differ only in name, description and contents.
      var form1 = new BaseFormViewModel
      {
        Name = "Form1",
        Description = "Форма #1",
        FormColor = Colors.SkyBlue,
        FormWidth = 1920,
        FormHeight = 1021,
        Expanded = true
      };

      // Элементов на форме > 0
      form1.Items.Add(valveViewModelDesign);
      form1.Items.Add(blockArrowViewModelDesign);
      form1.Items.Add(buttonViewModelDesign);
      form1.Items.Add(designTextLabelViewModel1);

      // Left without items, as is form3, so switching to either of them shows an empty form of the
      // same size.
      var form2 = new BaseFormViewModel
      {
        Name = "Form2",
        Description = "Форма #2",
        FormColor = Colors.SkyBlue,
        FormWidth = 1920,
        FormHeight = 1021,
        Expanded = true
      };
      var form3 = new BaseFormViewModel
      {
        Name = "Form3",
        Description = "Форма #3",
        FormColor = Colors.SkyBlue,
        FormWidth = 1920,
        FormHeight = 1021,
        Expanded = true
      };
      #endregion
      #region Project

      // Starts with only a name. Forms, TopScreens and LogoFilePath are filled in below before the
      // project is returned.
      var designProject = new BaseProjectViewModel {Name = "Project1"};

      // На проекте есть хотябы одна Форма Trainer.Model.Form.ViewModel.BaseFormViewModel
      designProject.Forms.Add(form1);
      // The add order decides which form is first. CurrentForm takes the first one, so moving
      // form1 down would change the form shown initially.
      designProject.Forms.Add(form2);
      designProject.Forms.Add(form3);

      // Добавляем путь к панели быстрого доступа
      designProject.TopScreens = new TopScreensPanelViewModelDesign();

      // Добавляем путь к файлу лого
      designProject.LogoFilePath = System.IO.Path.Combine(Directory.GetCurrentDirectory(), @"App", @"Trainer.App.Viewer", @"Images", @"VALVAREX.png");
      #endregion

      // Прогрессбар окна приложения
      Progress.Text = "Form 55"; // Форма для отображения
      Progress.Percent = 50; // Проценты
      Progress.ShowProgress = false; // Скрыть или показать

      // Progress has already been updated at this point, so the caller sees the new progress
      // values as soon as the project is returned.
      return designProject;
    }

    #region ShowTrendCommand

    /// <summary>
    /// Ignores its argument and always returns false.
    /// </summary>
    private bool CanExecuteShowTrendCommand(object arg)
    {
      return false;
    }
    private void ExecuteShowTrendCommand(object obj)
    {
    }

    #endregion
    #region ShowAlarmsList

    /// <summary>
    /// Reads the flag at each evaluation, so it reflects the flag's value at that time. With the
    /// constructor's values it returns false.
    /// </summary>
    private bool CanShowAlarmsList(object arg)
    {
      return IsVisibleBottomPanel1;
    }
    private void ShowAlarmsList(object obj)
    {
    }

    #endregion
    #region ShowIncomingAlarmsList

    /// <summary>
    /// This and the six can-execute methods that follow, up to CanShowOperatorActionsList, return
    /// true whatever the argument, so their commands always report enabled.
    /// </summary>
    private bool CanShowIncomingAlarmsList(object arg)
    {
      return true;
    }
    private void ShowIncomingAlarmsList(object obj)
    {
    }

    #endregion
    #region ShowUnacknowledgedAlarmsList

    private bool CanShowUnacknowledgedAlarmsList(object arg)
    {
      return true;
    }
    private void ShowUnacknowledgedAlarmsList(object obj)
    {
    }

    #endregion
    #region ShowAcknowledgedAlarmsList

    private bool CanShowAcknowledgedAlarmsList(object arg)
    {
      return true;
    }
    private void ShowAcknowledgedAlarmsList(object obj)
    {
    }

    #endregion
    #region ShowGoneAlarmsList

    private bool CanShowGoneAlarmsList(object arg)
    {
      return true;
    }
    private void ShowGoneAlarmsList(object obj)
    {
    }

    #endregion
    #region ShowShelvedAlarmsList

    private bool CanShowShelvedAlarmsList(object arg)
    {
      return true;
    }
    private void ShowShelvedAlarmsList(object obj)
    {
    }

    #endregion
    #region ShowActiveAlarmsList

    private bool CanShowActiveAlarmsList(object arg)
    {
      return true;
    }
    private void ShowActiveAlarmsList(object obj)
    {
    }

    #endregion
    #region ShowOperatorActionsList

    private bool CanShowOperatorActionsList(object arg)
    {
      return true;
    }
    private void ShowOperatorActionsList(object obj)
    {
    }

    #endregion
    #region GoToBottomPanel2

    /// <summary>
    /// Shares its condition with CanShowAlarmsList, so both commands are enabled or disabled
    /// together.
    /// </summary>
    private bool CanGoToBottomPanel2(object arg)
    {
      return IsVisibleBottomPanel1;
    }
    private void GoToBottomPanel2(object obj)
    {
    }

    #endregion
    #region Login

    /// <summary>
    /// From Login through UnlockMessages, every can-execute method except CanGoToBottomPanel1
    /// returns false regardless of its argument.
    /// </summary>
    private bool CanLogin(object arg)
    {
      return false;
    }
    private void Login(object obj)
    {
    }

    #endregion
    #region ShowAllReports

    private bool CanShowAllReports(object arg)
    {
      return false;
    }
    private void ShowAllReports(object obj)
    {
    }

    #endregion
    #region TransitionToItemAssociatedForm

    private bool CanTransitionToItemAssociatedForm(object arg)
    {
      return false;
    }
    private void TransitionToItemAssociatedForm(object obj)
    {
    }

    #endregion
    #region TransitionToFormByName

    private bool CanTransitionToFormByName(object arg)
    {
      return false;
    }
    private void TransitionToFormByName(object obj)
    {
    }

    #endregion
    #region TransitionToLeftFormInCurrentLevel

    private bool CanTransitionToLeftFormInCurrentLevel(object arg)
    {
      return false;
    }
    private void TransitionToLeftFormInCurrentLevel(object obj)
    {
    }

    #endregion
    #region TransitionToUpForm

    private bool CanTransitionToUpForm(object arg)
    {
      return false;
    }
    private void TransitionToUpForm(object obj)
    {
    }

    #endregion
    #region TransitionToDownForm

    private bool CanTransitionToDownForm(object arg)
    {
      return false;
    }
    private void TransitionToDownForm(object obj)
    {
    }

    #endregion
    #region TransitionToRightFormInCurrentLevel

    private bool CanTransitionToRightFormInCurrentLevel(object arg)
    {
      return false;
    }
    private void TransitionToRightFormInCurrentLevel(object obj)
    {
    }

    #endregion
    #region BackwardToForm

    private bool CanBackwardToForm(object arg)
    {
      return false;
    }
    private void BackwardToForm(object obj)
    {
    }

    #endregion
    #region ForwardToForm

    private bool CanForwardToForm(object arg)
    {
      return false;
    }
    private void ForwardToForm(object obj)
    {
    }

    #endregion
    #region SaveForm

    private bool CanSaveForm(object arg)
    {
      return false;
    }
    private void SaveForm(object obj)
    {
    }

    #endregion
    #region ShowSavedForm

    private bool CanShowSavedForm(object arg)
    {
      return false;
    }
    private void ShowSavedForm(object obj)
    {
    }

    #endregion
    #region ShowScreenPreset

    private bool CanShowScreenPreset(object arg)
    {
      return false;
    }
    private void ShowScreenPreset(object obj)
    {
    }

    #endregion
    #region SaveScreenPreset

    private bool CanSaveScreenPreset(object arg)
    {
      return false;
    }
    private void SaveScreenPreset(object obj)
    {
    }

    #endregion
    #region RemoveScreenPreset

    private bool CanRemoveScreenPreset(object arg)
    {
      return false;
    }
    private void RemoveScreenPreset(object obj)
    {
    }

    #endregion
    #region AcknowledgeSoundAlarms

    private bool CanAcknowledgeSoundAlarms(object arg)
    {
      return false;
    }
    private void AcknowledgeSoundAlarms(object obj)
    {
    }

    #endregion
    #region AcknowledgeScreenAlarms

    private bool CanAcknowledgeScreenAlarms(object arg)
    {
      return false;
    }
    private void AcknowledgeScreenAlarms(object obj)
    {
    }

    #endregion
    #region GoToBottomPanel1

    private bool CanGoToBottomPanel1(object arg)
    {
      // True whenever either panel 2 or the alarm panel is visible. With the constructor's values
      // this is false || true, which is true.
      return IsVisibleBottomPanel2 || IsVisibleBottomPanelAlarm;
    }
    private void GoToBottomPanel1(object obj)
    {
    }

    #endregion
    #region LockMessages

    private bool CanLockMessages(object arg)
    {
      return false;
    }
    private void LockMessages(object obj)
    {
    }

    #endregion
    #region UnlockMessages

    private bool CanUnlockMessages(object arg)
    {
      return false;
    }
    private void UnlockMessages(object obj)
    {
    }

    #endregion
    #region Exit

    private bool CanExit(object arg)
    {
      // Together with the seven alarm-list checks, one of the few can-execute methods that always
      // return true.
      return true;
    }
    private void Exit(object obj)
    {
    }

    #endregion

    #endregion
    #region OnEventHandlers

    private void FormCloseTabEventHandler(object sender, EventArgs args)
    {

    }

    private void OpenTabFormEventHandler(object sender, EventArgs args)
    {

    }

    private void TransitionToFormEventHandler(object sender, CustomEventArgs.TransitionToFormEventArgs args)
    {

    }
    #endregion
  }
}
