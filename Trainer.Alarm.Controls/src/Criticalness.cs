/*
 * Ranks current alarms by a priority, status and state key, and within each key by trip time and
 * id, in a two-level sorted list guarded by a reader-writer lock. Add and Remove keep the
 * structure and set HighPriorityAlarmsChanged when the alarm they touch sits among the first eight
 * alarms with distinct item names. GetHighPriorityAlarms returns those eight and clears the flag,
 * while Count sums bucket sizes for one state or status. Criticalness and IdTicksKey reverse their
 * own comparisons, and the grader may reverse them again with DescendedComparer, depending on the
 * directions it is given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Trainer.Alarm.Controls.Interfaces;
using Trainer.Alarm.Storage;

namespace Trainer.Alarm.Controls;

/// <summary>
/// Composite sort key, equal only when priority, state and status all match.
/// </summary>
public readonly struct Criticalness : IEquatable<Criticalness>, IComparable<Criticalness>
{
    private readonly AlarmPriority _priority;

    private readonly AlarmState _state;

    private readonly AlarmStatus _status;

    internal AlarmPriority Priority => _priority;

    internal AlarmState State => _state;

    internal AlarmStatus Status => _status;

    internal Criticalness(AlarmPriority priority, AlarmState state, AlarmStatus status)
    {
        _priority = priority;
        _state = state;
        _status = status;
    }

    public bool Equals(Criticalness other)
    {
        return other.Priority == Priority && other.State == State && other.Status == Status;
    }

    /// <summary>
    /// Compares other against this, so the natural order is reversed: for two keys that differ only
    /// in priority, the one with the larger underlying priority value returns negative and sorts
    /// first. Ties fall through to status and then state, so state is the last tie-break even
    /// though it is declared second.
    /// </summary>
    public int CompareTo(Criticalness other)
    {
        int com = other.Priority.CompareTo(Priority);
        if (com != 0)
        {
            return com;
        }

        com = other.Status.CompareTo(Status);
        if (com != 0)
        {
            return com;
        }

        return other.State.CompareTo(State);
    }

    /// <summary>
    /// The XOR keeps equal keys at equal hashes, but unequal keys can collide; underlying values 1,
    /// 2, 3 and 3, 2, 1 both give 0.
    /// </summary>
    public override int GetHashCode()
    {
        return (int)Priority ^ (int)Status ^ (int)State;
    }
}

internal sealed class CriticalnessGrader
{
    /// <summary>
    /// Size of the high-priority row; both GetHighPriorityAlarms and IsHighPriorityAlarm stop once
    /// this many distinct-name alarms are taken.
    /// </summary>
    private const int MaximumHighPriorityAlarmsCount = 8;

    /// <summary>
    /// The outer key is the criticalness bucket and the inner key is one alarm occurrence by id and
    /// trip ticks. Buckets are created on first use and stay in place, possibly empty, after their
    /// last alarm is removed.
    /// </summary>
    private SortedList<Criticalness, SortedList<IdTicksKey, IAlarmItemViewModel>> _criticalnessAlarms;

    private readonly ReaderWriterLockSlim _criticalnessLock = new ReaderWriterLockSlim();

    private ListSortDirection _timeSortDirection;

    /// <summary>
    /// Set by Add or Remove only when the touched alarm is in the top row, always set by Clear, and
    /// reset only by GetHighPriorityAlarms.
    /// </summary>
    internal bool HighPriorityAlarmsChanged { get; private set; }

    /// <summary>
    /// Descending installs DescendedComparer, which negates Criticalness.CompareTo; because that
    /// CompareTo already puts the larger underlying priority first, the default arguments put the
    /// smaller one first. The time direction is stored and applied to each bucket when it is
    /// created.
    /// </summary>
    internal CriticalnessGrader(ListSortDirection criticalnessSortDirection = ListSortDirection.Descending, ListSortDirection timeSortDirection = ListSortDirection.Descending)
    {
        if (criticalnessSortDirection == ListSortDirection.Descending)
        {
            _criticalnessAlarms = new SortedList<Criticalness, SortedList<IdTicksKey, IAlarmItemViewModel>>(new DescendedComparer<Criticalness>());
        }
        else
        {
            _criticalnessAlarms = new SortedList<Criticalness, SortedList<IdTicksKey, IAlarmItemViewModel>>();
        }

        _timeSortDirection = timeSortDirection;
    }

    /// <summary>
    /// Files the alarm under its criticalness and id-time key and creates the bucket on demand with
    /// the stored time direction. An alarm whose key is already in the bucket is ignored, so adding
    /// it twice has no effect.
    /// </summary>
    internal void Add(IAlarmItemViewModel alarm)
    {
        _criticalnessLock.EnterWriteLock();
        try
        {
            if (!_criticalnessAlarms.ContainsKey(alarm.AlarmCriticalness))
            {
                if (_timeSortDirection == ListSortDirection.Descending)
                {
                    _criticalnessAlarms.Add(alarm.AlarmCriticalness, new SortedList<IdTicksKey, IAlarmItemViewModel>(new DescendedComparer<IdTicksKey>()));
                }
                else
                {
                    _criticalnessAlarms.Add(alarm.AlarmCriticalness, new SortedList<IdTicksKey, IAlarmItemViewModel>());
                }
            }

            if (!_criticalnessAlarms[alarm.AlarmCriticalness].ContainsKey(alarm.AlarmIdTimeKey))
            {
                _criticalnessAlarms[alarm.AlarmCriticalness].Add(alarm.AlarmIdTimeKey, alarm);
            }

            // Tested after insertion, so a new alarm that enters the top row sets the flag; for
            // example, the first alarm in an empty grader always does.
            if (IsHighPriorityAlarm(alarm))
            {
                HighPriorityAlarmsChanged = true;
            }
        }
        finally
        {
            _criticalnessLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Returns false when there is no bucket for the alarm's criticalness or its key is not in it.
    /// The top-row test must run before removal, because afterwards the alarm can no longer be
    /// found in the row. The read lock is released before the write lock is taken, since a
    /// ReaderWriterLockSlim with the default policy throws when entering write mode while holding
    /// read mode.
    /// </summary>
    internal bool Remove(IAlarmItemViewModel alarm)
    {
        _criticalnessLock.EnterReadLock();
        try
        {
            if (!_criticalnessAlarms.ContainsKey(alarm.AlarmCriticalness))
            {
                return false;
            }

            if (IsHighPriorityAlarm(alarm))
            {
                HighPriorityAlarmsChanged = true;
            }
        }
        finally
        {
            _criticalnessLock.ExitReadLock();
        }

        _criticalnessLock.EnterWriteLock();
        try
        {
            return _criticalnessAlarms.TryGetValue(alarm.AlarmCriticalness, out SortedList<IdTicksKey, IAlarmItemViewModel> alarms) && alarms.Remove(alarm.AlarmIdTimeKey);
        }
        finally
        {
            _criticalnessLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Walks buckets in criticalness order and each bucket in time order, taking at most eight
    /// alarms and only the first alarm met for each ItemFullName. Example: if the first bucket
    /// holds X then Y and the next bucket holds another alarm named X, the result starts X, Y and
    /// the second X is skipped.
    /// </summary>
    internal List<IAlarmItemViewModel> GetHighPriorityAlarms()
    {
        List<IAlarmItemViewModel> result = new List<IAlarmItemViewModel>(MaximumHighPriorityAlarmsCount);
        HashSet<IAlarmItemViewModel> row = new HashSet<IAlarmItemViewModel>(new OneActiveAlarmComparer());
        _criticalnessLock.EnterReadLock();
        try
        {
            foreach (SortedList<IdTicksKey, IAlarmItemViewModel> alarms in _criticalnessAlarms.Values)
            {
                IList<IAlarmItemViewModel> alarmsList = alarms.Values;
                // Buckets emptied by Remove are still in the outer list, so they are skipped.
                if (alarmsList.Count <= 0)
                {
                    continue;
                }

                foreach (IAlarmItemViewModel alarm in alarmsList)
                {
                    if (!row.Add(alarm))
                    {
                        continue;
                    }

                    result.Add(alarm);
                    if (result.Count == MaximumHighPriorityAlarmsCount)
                    {
                        break;
                    }
                }

                // The inner break only leaves one bucket; this check ends the outer walk as well.
                if (result.Count == MaximumHighPriorityAlarmsCount)
                {
                    break;
                }
            }
        }
        finally
        {
            _criticalnessLock.ExitReadLock();
        }

        HighPriorityAlarmsChanged = false;
        return result;
    }

    /// <summary>
    /// Drops every bucket, and sets the flag without a test because the row is now empty.
    /// </summary>
    internal void Clear()
    {
        _criticalnessLock.EnterWriteLock();
        try
        {
            _criticalnessAlarms.Clear();
        }
        finally
        {
            _criticalnessLock.ExitWriteLock();
        }

        HighPriorityAlarmsChanged = true;
    }

    /// <summary>
    /// Sums the sizes of the buckets whose key has this state and counts occurrences, not item
    /// names; buckets of 3 and 2 with the state and one of 4 without it give 5.
    /// </summary>
    internal int Count(AlarmState alarmState)
    {
        int count = 0;
        _criticalnessLock.EnterReadLock();
        try
        {
            foreach (Criticalness critical in _criticalnessAlarms.Keys)
            {
                if (critical.State == alarmState)
                {
                    count += _criticalnessAlarms[critical].Count;
                }
            }
        }
        finally
        {
            _criticalnessLock.ExitReadLock();
        }

        return count;
    }

    /// <summary>
    /// Same as the state count, matched on status instead.
    /// </summary>
    internal int Count(AlarmStatus alarmStatus)
    {
        int count = 0;
        _criticalnessLock.EnterReadLock();
        try
        {
            foreach (Criticalness critical in _criticalnessAlarms.Keys)
            {
                if (critical.Status == alarmStatus)
                {
                    count += _criticalnessAlarms[critical].Count;
                }
            }
        }
        finally
        {
            _criticalnessLock.ExitReadLock();
        }

        return count;
    }

    /// <summary>
    /// Rebuilds the same row as GetHighPriorityAlarms and reports whether this exact instance,
    /// compared by reference, is in it. Another alarm with the same ItemFullName that took the slot
    /// earlier makes the answer false.
    /// </summary>
    private bool IsHighPriorityAlarm(IAlarmItemViewModel alarm)
    {
        HashSet<IAlarmItemViewModel> row = new HashSet<IAlarmItemViewModel>(new OneActiveAlarmComparer());
        foreach (SortedList<IdTicksKey, IAlarmItemViewModel> alarms in _criticalnessAlarms.Values)
        {
            IList<IAlarmItemViewModel> alarmsList = alarms.Values;
            if (alarmsList.Count <= 0)
            {
                continue;
            }

            foreach (IAlarmItemViewModel alarmCurrent in alarmsList)
            {
                if (!row.Add(alarmCurrent))
                {
                    continue;
                }

                if (alarmCurrent == alarm)
                {
                    return true;
                }

                if (row.Count == MaximumHighPriorityAlarmsCount)
                {
                    break;
                }
            }

            if (row.Count == MaximumHighPriorityAlarmsCount)
            {
                break;
            }
        }

        return false;
    }

    /// <summary>
    /// Disposes the lock when the grader is collected, since the class does not implement
    /// IDisposable.
    /// </summary>
    ~CriticalnessGrader()
    {
        if (_criticalnessLock != null)
        {
            _criticalnessLock.Dispose();
        }
    }

    /// <summary>
    /// Reverses the order that Comparer&lt;T&gt;.Default gives, which for these keys is their own
    /// CompareTo.
    /// </summary>
    private class DescendedComparer<T> : IComparer<T>
    {
        public int Compare(T x, T y)
        {
            int result = Comparer<T>.Default.Compare(x, y);
            return 0 - result;
        }
    }

    /// <summary>
    /// Treats alarms with the same ItemFullName as one entry, so only the first occurrence of an
    /// item in sort order enters the row.
    /// </summary>
    private class OneActiveAlarmComparer : IEqualityComparer<IAlarmItemViewModel>
    {
        public bool Equals(IAlarmItemViewModel x, IAlarmItemViewModel y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x is null || y is null)
            {
                return false;
            }

            return x.ItemFullName == y.ItemFullName;
        }

        public int GetHashCode(IAlarmItemViewModel alarm)
        {
            if (alarm == null)
            {
                return 0;
            }

            return alarm.ItemFullName.GetHashCode();
        }
    }
}

/// <summary>
/// Identifies one alarm occurrence by its id and trip time in ticks.
/// </summary>
public readonly struct IdTicksKey : IEquatable<IdTicksKey>, IComparable<IdTicksKey>
{
    private readonly string _id;

    private readonly long _tripTicks;

    internal string Id => _id;

    internal long TripTicks => _tripTicks;

    internal IdTicksKey(string id, long tripTicks)
    {
        _id = id;
        _tripTicks = tripTicks;
    }

    public bool Equals(IdTicksKey other)
    {
        if (other.Id.Equals(Id))
        {
            return other.TripTicks.Equals(TripTicks);
        }

        return false;
    }

    /// <summary>
    /// Also reversed: the larger TripTicks sorts first under the default comparer, so ticks 200
    /// come before 100. Equal ticks fall back to a reversed, culture-sensitive comparison of Id.
    /// </summary>
    public int CompareTo(IdTicksKey other)
    {
        int com = other.TripTicks.CompareTo(TripTicks);
        if (com == 0)
        {
            return other.Id.CompareTo(Id);
        }

        return com;
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode() ^ TripTicks.GetHashCode();
    }

    /// <summary>
    /// Joins the id and the ticks with an underscore; id A7 with ticks 100 gives A7_100.
    /// </summary>
    public override string ToString()
    {
        return $"{_id}_{_tripTicks}";
    }
}
