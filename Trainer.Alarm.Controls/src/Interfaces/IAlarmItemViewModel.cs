/*
 * Describes one alarm row as the list needs it: identity, priority, state, status and shelve
 * values, trip time in ticks, display texts and colours, and the icon. Callers refresh it from a
 * stored AlarmItem through Update and change it through Acknowledge, ToShelve, ToUnshelve and
 * CheckUnshelve.
 */
using MongoDB.Bson;

using System;
using System.Timers;

using Shared.TimeWorker;

using Trainer.Alarm.Controls.ViewModel;
using Trainer.Alarm.Storage;

namespace Trainer.Alarm.Controls.Interfaces;

public interface IAlarmItemViewModel
{
    string ItemFullName { get; }
    
    ObjectId Id { get; }
    
    AlarmPriority Priority { get; }
    
    AlarmState State { get; }
    
    AlarmStatus Status { get; }
    
    AlarmShelve Shelve { get; }

    long TripTicks { get; }

    string Location { get; }
    
    string Source { get; }
    
    AlarmCondition Condition { get; }

    bool AlarmIconVisible { get; set; }

    bool IsRemoved { get; set; }

    string Message { get; }

    AlarmIconViewModel AlarmIcon { get; set; }

    Criticalness AlarmCriticalness { get; }

    IdTicksKey AlarmIdTimeKey { get; }

    string BackgroundColor { get; }
    
    string ForegroundColor { get; }
    
    Job EachPulseJob { get; }

    void UpdateAlarmIcon();
    
    void Update(AlarmItem alarm);

    void Acknowledge();

    void ToShelve(DateTime unshelveTime);

    void ToUnshelve();

    void CheckUnshelve();

    /// <summary>
    /// Has the signature of ElapsedEventHandler, so it can be attached directly to the Elapsed
    /// event of a System.Timers.Timer.
    /// </summary>
    void OneMinuteTimerHandler(object? sender, ElapsedEventArgs e);
}
