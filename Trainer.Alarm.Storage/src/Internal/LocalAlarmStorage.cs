/*
 * Unlike the shared storage, nothing is queued or saved: each call changes the list under the lock
 * and reports the change right away. Condition changes, inactivation and acknowledgement all pass
 * the changed alarms to Notify. Notify also drops every alarm that is gone and no longer
 * unacknowledged, and reports it as removed. The added alarm of a state change is reported
 * separately through AddItemEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Trainer.Alarm.Storage.ProcessedMessages;

namespace Trainer.Alarm.Storage.Internal
{
    /// <summary>
    /// Alarms of one faceplate that are kept out of the alarm log: in memory, processed at once,
    /// and forgotten once they are gone and acknowledged.
    /// </summary>
    public sealed class LocalAlarmStorage
    {
        private readonly object _locker = new object();
        private readonly List<AlarmItem> _alarms = new List<AlarmItem>();

        public event EventHandler<AlarmItemEventArgs> AddItemEvent;
        public event EventHandler<AlarmItemEventArgs> UpdateItemEvent;
        public event EventHandler<AlarmItemsEventArgs> UpdateItemsEvent;
        public event EventHandler<AlarmItemsEventArgs> RemovedItemsEvent;

        public IEnumerable<AlarmItem> Get()
        {
            lock (_locker)
                return _alarms.Select(AlarmRules.Clone).ToList();
        }

        public void ProcessChangeStateTo(AlarmCondition condition, BlankAlarmItem blankAlarm)
        {
            AlarmItem added;
            List<AlarmItem> gone;
            lock (_locker)
                gone = AlarmRules.ChangeStateTo(_alarms, condition, blankAlarm, out added);
            // The alarms that went are reported before the new one, so an already acknowledged
            // alarm that went is reported as removed rather than updated.
            Notify(gone);
            AddItemEvent?.Invoke(this, new AlarmItemEventArgs(AlarmRules.Clone(added), GetGroupState(added.ItemFullName)));
        }

        public void Inactive(AlarmPriority priority)
        {
            List<AlarmItem> gone;
            lock (_locker)
            {
                // Here only the priority selects the alarms; source and condition are not
                // compared.
                gone = _alarms.Where(e => e.Status == AlarmStatus.Active && e.Priority == priority).ToList();
                gone.ForEach(e => e.Status = AlarmStatus.Gone);
            }
            Notify(gone);
        }

        public void Acknowledge()
        {
            List<AlarmItem> acknowledged;
            lock (_locker)
                acknowledged = AlarmRules.Acknowledge(_alarms);
            Notify(acknowledged);
        }

        /// <summary>
        /// Reports the changed alarms, removing those that are gone and acknowledged.
        /// </summary>
        private void Notify(List<AlarmItem> changed)
        {
            if (changed.Count == 0)
                return;
            List<AlarmItem> removed;
            lock (_locker)
            {
                // The whole list is scanned, not only the changed alarms: for example, an
                // acknowledgement of an alarm that is already gone removes it and reports it only
                // as removed.
                removed = _alarms.Where(e => e.Status == AlarmStatus.Gone && e.State != AlarmState.Unacknowledged).ToList();
                _alarms.RemoveAll(removed.Contains);
            }
            // The first changed alarm names the item for the group state, which is built from all
            // alarms still held here.
            var itemFullName = changed[0].ItemFullName;
            var updated = changed.Except(removed).ToList();
            // One remaining update goes out as a single event; two or more go out as one batch.
            if (updated.Count == 1)
                UpdateItemEvent?.Invoke(this, new AlarmItemEventArgs(AlarmRules.Clone(updated[0]), GetGroupState(itemFullName)));
            else if (updated.Count > 1)
                UpdateItemsEvent?.Invoke(this, new AlarmItemsEventArgs(updated.Select(AlarmRules.Clone), GetGroupState(itemFullName)));
            if (removed.Count > 0)
                RemovedItemsEvent?.Invoke(this, new AlarmItemsEventArgs(removed, GetGroupState(itemFullName)));
        }

        private GroupIndicatorState GetGroupState(string itemFullName)
        {
            return new GroupIndicatorState(itemFullName, Get());
        }
    }
}
