/*
 * Supplies fixed design-time data for the alarm list view through IAlarmsViewModel. The
 * constructor fills both alarm collections with the same ten AlarmItemViewModelDesign objects,
 * selects the first, derives every counter and flag from their state, status and shelve values,
 * and opens the Unacknowledged page. Interface methods and command execute handlers do nothing.
 * The can-execute predicates hold the only logic: they read AlarmItems, CurrentSelectedAlarm and
 * HighPriorityAlarm, so buttons are enabled or disabled as the sample data dictates.
 */
using MongoDB.Bson;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

using Shared.MvvmHelpers;

using Trainer.Alarm.Controls.Interfaces;
using Trainer.Alarm.Storage;
using Trainer.Model.Delegates;

namespace Trainer.Alarm.Controls.ViewModel.Design;

public class AlarmsViewModelDesign : IAlarmsViewModel
{
    #region PublicProperties
    public ObservableCollection<IAlarmItemViewModel> AlarmItems { get; private set; }
    public ObservableCollection<IAlarmItemViewModel> HighPriorityAlarms { get; private set; }
    /// <summary>
    /// Not part of IAlarmsViewModel; it only gates AcknowledgeHighPriorityAlarmCommand through
    /// CanAcknowledgeHighPriorityAlarm.
    /// </summary>
    public IAlarmItemViewModel HighPriorityAlarm { get; set; }
    public IAlarmItemViewModel CurrentSelectedAlarm { get; set; }

    /// <summary>
    /// The counters and flags below are plain auto-properties filled once in the constructor;
    /// changing AlarmItems later does not recount them, and setting them raises no change
    /// notification.
    /// </summary>
    public int UnacknowledgedAlarmsCount { get; set; }
    public int AcknowledgedAlarmsCount { get; set; }
    public int ShelvedAlarmsCount { get; set; }
    public int TotalShelvedAlarmsCount { get; set; }
    public int ActiveAlarmsCount { get; set; }
    public bool ShowOnlyUnacknowledgedAlarms { get; set; }
    public bool HasActiveOrUnackedAlarms { get; set; }
    public bool HasUnackedAlarms { get; set; }
    public bool IsAutoScrollEnabled { get; set; }
    public AlarmsListPage CurrentPage { get; set; }

    public SetUserFiltersViewModelDesign SetUserFilters { get; private set; }
    public Func<DependencyObject> GetCurrentAlarmsDataGrid { get; set; }
    public Func<CollectionViewSource> GetCurrentAlarmsCollectionView { get; set; }
    #endregion

    public ICommand PauseCommand { get; private set; }
    public ICommand RunCommand { get; private set; }
    public ICommand AcknowledgePageCommand { get; private set; }
    public ICommand AcknowledgeHighPriorityAlarmCommand { get; private set; }
    public ICommand ShelveAlarmCommand { get; private set; }
    public ICommand UnshelveAlarmCommand { get; private set; }
    public ICommand HighPriorityCheckedCommand { get; private set; }
    public ICommand HighPriorityUncheckedCommand { get; private set; }
    public ICommand AcknowledgeSelectedAlarmCommand { get; private set; }
    public ICommand SetSortCommand { get; private set; }
    public ICommand GoToFirstAlarmCommand { get; private set; }
    public ICommand GoToPreviousAlarmCommand { get; private set; }
    public ICommand GoToNextAlarmCommand { get; private set; }
    public ICommand GoToLastAlarmCommand { get; private set; }
    public ICommand PrintProtocolCommand { get; private set; }

