/*
 * Drives the viewer's main window. The constructor subscribes to the shared event bus, builds the
 * commands, picks the project file and starts BootLoader without waiting. Navigation from
 * commands, bus events and alarms funnels into TransitionToForm, TransitionToItem, BackwardToForm
 * and ForwardToForm, which set CurrentForm, record history and save the form name as DebugForm.
 * CurrentForm and the three bottom-panel flags together decide whether a screen form or the alarm
 * list is shown. Handlers for project bindings start and stop polling through Start and Stop, run
 * user tasks and clear messages. EachSecondAction stops everything once the project lifetime has
 * passed.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DataAccess.CommonBinding;
using DataAccess.Service;
using Shared.Helpers;
using Shared.MvvmHelpers;
using Trainer.Alarm.Controls.ViewModel;
using Trainer.Alarm.Storage;
using Trainer.Alarm.Storage.AmbientContext;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Helpers;
using Trainer.InputDialogs.StandartDialogs;
using Trainer.Model;
using Trainer.Model.Form;
using Trainer.Model.Form.Interface;
using Trainer.Model.Form.ViewModel;
using Trainer.Model.Interface;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Project.Interface;
using Trainer.Pcs7Trends.View;
using Trainer.Settings;
using Trainer.Settings.Common;
using Trainer.Trend.Storage.AmbientContext;
using Trainer.UserTasksEngine;
using Trainer.UserTasksEngine.AmbientContext;
using Trainer.UserTasksEngine.ViewModel;

namespace Trainer.App.Viewer
{
	using ProcessHolder = Shared.ProcessHolder.ProcessHolder;
	using FormMovementHistory = Trainer.Model.Form.FormMovementHistory;
	using ProgressViewModel = Shared.CustomProgress.ViewModel.ProgressViewModel;
	using AlarmsViewModel = Trainer.Alarm.Controls.ViewModel.AlarmsViewModel;

	public sealed partial class MainViewModel : ViewModelBase
    {
        #region fields
        private IProjectViewModel _currentProjectViewModel;
		private BaseFormViewModel _currentForm;
        /// <summary>
        /// Settings are opened once and written back with TrainerViewerSettings.Save each time
        /// navigation changes the screen form, so the last form shown is kept as DebugForm.
        /// </summary>
        private readonly TrainerViewerSettings _settings = TrainerViewerSettings.Open();
	    /// <summary>
	    /// Back-and-forward history of screen forms; a null entry stands for the alarm list view
	    /// opened by ShowAlarmsList.
	    /// </summary>
	    private readonly FormMovementHistory _formMovementHistory;
	    private WeakEventsBus _eventsBus;
	    private DateTime _currentTime = DateTime.Now;
	    /// <summary>
	    /// Bottom panel 1, panel 2 and the alarm panel are switched so that one is visible at a
	    /// time; panel 1 is shown first.
	    /// </summary>
	    private bool _isVisibleBottomPanel1 = true;
	    private bool _isVisibleBottomPanel2;
	    private bool _isVisibleBottomPanelAlarm;
        /// <summary>
        /// Reference point for the lifetime check in EachSecondAction; once the project stops for
        /// lifetime, it is set to DateTime.MaxValue.
        /// </summary>
        private DateTime _appTimeStarted = DateTime.MinValue;
        /// <summary>
        /// Volatile because Start and Stop may be reached from binding callbacks on other threads;
        /// each flag blocks a second call while the first is still running.
        /// </summary>
        private volatile bool _starting, _stopping;
        private readonly ProcessHolder _processHolder = ProcessHolder.CurrentHolder;
        #endregion //fields

        #region consructors
        public MainViewModel()
        {
            // Static flag; AcknowledgeAllEventHandler also checks it.
            Trainer.Model.ViewModel.BaseViewModel.UsedInViewer = true;
            // Every bus handler below filters with IsActiveCurrentWindow, so a bus event acts only
            // in the window under the cursor.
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
			// Function key commands are not created here; InitFuncKeyCommands fills F1Command to
			// F12Command.
			CloseCommand = new ViewCommand(ExecuteCloseCommand, CanExecuteCloseCommand);
            TransitionToFormCommand = new ViewCommand(ExecuteTransitionToFormCommand, CanExecuteTransitionToFormCommand);
            ShowTrendCommand = new ViewCommand(ExecuteShowTrendCommand, CanExecuteShowTrendCommand);
            ShowAlarmsListCommand = new ViewCommand(ShowAlarmsList, CanShowAlarmsList);
            ShowIncomingAlarmsListCommand = new ViewCommand(ShowIncomingAlarmsList, CanShowIncomingAlarmsList);
            ShowUnacknowledgedAlarmsListCommand = new ViewCommand(ShowUnacknowledgedAlarmsList, CanShowUnacknowledgedAlarmsList);
            ShowAcknowledgedAlarmsListCommand = new ViewCommand(ShowAcknowledgedAlarmsList, CanShowAcknowledgedAlarmsList);
            ShowGoneAlarmsListCommand = new ViewCommand(ShowGoneAlarmsList, CanShowGoneAlarmsList);
            ShowShelvedAlarmsListCommand = new ViewCommand(ShowShelvedAlarmsList, CanShowShelvedAlarmsList);
            ShowActiveAlarmsListCommand = new ViewCommand(ShowActiveAlarmsList, CanShowActiveAlarmsList);
            ShowOperatorActionsListCommand = new ViewCommand(ShowOperatorActionsList, CanShowOperatorActionsList);
            TransitionToAlarmAssociatedFormCommand = new ViewCommand(TransitionToAlarmAssociatedForm, CanTransitionToAlarmAssociatedForm);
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

            // An empty or missing settings path falls back to a file dialog that starts from that
            // path.
            string projectFile = string.Empty;
            if (!String.IsNullOrEmpty(_settings.Project) && File.Exists(_settings.Project))
                projectFile = _settings.Project;
            else
                projectFile = InputDialogs.StandartDialogs.WindowsDialogs.SelectFileToOpen(_settings.Project, "project", "Файл проекта тренажера (*.project)|*.project", 1);

            // Completed is subscribed before BootAsync starts so the completion is not missed.
            // BootAsync is not awaited, so the constructor returns while loading continues.
            BootLoader.Instance.Completed += BootCompletedHandler;
            BootLoader.Instance.BootAsync(projectFile);
        }
        #endregion //consructors

        #region properties
        public IProjectViewModel CurrentProject
	    {
            get { return _currentProjectViewModel; }
            set { SetValue(ref _currentProjectViewModel, value); }
	    }

	    public ProgressViewModel Progress
	    {
	        get { return BootLoader.Instance.Progress; }
	    }

        public AlarmsViewModel AlarmsViewModel
        {
            get { return BootLoader.Instance.Messages; }
        }

        public ProtocolViewModel Protocols
	    {
	        get { return BootLoader.Instance.Protocols; }
	    }

	    public BaseFormViewModel CurrentForm
	    {
			get { return _currentForm; }
			set
			{
			    // Setting a form checks its name among TopScreens and returns from panel 2 or the
			    // alarm panel to panel 1; setting null unchecks all screens. Both branches use
			    // CurrentProject, so this setter needs a loaded project.
			    SetValue(ref _currentForm, value);

			    if (_currentForm != null)
			    {
                    CurrentProject.TopScreens.CheckScreen(_currentForm.Name);
                    GoToBottomPanel1();
                }
			    else
			        CurrentProject.TopScreens.UncheckAllScreens();
			}
	    }

        public DateTime CurrentTime
        {
            get { return _currentTime; }
            set { SetValue(ref _currentTime, value); }
        }

	    public bool IsVisibleBottomPanel1
	    {
	        get { return _isVisibleBottomPanel1; }
	        set { SetValue(ref _isVisibleBottomPanel1, value); }
	    }

	    public bool IsVisibleBottomPanel2
	    {
	        get { return _isVisibleBottomPanel2; }
	        set { SetValue(ref _isVisibleBottomPanel2, value); }
	    }

	    public bool IsVisibleBottomPanelAlarm
	    {
	        get { return _isVisibleBottomPanelAlarm; }
	        set { SetValue(ref _isVisibleBottomPanelAlarm, value); }
	    }

        /// <summary>
        /// True only while the mouse cursor is over the window that GetWindow returns; the bus
        /// handlers use it to decide which window responds.
        /// </summary>
        private bool IsActiveCurrentWindow
        {
            get { return WindowsHelper.IsCursorOverWindow(GetWindow?.Invoke()); }
        }
        #endregion //properties

		#region Commands
        /// <summary>
        /// Supplied by the view. ShowTrendCommand, Start and Stop invoke GetWindow without a null
        /// check, so it must be set before those run.
        /// </summary>
        public Action Close { get; set; }
        public Func<Window> GetWindow { get; set; }
        /// <summary>
        /// Null until InitFuncKeyCommands runs, and it stays null for keys that have no configured
        /// function key.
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
		
		#region CloseCommand
		
		private bool CanExecuteCloseCommand(object arg)
		{
			return true;
		}

        private void ExecuteCloseCommand(object obj)
        {
            Close?.Invoke();
        }

        #endregion //CloseCommand

        #region TransitionToFormCommand
        private bool CanExecuteTransitionToFormCommand(object arg)
        {
            // Rejects null, non-string and empty arguments.
            var formName = arg as string;
            return formName != null && !string.IsNullOrEmpty(formName);
        }

        /// <summary>
        /// Routed through the bus handler with a null sender, so the command does nothing unless
        /// the cursor is over this window.
        /// </summary>
        private void ExecuteTransitionToFormCommand(object obj)
        {
            var formName = obj as string;
            if (formName != null)
                TransitionToFormEventHandler(null,new TransitionToFormEventArgs(formName));
        }
        #endregion //TransitionToFormCommand

        #region ShowTrendCommand

        private bool CanExecuteShowTrendCommand(object arg)
        {
            return true;
        }

        private void ExecuteShowTrendCommand(object obj)
        {
            Pcs7TrendsWindow.Show(GetWindow.Invoke());
        }
        #endregion //ShowTrendCommand

        #region ShowAlarmsListCommand

        private bool CanShowAlarmsList(object arg)
        {
            return IsVisibleBottomPanel1;
        }

        /// <summary>
        /// Switches to the alarm panel, then clears CurrentForm and records that null in history so
        /// back and forward can return to the alarm list. The command is enabled only while panel 1
        /// is visible.
        /// </summary>
        private void ShowAlarmsList(object obj)
        {
            ShowAlarmsList();
            CurrentForm = null;
            _formMovementHistory.AddNext(CurrentForm);
        }
        #endregion //ShowAlarmsListCommand

        #region ShowIncomingAlarmsListCommand

        private bool CanShowIncomingAlarmsList(object arg)
        {
            return AlarmsViewModel != null;
        }

        private void ShowIncomingAlarmsList(object obj)
        {
            // Each alarm page command only changes the page of the alarm list and leaves the
            // visible panel as it is.
            if (AlarmsViewModel != null)
            {
                AlarmsViewModel.CurrentPage = AlarmsListPage.Incoming;
            }
        }
        #endregion //ShowIncomingAlarmsListCommand

        #region ShowUnacknowledgedAlarmsListCommand

        private bool CanShowUnacknowledgedAlarmsList(object arg)
        {
            return AlarmsViewModel != null;
        }

        private void ShowUnacknowledgedAlarmsList(object obj)
        {
            if (AlarmsViewModel != null)
            {
                AlarmsViewModel.CurrentPage = AlarmsListPage.Unacknowledged;
            }
        }
        #endregion //ShowUnacknowledgedAlarmsListCommand

        #region ShowAcknowledgedAlarmsListCommand

        private bool CanShowAcknowledgedAlarmsList(object arg)
        {
            return AlarmsViewModel != null;
        }

        private void ShowAcknowledgedAlarmsList(object obj)
        {
            if (AlarmsViewModel != null)
            {
                AlarmsViewModel.CurrentPage = AlarmsListPage.Acknowledged;
            }
        }
        #endregion //ShowAcknowledgedAlarmsListCommand

        #region ShowGoneAlarmsListCommand

        private bool CanShowGoneAlarmsList(object arg)
        {
            return AlarmsViewModel != null;
        }

        private void ShowGoneAlarmsList(object obj)
        {
            if (AlarmsViewModel != null)
            {
                AlarmsViewModel.CurrentPage = AlarmsListPage.Inactive;
            }
        }
        #endregion //ShowGoneAlarmsListCommand

        #region ShowShelvedAlarmsListCommand

        private bool CanShowShelvedAlarmsList(object arg)
        {
            return AlarmsViewModel != null;
        }

        private void ShowShelvedAlarmsList(object obj)
        {
            if (AlarmsViewModel != null)
            {
                AlarmsViewModel.CurrentPage = AlarmsListPage.Hidden;
            }
        }
        #endregion //ShowShelvedAlarmsListCommand

        #region ShowActiveAlarmsListCommand

        private bool CanShowActiveAlarmsList(object arg)
        {
            return AlarmsViewModel != null;
        }

        private void ShowActiveAlarmsList(object obj)
        {
            if (AlarmsViewModel != null)
            {
                AlarmsViewModel.CurrentPage = AlarmsListPage.Active;
            }
        }
        #endregion //ShowActiveAlarmsListCommand

        #region ShowOperatorActionsListCommand

        private bool CanShowOperatorActionsList(object arg)
        {
            return AlarmsViewModel != null;
        }

        private void ShowOperatorActionsList(object obj)
        {
            if (AlarmsViewModel != null)
            {
                AlarmsViewModel.CurrentPage = AlarmsListPage.Actions;
            }
        }
        #endregion //ShowOperatorActionsListCommand

        #region TransitionToAlarmAssociatedFormCommand

        private bool CanTransitionToAlarmAssociatedForm(object arg)
        {
            // Enabled whenever a highest-priority alarm exists; executing also needs a non-empty
            // ItemFullName and goes through TransitionToItem.
            return AlarmsViewModel.HighPriorityAlarm != null;
        }

        private void TransitionToAlarmAssociatedForm(object obj)
        {
            if (AlarmsViewModel.HighPriorityAlarm != null && !string.IsNullOrEmpty(AlarmsViewModel.HighPriorityAlarm.ItemFullName))
                TransitionToItem(AlarmsViewModel.HighPriorityAlarm.ItemFullName);
        }
        #endregion //TransitionToAlarmAssociatedFormCommand

        #region GoToBottomPanel2Command

        private bool CanGoToBottomPanel2(object arg)
        {
            return IsVisibleBottomPanel1;
        }

        private void GoToBottomPanel2(object obj)
        {
            // Switches only from panel 1; from the alarm panel this does nothing.
            if (IsVisibleBottomPanel1)
            {
                IsVisibleBottomPanel1 = false;
                IsVisibleBottomPanel2 = true;
            }
        }
        #endregion //GoToBottomPanel2Command

        #region LoginCommand

        private bool CanLogin(object arg)
        {
            return false;
        }

        private void Login(object obj)
        {
        }
        #endregion //LoginCommand

        #region ShowAllReportsCommand

        private bool CanShowAllReports(object arg)
        {
            return true;
        }

        private void ShowAllReports(object obj)
        {
            // Opens the protocol window on the shared Protocols view model taken from BootLoader.
            Trainer.UserTasksEngine.Views.ProtocolWindow.ShowWindow(Protocols);
        }
        #endregion //ShowAllReportsCommand

        #region ItemTransitionToAssociatedFormCommand

        private bool CanTransitionToItemAssociatedForm(object arg)
        {
            return false;
        }

        private void TransitionToItemAssociatedForm(object obj)
        {
        }
        #endregion //ItemTransitionToAssociatedFormCommand

        #region TransitionToFormByNameCommand

        private bool CanTransitionToFormByName(object arg)
        {
            return false;
        }

        private void TransitionToFormByName(object obj)
        {
        }
        #endregion //TransitionToFormByNameCommand

        #region TransitionToLeftFormInCurrentLevelCommand

        private bool CanTransitionToLeftFormInCurrentLevel(object arg)
        {
            // TopScreens arranges screens in a grid looked up by the current form's name. Each Can
            // method repeats the neighbour lookup, so the arrow command is disabled at the grid's
            // edge and while the alarm list has cleared the current form. Moves go through
            // TransitionToForm, so they enter history and are saved.
            return CurrentProject != null && CurrentForm != null
                && CurrentProject.TopScreens.GetLeftScreen(CurrentForm.Name) != null;
        }

        private void TransitionToLeftFormInCurrentLevel(object obj)
        {
            if (CurrentProject != null && CurrentForm != null)
            {
                var screen = CurrentProject.TopScreens.GetLeftScreen(CurrentForm.Name);
                if (screen != null)
                    TransitionToForm(screen.FormName);
            }
        }
        #endregion //TransitionToLeftFormInCurrentLevelCommand

        #region TransitionToUpFormCommand

        private bool CanTransitionToUpForm(object arg)
        {
            return CurrentProject != null && CurrentForm != null
                && CurrentProject.TopScreens.GetUpScreen(CurrentForm.Name) != null;
        }

        private void TransitionToUpForm(object obj)
        {
            if (CurrentProject != null && CurrentForm != null)
            {
                var screen = CurrentProject.TopScreens.GetUpScreen(CurrentForm.Name);
                if (screen != null)
                    TransitionToForm(screen.FormName);
            }
        }
        #endregion //TransitionToUpFormCommand

        #region TransitionToDownFormCommand

        private bool CanTransitionToDownForm(object arg)
        {
            return CurrentProject != null && CurrentForm != null
                && CurrentProject.TopScreens.GetDownScreen(CurrentForm.Name) != null;
        }

        private void TransitionToDownForm(object obj)
        {
            if (CurrentProject != null && CurrentForm != null)
            {
                var screen = CurrentProject.TopScreens.GetDownScreen(CurrentForm.Name);
                if (screen != null)
                    TransitionToForm(screen.FormName);
            }
        }
        #endregion //TransitionToDownFormCommand

        #region TransitionToRightFormInCurrentLevelCommand

        private bool CanTransitionToRightFormInCurrentLevel(object arg)
        {
            return CurrentProject != null && CurrentForm != null
                && CurrentProject.TopScreens.GetRightScreen(CurrentForm.Name) != null;
        }

        private void TransitionToRightFormInCurrentLevel(object obj)
        {
            if (CurrentProject != null && CurrentForm != null)
            {
                var screen = CurrentProject.TopScreens.GetRightScreen(CurrentForm.Name);
                if (screen != null)
                    TransitionToForm(screen.FormName);
            }
        }
        #endregion //TransitionToRightFormInCurrentLevelCommand

        #region BackwardToFormCommand

        private bool CanBackwardToForm(object arg)
        {
            // Both history commands use the same checks as BackwardToForm and ForwardToForm, which
            // also serve the bus events.
            return _formMovementHistory.CanBackward;
        }

        private void BackwardToForm(object obj)
        {
            BackwardToForm();
        }
        #endregion //BackwardToFormCommand

        #region ForwardToFormCommand

        private bool CanForwardToForm(object arg)
        {
            return _formMovementHistory.CanForward;
        }

        private void ForwardToForm(object obj)
        {
            ForwardToForm();
        }
        #endregion //ForwardToFormCommand

        #region SaveFormCommand

        private bool CanSaveForm(object arg)
        {
            return false;
        }

        private void SaveForm(object obj)
        {
        }
        #endregion //SaveFormCommand

        #region ShowSavedFormCommand

        private bool CanShowSavedForm(object arg)
        {
            return false;
        }

        private void ShowSavedForm(object obj)
        {
        }
        #endregion //ShowSavedFormCommand

        #region ShowScreenPresetCommand

        private bool CanShowScreenPreset(object arg)
        {
            return false;
        }

        private void ShowScreenPreset(object obj)
        {
        }
        #endregion //ShowScreenPresetCommand

        #region SaveScreenPresetCommand

        private bool CanSaveScreenPreset(object arg)
        {
            return false;
        }

        private void SaveScreenPreset(object obj)
        {
        }
        #endregion //SaveScreenPresetCommand

        #region RemoveScreenPresetCommand

        private bool CanRemoveScreenPreset(object arg)
        {
            return false;
        }

        private void RemoveScreenPreset(object obj)
        {
        }
        #endregion //RemoveScreenPresetCommand

        #region AcknowledgeSoundAlarmsCommand

        private bool CanAcknowledgeSoundAlarms(object arg)
        {
            return false;
        }

        private void AcknowledgeSoundAlarms(object obj)
        {
        }
        #endregion //AcknowledgeSoundAlarmsCommand

        #region AcknowledgeScreenAlarmsCommand

        private bool CanAcknowledgeScreenAlarms(object arg)
        {
	        // While the alarm panel is visible, acknowledgement targets the shown alarm page
	        // through that page's own command; otherwise it targets the current form and needs
	        // one.
	        if (IsVisibleBottomPanelAlarm)
                return AlarmsViewModel.AcknowledgePageCommand.CanExecute(arg);
	        return CurrentForm != null;
        }

        private void AcknowledgeScreenAlarms(object obj)
        {
            if (IsVisibleBottomPanelAlarm)
            {
                AlarmsViewModel?.AcknowledgePageCommand.Execute(obj);
                return;
            }

            CurrentForm?.Acknowledge();
        }
        #endregion //AcknowledgeScreenAlarmsCommand

        #region GoToBottomPanel1Command

        private bool CanGoToBottomPanel1()
        {
            return IsVisibleBottomPanel2 || IsVisibleBottomPanelAlarm;
        }

        /// <summary>
        /// Called by its command and by the CurrentForm setter; it acts only when panel 2 or the
        /// alarm panel is visible.
        /// </summary>
        private void GoToBottomPanel1()
        {
            if (IsVisibleBottomPanel2 || IsVisibleBottomPanelAlarm)
            {
                // The flags are reset before CurrentForm is assigned below, so the setter's nested
                // call to this method sees neither panel visible and returns at once.
                IsVisibleBottomPanelAlarm = false;
                IsVisibleBottomPanel2 = false;
                IsVisibleBottomPanel1 = true;
                // A null form means the alarm list cleared it. The form that
                // FormMovementHistory.Backward returns is restored, and it may itself be null.
                if (CurrentForm == null)
			        CurrentForm = _formMovementHistory.Backward();
			}
        }
        #endregion //GoToBottomPanel1Command

	    #region LockMessagesCommand

	    private bool CanLockMessages(object arg)
	    {
	        return false;
	    }

	    private void LockMessages(object obj)
	    {
	    }
	    #endregion //LockMessagesCommand

	    #region UnlockMessagesCommand

	    private bool CanUnlockMessages(object arg)
	    {
	        return false;
	    }

	    private void UnlockMessages(object obj)
	    {
	    }
	    #endregion //UnlockMessagesCommand

	    #region ExitCommand

	    private bool CanExit(object arg)
	    {
	        return true;
	    }

	    private void Exit(object obj)
        {
            Close?.Invoke();
        }
        #endregion //ExitCommand
        #endregion //Commands

        #region Event handlers
        #region OpenTabFormEvent
        private void OpenTabFormEventHandler(object sender, EventArgs args)
        {
        }
        #endregion //OpenTabFormEvent

        #region TransitionToFormEvent
	    private void TransitionToFormEventHandler(object sender, TransitionToFormEventArgs args)
	    {
	        // Each navigation handler returns unless the cursor is over this view model's window,
	        // so only the window the user is pointing at reacts to a bus event.
	        if (!IsActiveCurrentWindow)
	            return;
            TransitionToForm(args.FormName);
	    }
	    #endregion //TransitionToFormEvent

	    #region TransitionToItemEvent
	    private void TransitionToItemEventHandler(object sender, TransitionToItemEventArgs args)
	    {
	        if (!IsActiveCurrentWindow)
	            return;
            TransitionToItem(args.ItemFullName);
	    }
	    #endregion //TransitionToItemEvent

	    #region TransitionToAlarmsEvent

	    private void TransitionToAlarmsEventHandler(object sender, TransitionToAlarmsEventArgs args)
	    {
	    }
        #endregion //TransitionToAlarmsEvent

        #region BackwardToFormEvent
        private void BackwardToFormEventHandler(object sender, EventArgs args)
	    {
            if (!IsActiveCurrentWindow)
                return;
            BackwardToForm();
	    }
	    #endregion //BackwardToFormEvent

	    #region ForwardToFormEvent
	    private void ForwardToFormEventHandler(object sender, EventArgs args)
	    {
            if (!IsActiveCurrentWindow)
                return;
            ForwardToForm();
	    }
	    #endregion //ForwardToFormEvent

	    #region PreviousToFormEvent
	    private void PreviousToFormEventHandler(object sender, EventArgs args)
	    {
            if (!IsActiveCurrentWindow)
                return;
            // Steps through NoWindowForms in list order. Index -1, when no form is shown or the
            // current one is not in the list, jumps to the first form, and index 0 stays put.
            // Example: with forms A, B, C and B current, the index is 1 and the view moves to A.
            int index = CurrentProject.NoWindowForms.IndexOf(CurrentForm);
	        if (index == -1)
	        {
                CurrentForm = CurrentProject.NoWindowForms.FirstOrDefault() as BaseFormViewModel;
                _formMovementHistory.AddNext(CurrentForm);
                if (CurrentForm != null)
                {
                    _settings.DebugForm = CurrentForm.Name;
                    TrainerViewerSettings.Save(_settings);
                }
            }
            else if (index > 0)
	        {
                CurrentForm = CurrentProject.NoWindowForms[index - 1] as BaseFormViewModel;
                _formMovementHistory.AddNext(CurrentForm);
                _settings.DebugForm = CurrentForm.Name;
                TrainerViewerSettings.Save(_settings);
	        }
        }
        #endregion //PreviousToFormEvent

        #region NextToFormEvent
        private void NextToFormEventHandler(object sender, EventArgs args)
	    {
            if (!IsActiveCurrentWindow)
                return;
            // Mirror of the previous-form handler. Example: with forms A, B, C and C current, the
            // index is 2, which equals Count - 1, so nothing changes; with A current, the view
            // moves to B.
            int index = CurrentProject.NoWindowForms.IndexOf(CurrentForm);
	        if (index == -1)
	        {
                CurrentForm = CurrentProject.NoWindowForms.FirstOrDefault() as BaseFormViewModel;
                _formMovementHistory.AddNext(CurrentForm);
                if (CurrentForm != null)
                {
                    _settings.DebugForm = CurrentForm.Name;
                    TrainerViewerSettings.Save(_settings);
                }
            }
	        else if (index < CurrentProject.NoWindowForms.Count - 1)
	        {
                CurrentForm = CurrentProject.NoWindowForms[index + 1] as BaseFormViewModel;
                _formMovementHistory.AddNext(CurrentForm);
                _settings.DebugForm = CurrentForm.Name;
                TrainerViewerSettings.Save(_settings);
	        }
	    }
	    #endregion //NextToFormEvent

	    #region AcknowledgeAllEvent
	    private void AcknowledgeAllEventHandler(object sender, EventArgs args)
	    {
	        // Acknowledges every alarm, not only the shown page, and only in the viewer window
	        // under the cursor.
	        if (Trainer.Model.ViewModel.BaseViewModel.UsedInViewer && IsActiveCurrentWindow)
	            AlarmsViewModel?.AcknowledgeAll();
	    }
	    #endregion //AcknowledgeAllEvent

	    #region ToAssociatedFormEvent
	    private void ToAssociatedFormEventHandler(object sender, EventArgs args)
	    {
            if (!IsActiveCurrentWindow)
                return;
            // Takes the faceplate that FaceplateWindowSlot reports as active and opens the form
            // holding its control process view model's item. Faceplates without such a data
            // context or item name are ignored.
            var activeFaceplate = FaceplateWindowSlot.GetActiveFaceplate();
	        if (activeFaceplate != null)
	        {
	            var controlProcess = activeFaceplate.DataContext as BaseControlProcessViewModel;
	            if (controlProcess != null && !string.IsNullOrEmpty(controlProcess.ItemFullName))
	                TransitionToItem(controlProcess.ItemFullName);
	        }
	    }
	    #endregion //ToAssociatedFormEvent
	    #endregion //Event handlers

	    #region Support methods

        /// <summary>
        /// Chooses the first screen form after loading, in this order: DebugForm when DebugMode is
        /// on, else StartForm, else the first form in NoWindowForms, which is then saved as
        /// DebugForm. A saved name that no longer matches any form falls through to that last
        /// choice. The method also feeds the alarm filter the distinct, non-empty form descriptions
        /// as locations, and starts a new history at the chosen form.
        /// </summary>
        private void InitializeCurrentForm()
        {
            if (CurrentProject != null)
            {
                var locations = CurrentProject.NoWindowForms
                    .Where(form => !string.IsNullOrEmpty(form.Description))
                    .Select(form => form.Description)
                    .Distinct();
                AlarmsViewModel.SetUserFilters.SetLocations(locations);

                if (_settings.DebugMode && !string.IsNullOrEmpty(_settings.DebugForm))
                    CurrentForm = CurrentProject.NoWindowForms.FirstOrDefault(e => e.Name == _settings.DebugForm) as BaseFormViewModel;
                else if (!string.IsNullOrEmpty(_settings.StartForm))
                    CurrentForm = CurrentProject.NoWindowForms.FirstOrDefault(e => e.Name == _settings.StartForm) as BaseFormViewModel;

                // When every form opens as a window, NoWindowForms yields null here, so
                // CurrentForm stays null and no history is created.
                if (CurrentForm == null && CurrentProject.Forms.Count > 0)
                {
                    CurrentForm = CurrentProject.NoWindowForms.FirstOrDefault() as BaseFormViewModel;
                    if (CurrentForm != null)
                    {
                        _settings.DebugForm = CurrentForm.Name;
                        TrainerViewerSettings.Save(_settings);
                    }
                }

                if (CurrentForm != null)
                    _formMovementHistory.CreateNewHistory(CurrentForm);
            }
        }

        /// <summary>
        /// Does nothing when the current form already holds the item. Otherwise the first form in
        /// Forms that contains it is chosen: a screen form becomes current, enters history and is
        /// saved as DebugForm. A window form opens in its own FormWindow and leaves CurrentForm and
        /// history unchanged. If no form matches, nothing happens.
        /// </summary>
        private void TransitionToItem(string itemFullName)
        {
            if (CurrentForm == null || !CurrentForm.ContainsItem(itemFullName))
            {
                var form = CurrentProject.Forms.FirstOrDefault(e => e.ContainsItem(itemFullName));
                if (form != null)
                {
                    if (!form.IsWindowForm)
                    {
                        CurrentForm = form as BaseFormViewModel;
                        _formMovementHistory.AddNext(CurrentForm);
                        _settings.DebugForm = CurrentForm.Name;
                        TrainerViewerSettings.Save(_settings);
                    }
                    else
                        FormWindow.Show(form, GetWindow?.Invoke());
                }
            }
        }

        /// <summary>
        /// Follows the same rules as TransitionToItem, with the form matched by exact name; asking
        /// for the current form's name does nothing.
        /// </summary>
        private void TransitionToForm(string formName)
        {
            if (CurrentForm == null || formName != CurrentForm.Name)
            {
                var form = CurrentProject.Forms.FirstOrDefault(e => e.Name == formName);
                if (form != null)
                {
                    if (!form.IsWindowForm)
                    {
                        CurrentForm = form as BaseFormViewModel;
                        _formMovementHistory.AddNext(CurrentForm);
                        _settings.DebugForm = CurrentForm.Name;
                        TrainerViewerSettings.Save(_settings);
                    }
                    else
                        FormWindow.Show(form, GetWindow?.Invoke());
                }
            }
        }

        /// <summary>
        /// BackwardToForm and ForwardToForm move through history. A null entry means the alarm list
        /// was shown there, so the alarm panel is reopened and no form name is saved. A non-null
        /// form returns to panel 1 through the CurrentForm setter.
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
                    ShowAlarmsList();
            }
        }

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
                    ShowAlarmsList();
            }
        }

        private void ShowAlarmsList()
        {
            if (IsVisibleBottomPanel1)
            {
                IsVisibleBottomPanel1 = false;
                IsVisibleBottomPanelAlarm = true;
                // Only a page still at the enum's default value is replaced by Unacknowledged; a
                // page chosen earlier is kept.
                if (AlarmsViewModel.CurrentPage == default(AlarmsListPage))
                    AlarmsViewModel.CurrentPage = AlarmsListPage.Unacknowledged;
            }
        }

        /// <summary>
        /// Updates CurrentTime and enforces the project lifetime in minutes; zero or less means no
        /// limit.
        /// </summary>
        private void EachSecondAction()
        {
            CurrentTime = DateTime.Now;
            if (CurrentProject != null)
            {
                int lifetime = CurrentProject.GetExtension().Lifetime;
                if (lifetime > 0)
                {
                    // Example: a lifetime of 30 with _appTimeStarted at 10:00 triggers at 10:30.
                    // Afterwards _appTimeStarted is DateTime.MaxValue, the difference is negative
                    // and the check never passes again.
                    if ((CurrentTime - _appTimeStarted).TotalMinutes >= lifetime)
                    {
                        _appTimeStarted =  DateTime.MaxValue; //Устанавливаем значение, чтобы не останавливать работу более одного раза
                        // Unsubscribing first means a later model preparation value of 0 can no
                        // longer restart polling, and task and clear-message values are no longer
                        // acted on.
                        CurrentProject.ModelPreparationFlagBinding.ValueReaded -= ModelPreparationFlagBinding_ValueReaded;
                        CurrentProject.UserTaskBinding.ValueReaded -= UserTaskBindingReadedHandler;
                        CurrentProject.CurrentTaskTimeSecondsBinding.ValueReaded -= CurrentTaskTimeSecondsReadedHandler;
                        CurrentProject.ClearMessagesInvokerBinding.ValueReaded -= ClearMessagesInvokerHandler;
                        // Stop runs only if the provider is still running.
                        if (ServiceContext.DataAccessProvider.IsStarted)
                            Stop();
                    }
                }
            }
        }
        //Вызывается при изменении значения на CurrentProject.ModelPreparationFlagBinding

        void ModelPreparationFlagBinding_ValueReaded(object sender, ValueReadedEventArgs args)
        {
            // The value is read as an integer: 0 starts polling, 1 stops it, and other values are
            // ignored. The IsStarted checks make repeated reads of the same value do nothing.
            switch (args.ToInt())
            {
                case 0: //Возобновление опроса
                    if (!ServiceContext.DataAccessProvider.IsStarted)
                    {
                        try
                        {
                            Start();
                        }
                        catch
                        {
                            ;//Если от opc-сервера одновременно получить большое количество запросов, то он может не успеть ответить и повиснуть, из-за чего опрос не может начаться
                        }
                    }
                    break;
                case 1: //Остановка опроса
                    if (ServiceContext.DataAccessProvider.IsStarted)
                    {
                        try
                        {
                            Stop();
                        }
                        catch
                        {
                            ; //Если от opc-сервера одновременно получить большое количество запросов, то он может не успеть ответить и повиснуть, из-за чего опрос не может остановиться
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A value of -1 ends the current task; any other value starts one if none is running.
        /// Repeated reads in the same state change nothing, so the alarm storage handlers are never
        /// added twice.
        /// </summary>
        private void UserTaskBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            if (CurrentProject != null)
            {
                if (args.ToInt() == -1) //Конец задания
                {
                    if (TasksContext.Instance.InProgress)
                    {
                        // The alarm handlers are removed before StopAsync, so alarms arriving
                        // while the task stops are not added to its protocol. StopAsync is not
                        // awaited.
                        AlarmStorageContext.Storage.AddItemsEvent -= AddItemsEventHandler;
                        AlarmStorageContext.Storage.AddItemEvent -= AddItemEventHandler;
                        TasksContext.Instance.StopAsync();
                    }
                }
                else
                {
                    if (!TasksContext.Instance.InProgress)
                    {
                        TasksContext.Instance.Start();
                        // Chained assignment: the storage's TimeSeconds is set, and the same
                        // integer goes to Protocols.TimeSeconds. This happens only when the
                        // binding already holds a value.
                        if (CurrentProject.CurrentTaskTimeSecondsBinding.IsSet)
                            Protocols.TimeSeconds = AlarmStorageContext.Storage.TimeSeconds = CurrentProject.CurrentTaskTimeSecondsBinding.ToInt();
                        // Subscribed after the task starts, so each alarm added to storage from
                        // now on is copied into the task protocol.
                        AlarmStorageContext.Storage.AddItemsEvent += AddItemsEventHandler;
                        AlarmStorageContext.Storage.AddItemEvent += AddItemEventHandler;
                    }
                }
            }
        }

        private void AddItemEventHandler(object sender, AlarmItemEventArgs singleArgs)
        {
            // The protocol entry is keyed by the alarm's item name and holds the alarm's common
            // message.
            TasksContext.Instance.AddProtocolItem(singleArgs.Alarm.ItemFullName, new ProtocolItem(singleArgs.Alarm.GetCommonMessage()));
        }

        private void AddItemsEventHandler(object sender, AlarmItemsEventArgs manyArgs)
        {
            // A batch is handled as its individual alarms, in collection order.
            foreach (AlarmItemEventArgs singleArgs in manyArgs.ItemArgsCollection)
                AddItemEventHandler(sender, singleArgs);
        }

        private void CurrentTaskTimeSecondsReadedHandler(object sender, ValueReadedEventArgs args)
        {
            Protocols.TimeSeconds = AlarmStorageContext.Storage.TimeSeconds = args.ToInt();
        }

        void ClearMessagesInvokerHandler(object sender, ValueReadedEventArgs args)
        {
            // Only the value 1 clears; the alarm storage, the alarm view model and the protocols
            // are reset in that order.
            if (args.ToInt() == 1)
            {
                AlarmStorageContext.Storage.Reset();
                AlarmsViewModel.Reset();
                Protocols.Reset();
            }
        }

        /// <summary>
        /// Walks every form, window forms included, and asks each canvas item to write its
        /// setpoints to the server.
        /// </summary>
        private void WriteSetpoints()
        {
            if (CurrentProject != null)
            {
                foreach (var form in CurrentProject.Forms)
                {
                    foreach (IFormItemViewModel canvasItem in form.CanvasItems)
                    {
                        canvasItem.WriteSetpointsToServer();
                    }
                }
            }
        }

	    private void Start()
	    {
            // Marshalled onto the window's dispatcher with a blocking Invoke, so it can be called
            // from a binding callback thread. _starting is checked and set on the dispatcher and
            // cleared only after the provider has started, so calls in between return at once.
            GetWindow.Invoke().Dispatcher.Invoke(() =>
            {
                if (_starting)
                    return;
                _starting = true;
                // Alarm storage, the alarm view model, protocols and trend settings are brought
                // up, and existing messages are applied to item states, all before polling begins.
                AlarmStorageContext.Storage.Connect();
                AlarmsViewModel.Run();
                Protocols.Run();
	            TrendStorageContext.Storage.IsEnabled = CurrentProject.IsEnabledTrend;
	            TrendStorageContext.Storage.IsEnabledFlushTrendOnQuit = CurrentProject.IsEnabledFlushTrendOnQuit;
                CommonSettings.MessagesStorageIsDisabled = false;
                CurrentProject.ApplyExistedMessagesToItemStates();
                // The provider start runs on a long-running task to keep the UI thread free; MQ
                // variables are then resolved against the started provider.
                Task.Factory.StartNew(() =>
                {
                    ServiceContext.DataAccessProvider.Start();
                    ResolveMqVariables(ServiceContext.DataAccessProvider);
                    // Cleared through BeginInvoke so the flag changes on the dispatcher thread,
                    // like the check above.
                    GetWindow.Invoke().Dispatcher.BeginInvoke(new Action(() => { _starting = false; }));
                }, TaskCreationOptions.LongRunning);
            });
	    }

	    private void Stop()
	    {
            // _stopping blocks a nested or concurrent Stop until the cleanup below finishes.
            if (_stopping)
                return;

            _stopping = true;
            // Polling and storage shutdown run on the calling thread; the trend reset is not
            // awaited.
            ServiceContext.DataAccessProvider.Stop();
            TrendStorageContext.Storage.IsEnabled = false;
            CommonSettings.MessagesStorageIsDisabled = true;
            TrendStorageContext.Storage.ResetAsync();
            AlarmStorageContext.Storage.Close();
            // UI-bound state is cleared on the dispatcher with a blocking Invoke: the alarm and
            // protocol lists, each read binding's value, each form's group indicator, and the
            // state of each item and its control process view model.
            GetWindow.Invoke().Dispatcher.Invoke(new Action(delegate ()
            {
                AlarmsViewModel.Clear();
                Protocols.Clear();
                var bindings = ServiceContext.DataAccessProvider.GetReadBindings();
                foreach (var binding in bindings)
                    binding.ResetValue();
                if (CurrentProject != null)
                {
                    foreach (var form in CurrentProject.Forms)
                    {
                        form.GroupIndicator?.Reset();
                        foreach (var item in form.CanvasItems)
                        {
                            item.ResetState();
                            if (item.ControlProcessViewModel != null)
                                item.ControlProcessViewModel.ResetState();
                        }
                    }
                }
            }));
            // Reset only after the dispatcher work has finished, since Invoke blocks until then.
            _stopping = false;
	    }

	    /// <summary>
	    /// F1Command to F12Command have private setters that raise no notification, so each change
	    /// is announced with OnPropertyChanged for the view's bindings. Every control process view
	    /// model in every form then receives the function key list from
	    /// BootLoader.Instance.CurrentProject.
	    /// </summary>
	    private void InitFuncKeyCommands()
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
	        OnPropertyChanged("F1Command");
	        OnPropertyChanged("F2Command");
	        OnPropertyChanged("F3Command");
	        OnPropertyChanged("F4Command");
	        OnPropertyChanged("F5Command");
	        OnPropertyChanged("F6Command");
	        OnPropertyChanged("F7Command");
	        OnPropertyChanged("F8Command");
	        OnPropertyChanged("F9Command");
	        OnPropertyChanged("F10Command");
	        OnPropertyChanged("F11Command");
	        OnPropertyChanged("F12Command");
	        if (CurrentProject != null)
	        {
	            foreach (var form in CurrentProject.Forms)
	            {
	                foreach (var item in form.CanvasItems)
	                {
	                    if (item.ControlProcessViewModel != null)
	                    {
	                        item.ControlProcessViewModel.InitFuncKeyCommands(BootLoader.Instance.CurrentProject.FuncKeys);
	                    }
	                }
	            }
	        }
	    }

	    private ICommand GetFuncKeyCommand(Key funcKey)
	    {
	        // Takes the first function key entry whose KeyValue equals the key; with no match it
	        // returns null, leaving that key without a command.
	        var item = BootLoader.Instance.CurrentProject.FuncKeys.FirstOrDefault(e => e.KeyValue == funcKey);
	        if (item != null)
	            return item.ViewModel.ExecuteCommand;

	        return null;
	    }
        #endregion //Support methods
    }
}
