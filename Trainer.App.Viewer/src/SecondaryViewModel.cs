/*
 * Drives a secondary viewer window: once the boot loader raises Completed, it takes the loaded
 * project's view model, picks a start form, binds the function keys and starts a once-a-second
 * clock update. Form navigation arrives both through bound commands and through handlers on the
 * shared weak events bus. The bus handlers act only while the cursor is over this window, so
 * several windows can share one bus without all reacting. Non-window forms become CurrentForm,
 * while forms flagged as window forms open in a separate FormWindow owned by this window. Most
 * transitions also append to a movement history that backs backward and forward, and save the form
 * name as DebugForm. Three flags choose the visible bottom panel, and showing the alarm list
 * clears CurrentForm and records a null history entry for that view.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Shared.TimeWorker;
using Trainer.Alarm.Controls.ViewModel;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Model;
using Trainer.Model.Form;
using Trainer.Model.Form.Interface;
using Trainer.Model.Form.ViewModel;
using Trainer.Model.Project;
using Trainer.Model.Project.Interface;
using Trainer.Pcs7Trends.View;
using Trainer.Settings;
using Trainer.UserTasksEngine.ViewModel;
using Trainer.UserTasksEngine.Views;
using Shared.CustomProgress.ViewModel;
using Shared.Helpers;
using Shared.MvvmHelpers;
using Trainer.Helpers;
using Trainer.Model.ViewModel;
using ProtocolWindow = Trainer.UserTasksEngine.Views.ProtocolWindow;


namespace Trainer.App.Viewer;

public sealed class SecondaryViewModel : ViewModelBase
{
    /// <summary>
    /// Opened once per instance and reused. DebugForm is rewritten and saved on most transitions,
    /// so with DebugMode on the next start reopens the last shown form (see InitializeCurrentForm).
    /// </summary>
    TrainerViewerSettings _settings = TrainerViewerSettings.Open();

    IProjectViewModel _currentProjectViewModel;
    BaseFormViewModel _currentForm;
    DateTime _currentTime = DateTime.Now;
    /// <summary>
    /// Holds visited forms. Entries can be null, because opening the alarm list records null, so
    /// Backward and Forward may hand back null to mean the alarm list view.
    /// </summary>
    FormMovementHistory _formMovementHistory;
    WeakEventsBus _eventsBus;

    /// <summary>
    /// Exactly one of the three panel flags is true at a time. Panel 1 starts visible,
    /// GoToBottomPanel2 and ShowAlarmsList only switch away from panel 1, and GoToBottomPanel1
    /// clears the other two before setting panel 1.
    /// </summary>
    bool _isVisibleBottomPanel1 = true;
    bool _isVisibleBottomPanel2 = false;
    bool _isVisibleBottomPanelAlarm = false;

    volatile bool _stopping = false;

    public IProjectViewModel CurrentProject
    {
        get => _currentProjectViewModel;
        set => SetValue(ref _currentProjectViewModel, value);
    }

    /// <summary>
    /// These three properties forward to the BootLoader singleton on every read and cache nothing.
    /// </summary>
    public ProgressViewModel Progress => BootLoader.Instance.Progress;

    public AlarmsViewModel AlarmsViewModel => BootLoader.Instance.Messages;

    public ProtocolViewModel Protocols => BootLoader.Instance.Protocols;

    /// <summary>
    /// Besides storing the value, the setter keeps the top-screen selection in step with it. It
    /// reads CurrentProject.TopScreens, so CurrentProject must be set before any form is assigned.
    /// </summary>
    public BaseFormViewModel CurrentForm
    {
        get => _currentForm;
        set
        {
            SetValue(ref _currentForm, value);
            if (_currentForm != null)
            {
                CurrentProject.TopScreens.CheckScreen(_currentForm.Name);
                // Opening a form from panel 2 or the alarm list brings panel 1 back.
                // GoToBottomPanel1 reads CurrentForm back only when it is null, which cannot
                // happen in this branch, so this does not re-enter the setter.
                GoToBottomPanel1();
            }
            else
            {
                CurrentProject.TopScreens.UncheckAllScreens();
            }
        }
    }

    public DateTime CurrentTime
    {
        get => _currentTime;
        set => SetValue(ref _currentTime, value);
    }

    public bool IsVisibleBottomPanel1
    {
        get => _isVisibleBottomPanel1;
        set => SetValue(ref _isVisibleBottomPanel1, value);
    }

    public bool IsVisibleBottomPanel2
    {
        get => _isVisibleBottomPanel2;
        set => SetValue(ref _isVisibleBottomPanel2, value);
    }

    public bool IsVisibleBottomPanelAlarm
    {
        get => _isVisibleBottomPanelAlarm;
        set => SetValue(ref _isVisibleBottomPanelAlarm, value);
    }

    /// <summary>
    /// Every bus handler checks this to decide whether an event is meant for this window. It is
    /// true only while the cursor is over the window that GetWindow returns.
    /// </summary>
    bool IsActiveCurrentWindow => WindowsHelper.IsCursorOverWindow(GetWindow?.Invoke());

    /// <summary>
    /// The view supplies this. Both CloseCommand and ExitCommand invoke it, and they do nothing
    /// while it is unset.
    /// </summary>
    public Action Close { get; set; }

    /// <summary>
    /// The view supplies this. It gives the owner for trend and form popups and the window for the
    /// cursor test in IsActiveCurrentWindow.
    /// </summary>
    public Func<Window> GetWindow { get; set; }

    #region FuncKeyCommands

    /// <summary>
    /// The F-key commands stay null until boot completes. InitFuncKeyCommands then fills them from
    /// the project's function-key definitions.
    /// </summary>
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

    #endregion

    #region Commands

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

    /// <summary>
    /// The constructor only wires up events and builds commands. The project, the current form and
    /// the F-key commands stay unset until BootCompletedHandler runs.
    /// </summary>
    public SecondaryViewModel()
    {
        _eventsBus = BootLoader.Instance.EventsBus;
        _formMovementHistory = new FormMovementHistory();
        _eventsBus.OpenTabFormEvent += OpenTabFormEventHandler;
        _eventsBus.TransitionToFormEvent += TransitionToFormEventHandler;
        _eventsBus.TransitionToItemEvent += TransitionToItemEventHandler;
        _eventsBus.BackwardToFormEvent += BackwardToFormEventHandler;
        _eventsBus.ForwardToFormEvent += ForwardToFormEventHandler;
        _eventsBus.PreviousToFormEvent += PreviousToFormEventHandler;
        _eventsBus.NextToFormEvent += NextToFormEventHandler;
        _eventsBus.AcknowledgeAllEvent += AcknowledgeAllEventHandler;
        _eventsBus.ToAssociatedFormEvent += ToAssociatedFormEventHandler;
        _eventsBus.TransitionToAlarmsEvent += TransitionToAlarmsEventHandler;

        #region Commands

        #region Commands without condition

        CloseCommand = new ViewCommand(ExecuteCloseCommand, CanExecuteCloseCommand);
        TransitionToFormCommand = new ViewCommand(ExecuteTransitionToFormCommand, CanExecuteTransitionToFormCommand);
        ShowTrendCommand = new ViewCommand(ExecuteShowTrendCommand, CanExecuteShowTrendCommand);
        ShowAlarmsListCommand = new ViewCommand(ShowAlarmsList, CanShowAlarmsList);
        ShowIncomingAlarmsListCommand = new ViewCommand(ShowIncomingAlarmsList, CanShowIncomingAlarmsList);
        ShowUnacknowledgedAlarmsListCommand =
            new ViewCommand(ShowUnacknowledgedAlarmsList, CanShowUnacknowledgedAlarmsList);
        ShowAcknowledgedAlarmsListCommand = new ViewCommand(ShowAcknowledgedAlarmsList, CanShowAcknowledgedAlarmsList);
        ShowGoneAlarmsListCommand = new ViewCommand(ShowGoneAlarmsList, CanShowGoneAlarmsList);
        ShowShelvedAlarmsListCommand = new ViewCommand(ShowShelvedAlarmsList, CanShowShelvedAlarmsList);
        ShowActiveAlarmsListCommand = new ViewCommand(ShowActiveAlarmsList, CanShowActiveAlarmsList);
        ShowOperatorActionsListCommand = new ViewCommand(ShowOperatorActionsList, CanShowOperatorActionsList);
        TransitionToAlarmAssociatedFormCommand =
            new ViewCommand(TransitionToAlarmAssociatedForm, CanTransitionToAlarmAssociatedForm);
        GoToBottomPanel2Command = new ViewCommand(GoToBottomPanel2, CanGoToBottomPanel2);

        LoginCommand = new ViewCommand(Login, CanLogin);
        ShowAllReportsCommand = new ViewCommand(ShowAllReports, CanShowAllReports);
        TransitionToItemAssociatedFormCommand =
            new ViewCommand(TransitionToItemAssociatedForm, CanTransitionToItemAssociatedForm);
        TransitionToFormByNameCommand = new ViewCommand(TransitionToFormByName, CanTransitionToFormByName);
        TransitionToLeftFormInCurrentLevelCommand =
            new ViewCommand(TransitionToLeftFormInCurrentLevel, CanTransitionToLeftFormInCurrentLevel);
        TransitionToUpFormCommand = new ViewCommand(TransitionToUpForm, CanTransitionToUpForm);
        TransitionToDownFormCommand = new ViewCommand(TransitionToDownForm, CanTransitionToDownForm);
        TransitionToRightFormInCurrentLevelCommand =
            new ViewCommand(TransitionToRightFormInCurrentLevel, CanTransitionToRightFormInCurrentLevel);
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

        #endregion

        #endregion

        // This is subscribed last. Everything that needs the loaded project waits for this
        // callback.
        BootLoader.Instance.Completed += BootCompletedHandler;
    }

    /// <summary>
    /// Choice order: DebugForm when DebugMode is on and the name is non-empty, otherwise StartForm,
    /// otherwise the first non-window form. Names are matched exactly against NoWindowForms, so a
    /// name that is missing or belongs to a window form gives null and falls through. For example,
    /// with DebugMode on and DebugForm "X" absent, the first non-window form is used. The fallback
    /// checks Forms.Count, so when every form is a window form, CurrentForm stays null and no
    /// history is created.
    /// </summary>
    private void InitializeCurrentForm()
    {
        if (CurrentProject != null)
        {
            if (_settings.DebugMode && !string.IsNullOrEmpty(_settings.DebugForm))
            {
                CurrentForm =
                    CurrentProject.NoWindowForms.FirstOrDefault(e => e.Name == _settings.DebugForm) as
                        BaseFormViewModel;
            }
            else if (!string.IsNullOrEmpty(_settings.StartForm))
            {
                CurrentForm =
                    CurrentProject.NoWindowForms.FirstOrDefault(e => e.Name == _settings.StartForm) as
                        BaseFormViewModel;
            }

            if (CurrentForm == null && CurrentProject.Forms.Count > 0)
            {
                CurrentForm = CurrentProject.NoWindowForms.FirstOrDefault() as BaseFormViewModel;
            }

            if (CurrentForm != null)
            {
                // This starts a fresh history rooted at the start form, rather than appending to
                // any earlier one.
                _formMovementHistory.CreateNewHistory(CurrentForm);
            }
        }
    }

    /// <summary>
    /// Does nothing when the current form already holds the item, or when no form holds it.
    /// Otherwise it takes the first form in Forms order that contains the item. A window form opens
    /// as a popup and leaves CurrentForm and the history untouched.
    /// </summary>
    private void TransitionToItem(string itemFullName)
    {
        if (CurrentForm == null || !CurrentForm.ContainsItem(itemFullName))
        {
            var newForm = CurrentProject.Forms.FirstOrDefault(e => e.ContainsItem(itemFullName));

            if (newForm != null)
            {
                if (!newForm.IsWindowForm)
                {
                    CurrentForm = newForm as BaseFormViewModel;
                    _formMovementHistory.AddNext(CurrentForm);
                    _settings.DebugForm = CurrentForm.Name;
                    TrainerViewerSettings.Save(_settings);
                }
                else
                {
                    FormWindow.Show(newForm, GetWindow?.Invoke());
                }
            }
        }
    }

    /// <summary>
    /// Asking for the form that is already current does nothing, so the history never gets the same
    /// form twice in a row from this path. Names are matched exactly. A window form opens as an
    /// owned popup instead of replacing the main view.
    /// </summary>
    private void TransitionToForm(string formName)
    {
        if (CurrentForm == null || formName != CurrentForm.Name)
        {
            var newForm = CurrentProject.Forms.FirstOrDefault(e => e.Name == formName);

            if (newForm != null)
            {
                if (!newForm.IsWindowForm)
                {
                    CurrentForm = newForm as BaseFormViewModel;
                    _formMovementHistory.AddNext(CurrentForm);
                    _settings.DebugForm = CurrentForm.Name;
                    TrainerViewerSettings.Save(_settings);
                }
                else
                {
                    FormWindow.Show(newForm, GetWindow?.Invoke());
                }
            }
        }
    }

    /// <summary>
    /// A null from Backward means the alarm list was the view at that step. In that case the alarm
    /// panel is restored and nothing is saved. The CurrentForm setter has already unchecked all top
    /// screens.
    /// </summary>
    private void BackwardToForm()
    {
        if (_formMovementHistory.CanBackward)
        {
            CurrentForm = _formMovementHistory.Backward();
            if (CurrentForm != null)
            {
                _settings.DebugForm = CurrentForm.Name;
                TrainerViewerSettings.Save(_settings);
            }
            else
            {
                ShowAlarmsList();
            }
        }
    }

    /// <summary>
    /// This mirrors BackwardToForm, moving the history cursor the other way. It has the same
    /// null-means-alarm-list handling.
    /// </summary>
    private void ForwardToForm()
    {
        if (_formMovementHistory.CanForward)
        {
            CurrentForm = _formMovementHistory.Forward();
            if (CurrentForm != null)
            {
                _settings.DebugForm = CurrentForm.Name;
                TrainerViewerSettings.Save(_settings);
            }
            else
            {
                ShowAlarmsList();
            }
        }
    }

    /// <summary>
    /// Only switches when panel 1 is showing; from panel 2 it does nothing. A page the user picked
    /// earlier is kept, and the list opens on Unacknowledged only when no page has been chosen yet.
    /// </summary>
    private void ShowAlarmsList()
    {
        if (IsVisibleBottomPanel1)
        {
            IsVisibleBottomPanel1 = false;
            IsVisibleBottomPanelAlarm = true;

            if (AlarmsViewModel.CurrentPage == AlarmsListPage.None)
            {
                AlarmsViewModel.CurrentPage = AlarmsListPage.Unacknowledged;
            }
        }
    }

    #region Command Handlers

    bool CanExecuteCloseCommand(object arg)
    {
        return true;
    }

    void ExecuteCloseCommand(object obj)
    {
        Close?.Invoke();
    }

    bool CanExecuteTransitionToFormCommand(object arg)
    {
        // The empty property pattern is a null check. The command is enabled only for a non-empty
        // string parameter.
        return arg is string { } text && !string.IsNullOrEmpty(text);
    }

    void ExecuteTransitionToFormCommand(object obj)
    {
        if (obj is string formWindowName)
        {
            // This calls the bus handler directly with a null sender, so the same
            // cursor-over-window check applies as for bus events.
            TransitionToFormEventHandler(null, new TransitionToFormEventArgs(formWindowName));
        }
    }

    bool CanExecuteShowTrendCommand(object arg)
    {
        return true;
    }

    void ExecuteShowTrendCommand(object obj)
    {
        // The null-forgiving call requires GetWindow to be set before this command runs.
        Pcs7TrendsWindow.Show(GetWindow!());
    }

    bool CanShowAlarmsList(object arg)
    {
        return IsVisibleBottomPanel1;
    }

    /// <summary>
    /// After the panel switch, CurrentForm is cleared and null is recorded in history. Stepping
    /// back or forward later can then return to the alarm view, and GoToBottomPanel1 can restore
    /// the previous form.
    /// </summary>
    void ShowAlarmsList(object obj)
    {
        ShowAlarmsList();

        CurrentForm = null;
        _formMovementHistory.AddNext(CurrentForm);
    }

    bool CanShowIncomingAlarmsList(object arg)
    {
        return AlarmsViewModel != null;
    }

    void ShowIncomingAlarmsList(object obj)
    {
        if (AlarmsViewModel != null)
        {
            AlarmsViewModel.CurrentPage = AlarmsListPage.Incoming;
        }
    }

    bool CanShowUnacknowledgedAlarmsList(object arg)
    {
        return AlarmsViewModel != null;
    }

    void ShowUnacknowledgedAlarmsList(object obj)
    {
        if (AlarmsViewModel != null)
        {
            AlarmsViewModel.CurrentPage = AlarmsListPage.Unacknowledged;
        }
    }

    bool CanShowAcknowledgedAlarmsList(object arg)
    {
        return AlarmsViewModel != null;
    }

    void ShowAcknowledgedAlarmsList(object obj)
    {
        if (AlarmsViewModel != null)
        {
            AlarmsViewModel.CurrentPage = AlarmsListPage.Acknowledged;
        }
    }

    bool CanShowGoneAlarmsList(object arg)
    {
        return AlarmsViewModel != null;
    }

    void ShowGoneAlarmsList(object obj)
    {
        if (AlarmsViewModel != null)
        {
            // The "gone" list maps to the Inactive page.
            AlarmsViewModel.CurrentPage = AlarmsListPage.Inactive;
        }
    }

    bool CanShowShelvedAlarmsList(object arg)
    {
        return AlarmsViewModel != null;
    }

    void ShowShelvedAlarmsList(object obj)
    {
        if (AlarmsViewModel != null)
        {
            // The "shelved" list maps to the Hidden page.
            AlarmsViewModel.CurrentPage = AlarmsListPage.Hidden;
        }
    }

    bool CanShowActiveAlarmsList(object arg)
    {
        return AlarmsViewModel != null;
    }

    void ShowActiveAlarmsList(object obj)
    {
        if (AlarmsViewModel != null)
        {
            AlarmsViewModel.CurrentPage = AlarmsListPage.Active;
        }
    }

    bool CanShowOperatorActionsList(object arg)
    {
        return AlarmsViewModel != null;
    }

    void ShowOperatorActionsList(object obj)
    {
        if (AlarmsViewModel != null)
        {
            AlarmsViewModel.CurrentPage = AlarmsListPage.Actions;
        }
    }

    /// <summary>
    /// This checks only for a high-priority alarm. The execute side also needs a non-empty
    /// ItemFullName, so the command can be enabled and still do nothing.
    /// </summary>
    bool CanTransitionToAlarmAssociatedForm(object arg)
    {
        return AlarmsViewModel.HighPriorityAlarm != null;
    }

    void TransitionToAlarmAssociatedForm(object obj)
    {
        if (AlarmsViewModel.HighPriorityAlarm != null && !string.IsNullOrEmpty(AlarmsViewModel.HighPriorityAlarm.ItemFullName))
        {
            // This goes through TransitionToItem, so if the current form already shows the alarm's
            // item, nothing changes.
            TransitionToItem(AlarmsViewModel.HighPriorityAlarm.ItemFullName);
        }
    }

    bool CanGoToBottomPanel2(object arg)
    {
        return IsVisibleBottomPanel1;
    }

    void GoToBottomPanel2(object obj)
    {
        // This is a one-way switch out of panel 1. GoToBottomPanel1 handles the way back.
        if (IsVisibleBottomPanel1)
        {
            IsVisibleBottomPanel1 = false;
            IsVisibleBottomPanel2 = true;
        }
    }

    bool CanLogin(object arg)
    {
        return false;
    }

    void Login(object obj)
    {
    }

    bool CanShowAllReports(object arg)
    {
        return true;
    }

    void ShowAllReports(object obj)
    {
        ProtocolWindow.ShowWindow(Protocols);
    }

    bool CanTransitionToItemAssociatedForm(object arg)
    {
        return false;
    }

    void TransitionToItemAssociatedForm(object obj)
    {
    }

    bool CanTransitionToFormByName(object arg)
    {
        return false;
    }

    void TransitionToFormByName(object obj)
    {
    }

    /// <summary>
    /// Each directional can-execute repeats the same TopScreens lookup as its execute, keyed by the
    /// current form's name. The button is therefore disabled when no neighbour exists in that
    /// direction.
    /// </summary>
    bool CanTransitionToLeftFormInCurrentLevel(object arg)
    {
        return CurrentProject != null && CurrentForm != null &&
               CurrentProject.TopScreens.GetLeftScreen(CurrentForm.Name) != null;
    }

    void TransitionToLeftFormInCurrentLevel(object obj)
    {
        if (CurrentProject != null && CurrentForm != null)
        {
            var screen = CurrentProject.TopScreens.GetLeftScreen(CurrentForm.Name);

            if (screen != null)
            {
                // Going through TransitionToForm means the neighbour gets a history entry and is
                // saved as DebugForm. If the neighbour names a window form, it opens as a popup
                // instead.
                TransitionToForm(screen.FormName);
            }
        }
    }

    bool CanTransitionToUpForm(object arg)
    {
        return CurrentProject != null && CurrentForm != null &&
               CurrentProject.TopScreens.GetUpScreen(CurrentForm.Name) != null;
    }

    void TransitionToUpForm(object obj)
    {
        if (CurrentProject != null && CurrentForm != null)
        {
            var screen = CurrentProject.TopScreens.GetUpScreen(CurrentForm.Name);

            if (screen != null)
            {
                TransitionToForm(screen.FormName);
            }
        }
    }

    bool CanTransitionToDownForm(object arg)
    {
        return CurrentProject != null && CurrentForm != null &&
               CurrentProject.TopScreens.GetDownScreen(CurrentForm.Name) != null;
    }

    void TransitionToDownForm(object obj)
    {
        if (CurrentProject != null && CurrentForm != null)
        {
            var screen = CurrentProject.TopScreens.GetDownScreen(CurrentForm.Name);

            if (screen != null)
            {
                TransitionToForm(screen.FormName);
            }
        }
    }

    bool CanTransitionToRightFormInCurrentLevel(object arg)
    {
        return CurrentProject != null && CurrentForm != null &&
               CurrentProject.TopScreens.GetRightScreen(CurrentForm.Name) != null;
    }

    void TransitionToRightFormInCurrentLevel(object obj)
    {
        if (CurrentProject != null && CurrentForm != null)
        {
            var screen = CurrentProject.TopScreens.GetRightScreen(CurrentForm.Name);

            if (screen != null)
            {
                TransitionToForm(screen.FormName);
            }
        }
    }

    bool CanBackwardToForm(object arg)
    {
        return _formMovementHistory.CanBackward;
    }

    void BackwardToForm(object obj)
    {
        BackwardToForm();
    }

    bool CanForwardToForm(object arg)
    {
        return _formMovementHistory.CanForward;
    }

    void ForwardToForm(object obj)
    {
        ForwardToForm();
    }

    bool CanSaveForm(object arg)
    {
        return false;
    }

    void SaveForm(object obj)
    {
    }

    bool CanShowSavedForm(object arg)
    {
        return false;
    }

    void ShowSavedForm(object obj)
    {
    }

    bool CanShowScreenPreset(object arg)
    {
        return false;
    }

    void ShowScreenPreset(object obj)
    {
    }

    bool CanSaveScreenPreset(object arg)
    {
        return false;
    }

    void SaveScreenPreset(object obj)
    {
    }

    bool CanRemoveScreenPreset(object arg)
    {
        return false;
    }

    void RemoveScreenPreset(object obj)
    {
    }

    bool CanAcknowledgeSoundAlarms(object arg)
    {
        return false;
    }

    void AcknowledgeSoundAlarms(object obj)
    {
    }

    /// <summary>
    /// What this acknowledges depends on the view. While the alarm panel shows, it defers to the
    /// alarm page's own acknowledge command. Otherwise it needs a current form, whose Acknowledge
    /// then runs.
    /// </summary>
    bool CanAcknowledgeScreenAlarms(object arg)
    {
        if (IsVisibleBottomPanelAlarm)
        {
            return AlarmsViewModel.AcknowledgePageCommand.CanExecute(arg);
        }

        return CurrentForm != null;
    }

    void AcknowledgeScreenAlarms(object obj)
    {
        // The alarm panel takes priority, so CurrentForm is not acknowledged while the alarm list
        // is visible.
        if (IsVisibleBottomPanelAlarm)
        {
            AlarmsViewModel?.AcknowledgePageCommand.Execute(obj);
            return;
        }

        CurrentForm?.Acknowledge();
    }

    bool CanGoToBottomPanel1()
    {
        return IsVisibleBottomPanel2 || IsVisibleBottomPanelAlarm;
    }

    /// <summary>
    /// The flags are reset before CurrentForm is touched. When Backward returns a non-null form,
    /// the setter calls back into this method, finds neither panel 2 nor the alarm panel visible,
    /// and returns at once. If the alarm list had cleared the form, stepping back restores the
    /// previous one. This moves the history cursor but adds no entry, and a null from Backward
    /// leaves no form shown.
    /// </summary>
    void GoToBottomPanel1()
    {
        if (IsVisibleBottomPanel2 || IsVisibleBottomPanelAlarm)
        {
            IsVisibleBottomPanelAlarm = false;
            IsVisibleBottomPanel2 = false;
            IsVisibleBottomPanel1 = true;

            if (CurrentForm == null)
            {
                CurrentForm = _formMovementHistory.Backward();
            }
        }
    }

    bool CanLockMessages(object arg)
    {
        return false;
    }

    void LockMessages(object obj)
    {
    }

    bool CanUnlockMessages(object arg)
    {
        return false;
    }

    void UnlockMessages(object obj)
    {
    }

    bool CanExit(object arg)
    {
        return true;
    }

    void Exit(object obj)
    {
        Close?.Invoke();
    }

    #endregion

    #region Event Handlers

    void BootCompletedHandler(object sender, EventArgs e)
    {
        // CurrentProject must be assigned before InitializeCurrentForm, because the CurrentForm
        // setter dereferences CurrentProject.TopScreens.
        CurrentProject = BootLoader.Instance.CurrentProject?.ViewModel;

        if (CurrentProject != null)
        {
            InitializeCurrentForm();

            InitFuncKeyCommands();
            // An empty property name notifies bindings that every property changed. This refreshes
            // everything that read null values before boot finished.
            OnPropertyChanged(string.Empty);
        }

        // The job name here is "SecondaryViewModel_EachSecondAction". The timer job starts even
        // when no project was loaded, so the clock keeps running in that case.
        string workerName = nameof(SecondaryViewModel) + "_" + nameof(EachSecondAction);
        TimeWorkers.StartNewWorker(PredefinedWorker.OneSecondTimer,
            new Job(workerName, EachSecondAction));
    }

    void OpenTabFormEventHandler(object sender, EventArgs args)
    {
    }

    void TransitionToFormEventHandler(object sender, TransitionToFormEventArgs args)
    {
        // Without this guard, every open viewer window on the shared bus would navigate on the
        // same event.
        if (!IsActiveCurrentWindow) return;

        TransitionToForm(args.FormName);
    }

    void TransitionToItemEventHandler(object sender, TransitionToItemEventArgs args)
    {
        if (!IsActiveCurrentWindow) return;

        TransitionToItem(args.ItemFullName);
    }

    void TransitionToAlarmsEventHandler(object sender, TransitionToAlarmsEventArgs args)
    {
    }

    void BackwardToFormEventHandler(object sender, EventArgs args)
    {
        if (!IsActiveCurrentWindow) return;

        BackwardToForm();
    }

    void ForwardToFormEventHandler(object sender, EventArgs args)
    {
        if (!IsActiveCurrentWindow) return;

        ForwardToForm();
    }

    /// <summary>
    /// Steps through NoWindowForms in list order, not through history. If the current form is not
    /// in the list, for example null after opening the alarm list, it jumps to the first form. At
    /// index 0 nothing happens, with no wrap-around. For example, with three forms and the current
    /// one at index 2, index 1 becomes current.
    /// </summary>
    void PreviousToFormEventHandler(object sender, EventArgs args)
    {
        if (!IsActiveCurrentWindow) return;

        var baseFormViewModel = CurrentForm;

        var index = CurrentProject.NoWindowForms.IndexOf(baseFormViewModel);
        if (index < 0)
        {
            CurrentForm = CurrentProject.NoWindowForms.FirstOrDefault() as BaseFormViewModel;
            _formMovementHistory.AddNext(CurrentForm);
            _settings.DebugForm = CurrentForm.Name;
            TrainerViewerSettings.Save(_settings);
        }
        else if (index > 0)
        {
            CurrentForm = CurrentProject.NoWindowForms[index - 1] as BaseFormViewModel;
            _formMovementHistory.AddNext(CurrentForm);
            _settings.DebugForm = CurrentForm.Name;
            TrainerViewerSettings.Save(_settings);
        }
    }

    /// <summary>
    /// This mirrors PreviousToFormEventHandler. On the last form (index Count - 1) it does nothing.
    /// If the current form is not in the list, it jumps to the first form, not the next one.
    /// </summary>
    void NextToFormEventHandler(object sender, EventArgs args)
    {
        if (!IsActiveCurrentWindow) return;

        var baseFormViewModel = CurrentForm;

        var index = CurrentProject.NoWindowForms.IndexOf(baseFormViewModel);
        if (index < 0)
        {
            CurrentForm = CurrentProject.NoWindowForms.FirstOrDefault() as BaseFormViewModel;
            _formMovementHistory.AddNext(CurrentForm);
            _settings.DebugForm = CurrentForm.Name;
            TrainerViewerSettings.Save(_settings);
        }
        else if (index < CurrentProject.NoWindowForms.Count - 1)
        {
            CurrentForm = CurrentProject.NoWindowForms[index + 1] as BaseFormViewModel;
            _formMovementHistory.AddNext(CurrentForm);
            _settings.DebugForm = CurrentForm.Name;
            TrainerViewerSettings.Save(_settings);
        }
    }

    void AcknowledgeAllEventHandler(object sender, EventArgs args)
    {
        // Both guards must pass. The flag must be set, and the cursor must be over this window.
        // Then every alarm is acknowledged, not just the visible page.
        if (!BaseViewModel.UsedInViewer) return;
        if (!IsActiveCurrentWindow) return;

        AlarmsViewModel?.AcknowledgeAll();
    }

    void ToAssociatedFormEventHandler(object sender, EventArgs args)
    {
        if (!IsActiveCurrentWindow) return;

        // The item comes from the active faceplate window's data context. Only process-control
        // view models with a non-empty ItemFullName lead anywhere, and the target is the first
        // form containing that item.
        var faceplate = FaceplateWindowSlot.GetActiveFaceplate();
        if (faceplate != null)
        {
            var controlViewModel = faceplate.DataContext as BaseControlProcessViewModel;
            if (controlViewModel != null && !string.IsNullOrEmpty(controlViewModel.ItemFullName))
            {
                TransitionToItem(controlViewModel.ItemFullName);
            }
        }
    }

    void EachSecondAction()
    {
        // This runs on the shared one-second timer worker. SetValue raises the change notification
        // that refreshes the displayed clock.
        CurrentTime = DateTime.Now;
    }

    #endregion

    void InitFuncKeyCommands()
    {
        F1Command = GetFuncKeyCommand(Key.F1);
        F2Command = GetFuncKeyCommand(Key.F2);
        F3Command = GetFuncKeyCommand(Key.F3);
        F4Command = GetFuncKeyCommand(Key.F4);
        F5Command = GetFuncKeyCommand(Key.F5);
        F6Command = GetFuncKeyCommand(Key.F6);
        F7Command = GetFuncKeyCommand(Key.F7);
        F8Command = GetFuncKeyCommand(Key.F8);
        F9Command = GetFuncKeyCommand(Key.F9);
        F10Command = GetFuncKeyCommand(Key.F10);
        F11Command = GetFuncKeyCommand(Key.F11);
        F12Command = GetFuncKeyCommand(Key.F12);

        // The private setters raise no notifications, so each F-key command is announced here for
        // bindings created before boot finished.
        OnPropertyChanged(nameof(F1Command));
        OnPropertyChanged(nameof(F2Command));
        OnPropertyChanged(nameof(F3Command));
        OnPropertyChanged(nameof(F4Command));
        OnPropertyChanged(nameof(F5Command));
        OnPropertyChanged(nameof(F6Command));
        OnPropertyChanged(nameof(F7Command));
        OnPropertyChanged(nameof(F8Command));
        OnPropertyChanged(nameof(F9Command));
        OnPropertyChanged(nameof(F10Command));
        OnPropertyChanged(nameof(F11Command));
        OnPropertyChanged(nameof(F12Command));
    }

    /// <summary>
    /// The first function-key definition whose KeyValue matches wins. With no match this returns
    /// null and that key stays unbound. The null-forgiving access relies on this being called only
    /// after the boot handler has found a loaded project.
    /// </summary>
    ICommand GetFuncKeyCommand(Key funcKey)
    {
        var item = BootLoader.Instance.CurrentProject!.FuncKeys.FirstOrDefault(e => e.KeyValue == funcKey);
        return item?.ViewModel.ExecuteCommand;
    }
}
