/*
 * Implements IAlarmItemViewModel with fixed sample values that are set once in the constructor: a
 * high-priority, unacknowledged, active alarm drawn as white text on red. The update, acknowledge,
 * shelve and unshelve methods have empty bodies, so the object keeps those values after
 * construction. Most commands pair a can-execute check with an execute method that does nothing.
 * The can-execute checks read State and Shelve, so bound buttons enable or disable according to
 * those two values.
 */
using MongoDB.Bson;
using Shared.MvvmHelpers;
using Shared.TimeWorker;
using System;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;
using System.Timers;
using Trainer.Alarm.Controls.Interfaces;
using Timer = System.Timers.Timer;

namespace Trainer.Alarm.Controls.ViewModel.Design;

public sealed class AlarmItemViewModelDesign : IAlarmItemViewModel
{
    public string ItemFullName { get; }

    public ObjectId Id { get; }

    public Storage.AlarmPriority Priority { get; private set; }

    public Storage.AlarmState State { get; private set; }

    public Storage.AlarmStatus Status { get; private set; }

    public Storage.AlarmShelve Shelve { get; private set; }

    public long UnshelveTicks { get; private set; }

    public long TripTicks { get; private set; }

    public string Location { get; private set; }

    public string Source { get; private set; }

    public Storage.AlarmCondition Condition { get; private set; }

    public bool AlarmIconVisible { get; set; }
    public AlarmIconViewModel AlarmIcon { get; set; }

    /// <summary>
    /// Static, so one value is shared by every instance of this class.
    /// </summary>
    public static bool BlinkAllowed { get; set; }

    public bool IsRemoved { get; set; }

    public string Message { get; }

    public string BackgroundColor { get; private set; }

    public string ForegroundColor { get; private set; }

    public string Username { get; private set; }

    public Criticalness AlarmCriticalness { get; }

    public IdTicksKey AlarmIdTimeKey { get; }

    public Job EachPulseJob { get; }

    public ICommand AcknowledgeAlarmCommand { get; private set; }
    public ICommand AcknowledgePageCommand { get; private set; }
    public ICommand ShelveAlarmCommand { get; private set; }
    public ICommand UnshelveAlarmCommand { get; private set; }
    public ICommand ToAssociatedDisplayCommand { get; private set; }
    public ICommand ShowFaceplateCommand { get; private set; }
    public ICommand ShowTuningCommand { get; private set; }
    public ICommand ShowTrendCommand { get; private set; }

    /// <summary>
    /// Wires the commands before assigning values. Each can-execute delegate reads State and Shelve
    /// when it is queried, not when the command is created.
    /// </summary>
    public AlarmItemViewModelDesign()
    {
        AcknowledgeAlarmCommand = new ViewCommand(ExecuteAcknowledgeAlarmCommand, CanExecuteAcknowledgeAlarmCommand);
        ShelveAlarmCommand = new ViewCommand(ExecuteShelveAlarmCommand, CanExecuteShelveAlarmCommand);
        UnshelveAlarmCommand = new ViewCommand(ExecuteUnshelveAlarmCommand, CanExecuteUnshelveAlarmCommand);
        ToAssociatedDisplayCommand = new ViewCommand(ExecuteToAssociatedDisplayCommand, CanExecuteToAssociatedDisplayCommand);
        ShowFaceplateCommand = new ViewCommand(ExecuteShowFaceplateCommand, CanExecuteShowFaceplateCommand);
        ShowTuningCommand = new ViewCommand(ExecuteShowTuningCommand, CanExecuteShowTuningCommand);
        ShowTrendCommand = new ViewCommand(ExecuteShowTrendCommand, CanExecuteShowTrendCommand);

        Priority = Storage.AlarmPriority.High;
        State = Storage.AlarmState.Unacknowledged;
        Status = Storage.AlarmStatus.Active;
        Condition = Storage.AlarmCondition.OffToOn;

        Location = "РГД-1";
        Message = "HH = 100";
        // Ticks come from the local clock, so each instance reports the moment it was constructed
        // as its trip time.
        TripTicks = DateTime.Now.Ticks;
        AlarmIcon = new();
        // Color.ToString yields an ARGB hex string, such as "#FFFF0000" for red and "#FFFFFFFF"
        // for white.
        BackgroundColor = Colors.Red.ToString();
        ForegroundColor = Colors.White.ToString();
        Username = "operator";
        ItemFullName = "Form1/Item1";
    }

    /// <summary>
    /// The body is empty, so passing an alarm leaves every sample value unchanged.
    /// </summary>
    public void Update(Storage.AlarmItem alarm)
    {
    }

    public void UpdateAlarmIcon()
    {
    }

    public void Acknowledge()
    {
    }

    public void ToShelve(DateTime unshelveTime)
    {
    }

    public void ToUnshelve()
    {
    }

    public void CheckUnshelve()
    {
    }

    /// <summary>
    /// True only for an unacknowledged, unshelved alarm. The constructor sets State to
    /// Unacknowledged, so the result then rests on Shelve, which the constructor leaves at its enum
    /// default.
    /// </summary>
    private bool CanExecuteAcknowledgeAlarmCommand(object? e)
    {
        return State == Storage.AlarmState.Unacknowledged && Shelve == Storage.AlarmShelve.Unshelved;
    }

    private void ExecuteAcknowledgeAlarmCommand(object? e)
    {
    }

    /// <summary>
    /// Shelve and unshelve are mutually exclusive: exactly one is enabled while Shelve is Shelved
    /// or Unshelved.
    /// </summary>
    private bool CanExecuteShelveAlarmCommand(object? e)
    {
        return Shelve == Storage.AlarmShelve.Unshelved;
    }

    private void ExecuteShelveAlarmCommand(object? e)
    {
    }

    private bool CanExecuteUnshelveAlarmCommand(object? e)
    {
        return Shelve == Storage.AlarmShelve.Shelved;
    }

    private void ExecuteUnshelveAlarmCommand(object? e)
    {
    }

    /// <summary>
    /// Navigation and the faceplate, tuning and trend commands are always enabled.
    /// </summary>
    private bool CanExecuteToAssociatedDisplayCommand(object? e)
    {
        return true;
    }

    private void ExecuteToAssociatedDisplayCommand(object? e)
    {
    }

    private bool CanExecuteShowFaceplateCommand(object? arg)
    {
        return true;
    }

    private void ExecuteShowFaceplateCommand(object? obj)
    {
    }

    private bool CanExecuteShowTuningCommand(object? arg)
    {
        return true;
    }

    private void ExecuteShowTuningCommand(object? obj)
    {
    }

    private bool CanExecuteShowTrendCommand(object? arg)
    {
        return true;
    }

    private void ExecuteShowTrendCommand(object? obj)
    {
    }

    /// <summary>
    /// Timer callback with the signature of System.Timers.Timer.Elapsed. It only forwards to
    /// CheckUnshelve, which is empty here, so each tick has no effect.
    /// </summary>
    public void OneMinuteTimerHandler(object? sender, ElapsedEventArgs e)
    {
        CheckUnshelve();
    }
}
