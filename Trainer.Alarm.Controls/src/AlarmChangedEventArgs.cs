/*
 * Event data for an alarm change: either one changed alarm, or no alarm with only a flag telling a
 * normal update from a failed one.
 */
using System;
using Trainer.Alarm.Controls.Interfaces;

namespace Trainer.Alarm.Controls;

public sealed class AlarmChangedEventArgs : EventArgs
{
    public IAlarmItemViewModel Alarm { get; }

    public bool IsFailed { get; }

    private AlarmChangedEventArgs(bool isFailed)
    {
        IsFailed = isFailed;
    }

    private AlarmChangedEventArgs()
    {
    }

    /// <summary>
    /// Each access builds a new instance, with Alarm null and IsFailed false.
    /// </summary>
    public static AlarmChangedEventArgs Normal => new();

    public static AlarmChangedEventArgs Failed => new(true);

    public AlarmChangedEventArgs(IAlarmItemViewModel alarm)
    {
        Alarm = alarm;
    }
}