    public AlarmsViewModelDesign()
    {
        SetUserFilters = new SetUserFiltersViewModelDesign();

        // Each ViewCommand pairs an execute handler with its can-execute predicate from the
        // CommandsImplementation region.
        PauseCommand = new ViewCommand(ExecutePause, CanExecutePause);
        RunCommand = new ViewCommand(ExecuteRun, CanExecuteRun);
        AcknowledgePageCommand = new ViewCommand(ExecuteAcknowledgePageCommand, CanExecuteAcknowledgePageCommand);
        ShelveAlarmCommand = new ViewCommand(ExecuteShelveAlarmCommand, CanExecuteShelveAlarmCommand);
        UnshelveAlarmCommand = new ViewCommand(ExecuteUnshelveAlarmCommand, CanExecuteUnshelveAlarmCommand);
        HighPriorityCheckedCommand = new ViewCommand(ExecuteHighPriorityCheckedCommand, CanExecuteHighPriorityCheckedCommand);
        HighPriorityUncheckedCommand = new ViewCommand(ExecuteHighPriorityUncheckedCommand, CanExecuteHighPriorityUncheckedCommand);
        AcknowledgeHighPriorityAlarmCommand = new ViewCommand(AcknowledgeHighPriorityAlarm, CanAcknowledgeHighPriorityAlarm);
        AcknowledgeSelectedAlarmCommand = new ViewCommand(AcknowledgeSelectedAlarm, CanAcknowledgeSelectedAlarm);
        // SetSortCommand and PrintProtocolCommand take ViewCommand.ClampCan instead of handlers of
        // their own.
        SetSortCommand = ViewCommand.ClampCan;
        GoToFirstAlarmCommand = new ViewCommand(GoToFirstAlarm, CanGoToFirstAlarm);
        GoToPreviousAlarmCommand = new ViewCommand(GoToPreviousAlarm, CanGoToPreviousAlarm);
        GoToNextAlarmCommand = new ViewCommand(GoToNextAlarm, CanGoToNextAlarm);
        GoToLastAlarmCommand = new ViewCommand(GoToLastAlarm, CanGoToLastAlarm);
        PrintProtocolCommand = ViewCommand.ClampCan;

        AlarmItems = [];
        HighPriorityAlarms = [];
        // The same instance goes into both collections, so both lists hold one set of ten objects
        // and a change to an item shows in both.
        for (int i = 0; i < 10; i++)
        {
            var alarm = new AlarmItemViewModelDesign();
            AlarmItems.Add(alarm);
            HighPriorityAlarms.Add(alarm);
        }
        // FirstOrDefault would give null on an empty list; after the loop both collections hold
        // ten items, so the first one is selected.
        CurrentSelectedAlarm = AlarmItems.FirstOrDefault();
        HighPriorityAlarm = HighPriorityAlarms.FirstOrDefault();

        // Counts come from what each AlarmItemViewModelDesign reports; for example, if all ten
        // report Unacknowledged, UnacknowledgedAlarmsCount is 10, AcknowledgedAlarmsCount is 0 and
        // HasUnackedAlarms is true.
        UnacknowledgedAlarmsCount = AlarmItems.Count(alarm => alarm.State is AlarmState.Unacknowledged);
        AcknowledgedAlarmsCount = AlarmItems.Count(alarm => alarm.State is AlarmState.Acknowledged);
        ShelvedAlarmsCount = AlarmItems.Count(alarm => alarm.Shelve is AlarmShelve.Shelved);
        // No separate total is kept here, so it equals the shelved count.
        TotalShelvedAlarmsCount = ShelvedAlarmsCount;
        ActiveAlarmsCount = AlarmItems.Count(alarm => alarm.Status is AlarmStatus.Active);
        HasActiveOrUnackedAlarms = UnacknowledgedAlarmsCount > 0 || ActiveAlarmsCount > 0;
        HasUnackedAlarms = UnacknowledgedAlarmsCount > 0;
        IsAutoScrollEnabled = true;

        CurrentPage = AlarmsListPage.Unacknowledged;
    }

    /// <summary>
    /// Does nothing; the design data is never reset.
    /// </summary>
    public void Reset()
    {}

    #region PublicMethods
    public void AcknowledgePage()
    {}
    #endregion

    #region AlarmsFilters
    /// <summary>
    /// All filter handlers leave e.Accepted as it came, so they remove no item from any view.
    /// </summary>
    public void AlarmsFilter(FilterEventArgs e)
    {}
    public void IncomingAlarmsFilterHandler(FilterEventArgs e)
    {}
    public void UnacknowledgedAlarmsFilterHandler(FilterEventArgs e)
    {}
    public void AcknowledgedAlarmsFilterHandler(FilterEventArgs e)
    {}
    public void GoneAlarmsFilterHandler(FilterEventArgs e)
    {}
    public void ShelvedAlarmsFilterHandler(FilterEventArgs e)
    {}
    public void ActiveAlarmsFilterHandler(FilterEventArgs e)
    {}
    public void ActionsFilterHandler(FilterEventArgs e)
    {}
    #endregion

    #region CommandsImplementation
    /// <summary>
    /// Pause is always disabled and Run always enabled.
    /// </summary>
    private bool CanExecutePause(object e)
    {
        return false;
    }

    private void ExecutePause(object e)
    {}

    private bool CanExecuteRun(object e)
    {
        return true;
    }

    private void ExecuteRun(object e)
    {}

    /// <summary>
    /// Enabled whenever AlarmItems holds at least one alarm; with the ten sample alarms it is
    /// always true.
    /// </summary>
    private bool CanExecuteAcknowledgePageCommand(object e)
    {
        return AlarmItems.Count > 0;
    }

    private void ExecuteAcknowledgePageCommand(object e)
    {}

    /// <summary>
    /// Shelve needs a selected alarm that is Unshelved and Unshelve one that is Shelved, so for one
    /// alarm at most one of the two is enabled; any other Shelve value enables neither.
    /// </summary>
    private bool CanExecuteShelveAlarmCommand(object e)
    {
        return CurrentSelectedAlarm is not null && CurrentSelectedAlarm.Shelve is AlarmShelve.Unshelved;
    }

    private void ExecuteShelveAlarmCommand(object e)
    {}

    private bool CanExecuteUnshelveAlarmCommand(object e)
    {
        return CurrentSelectedAlarm is not null && CurrentSelectedAlarm.Shelve is AlarmShelve.Shelved;
    }

    private void ExecuteUnshelveAlarmCommand(object e)
    {}

    /// <summary>
    /// Both high-priority toggles are always enabled.
    /// </summary>
    private bool CanExecuteHighPriorityCheckedCommand(object arg)
    {
        return true;
    }

    private void ExecuteHighPriorityCheckedCommand(object obj)
    {}

    private bool CanExecuteHighPriorityUncheckedCommand(object arg)
    {
        return true;
    }

    private void ExecuteHighPriorityUncheckedCommand(object obj)
    {}

    /// <summary>
    /// Enabled while HighPriorityAlarm, set to the first high-priority sample, is not null.
    /// </summary>
    private bool CanAcknowledgeHighPriorityAlarm(object arg)
    {
        return HighPriorityAlarm is not null;
    }

    private void AcknowledgeHighPriorityAlarm(object obj)
    {}

    /// <summary>
    /// Needs only a selection, not an unacknowledged state.
    /// </summary>
    private bool CanAcknowledgeSelectedAlarm(object arg)
    {
        return CurrentSelectedAlarm is not null;
    }

    private void AcknowledgeSelectedAlarm(object obj)
    {}

    /// <summary>
    /// All four navigation commands are enabled whenever the list is non-empty; none checks where
    /// the selection is, so Previous is enabled even on the first alarm.
    /// </summary>
    private bool CanGoToFirstAlarm(object arg)
    {
        return AlarmItems.Count > 0;
    }

    private void GoToFirstAlarm(object obj)
    {}

    private bool CanGoToPreviousAlarm(object arg)
    {
        return AlarmItems.Count > 0;
    }

    private void GoToPreviousAlarm(object obj)
    {}

    private bool CanGoToNextAlarm(object arg)
    {
        return AlarmItems.Count > 0;
    }

    private void GoToNextAlarm(object obj)
    {}

    private bool CanGoToLastAlarm(object arg)
    {
        return AlarmItems.Count > 0;
    }

    private void GoToLastAlarm(object obj)
    {}
    #endregion
}
