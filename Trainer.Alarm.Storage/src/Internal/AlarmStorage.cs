/*
 * Public requests are wrapped with a Process callback and queued in the processor. Each callback
 * changes the in-memory lists under _locker and upserts or deletes in the data context, then
 * reports after the lock is released. Requests made before Connect, or after Close, find no
 * processor and are dropped. Connect loads the store, prunes it and announces every loaded item as
 * having a stale group state. Close stops the timer, processor and notifier and forgets the
 * in-memory alarms but keeps the store. Reset empties both and announces the items again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using MongoDB.Bson;
using Trainer.Alarm.Storage.DataContext;
using Trainer.Alarm.Storage.Interfaces;
using Trainer.Alarm.Storage.ProcessedMessages;
using Trainer.Settings.Common;

namespace Trainer.Alarm.Storage.Internal
{
    /// <summary>
    /// Alarms of all items, kept in memory and, as the common settings choose, in a LiteDB file in
    /// the project's directory or in a MongoDB database; alarms older than the storage depth are
    /// dropped. Changes are queued in an <see cref="AlarmsProcessor"/>; those of the processing are
    /// reported in batches by an <see cref="AlarmsNotifier"/>, a message added or an operator's
    /// action on one alarm at once.
    /// </summary>
    internal sealed class AlarmStorage : IAlarmStorage
    {
        /// <summary>
        /// Joined with the project directory for the LiteDB file; with no project directory set,
        /// the path is the bare file name, relative to the current directory.
        /// </summary>
        internal const string FileName = "Messages.db";
        /// <summary>
        /// The timer's first check comes one period after Connect, then once per period.
        /// </summary>
        private static readonly TimeSpan DepthCheckInterval = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Guards _alarms, _owners and _dataContext; events are raised after it is released, so
        /// handlers do not run while it is held.
        /// </summary>
        private readonly object _locker = new object();
        /// <summary>
        /// Alarms per item full name, in the order they were added; a null name is kept under the
        /// empty string by GetAlarms.
        /// </summary>
        private readonly Dictionary<string, List<AlarmItem>> _alarms = new Dictionary<string, List<AlarmItem>>();
        /// <summary>
        /// Owners per item full name; GetCollectionName also adds a default owner for a name it
        /// does not know, under "_" for an empty name.
        /// </summary>
        private readonly Dictionary<string, AlarmOwner> _owners = new Dictionary<string, AlarmOwner>();
        private IAlarmDataContext _dataContext;
        private AlarmsProcessor _processor;
        private AlarmsNotifier _notifier;
        private Timer _depthTimer;

        public event EventHandler<AlarmItemEventArgs> AddItemEvent;
        public event EventHandler<AlarmItemEventArgs> UpdateItemEvent;
        public event EventHandler<AlarmItemsEventArgs> AddItemsEvent;
        public event EventHandler<AlarmItemsEventArgs> UpdateItemsEvent;
        public event EventHandler<AlarmItemsEventArgs> RemovedItemsEvent;
        public event EventHandler<UndefinedStateItemEventArgs> UndefinedStateItemEvent;

        public int TimeSeconds { get; set; }

        /// <summary>
        /// A later registration for the same name replaces the earlier one, including a default
        /// owner created on saving, so later saves and deletes use the new collection name.
        /// </summary>
        public void AddStorage(AlarmOwner owner)
        {
            lock (_locker)
                _owners[owner.ItemFullName] = owner;
        }

        public void Connect()
        {
            // Close runs first, so a second Connect disposes the previous context, timer,
            // processor and notifier and starts from empty lists.
            Close();
            // The kind of store is chosen from the settings at the time of connecting; a change of
            // settings takes effect on the next Connect.
            IAlarmDataContext dataContext = CommonSettings.UseLocalFileDbForMessages
                ? new LiteDbAlarmDataContext(Path.Combine(CommonSettings.ProjectDirectory ?? string.Empty, FileName))
                : new MongoDbAlarmDataContext(CommonSettings.MessagesDbConnection);
            List<string> items;
            lock (_locker)
            {
                _dataContext = dataContext;
                // Loaded alarms are grouped by item name in the order the store returns them.
                foreach (var alarm in dataContext.Load())
                    GetAlarms(alarm.ItemFullName).Add(alarm);
                // Pruning at load also deletes stale alarms from the store; no notifier exists
                // yet, so these removals are not reported.
                RemoveOutOfDepth();
                // Names are copied inside the lock so that the stale-state events below can be
                // raised without it.
                items = _alarms.Keys.ToList();
            }

            // The notifier obtains group states through GetGroupState; its events are re-raised
            // with this storage as the sender.
            _notifier = new AlarmsNotifier { GetGroupState = GetGroupState };
            _notifier.AddItemsEvent += (sender, args) => AddItemsEvent?.Invoke(this, args);
            _notifier.UpdateItemsEvent += (sender, args) => UpdateItemsEvent?.Invoke(this, args);
            _notifier.RemovedItemsEvent += (sender, args) => RemovedItemsEvent?.Invoke(this, args);
            _notifier.Start();
            // The notifier exists before processing starts, so the first processed changes have
            // somewhere to be reported.
            _processor = new AlarmsProcessor();
            _processor.StartProcessing();
            _depthTimer = new Timer(_ => DropOutOfDepth(), null, DepthCheckInterval, DepthCheckInterval);

            // Listeners of each loaded item learn that its group state must be rebuilt from the
            // loaded alarms.
            items.ForEach(OnUndefinedStateItem);
        }

        public void Close()
        {
            // The timer is stopped first so that no new depth check starts while the rest is torn
            // down.
            _depthTimer?.Dispose();
            _depthTimer = null;
            _processor?.Close();
            _processor = null;
            _notifier?.Close();
            _notifier = null;
            lock (_locker)
            {
                // Only the in-memory copy is cleared; the stored alarms remain for the next
                // Connect.
                _dataContext?.Dispose();
                _dataContext = null;
                _alarms.Clear();
            }
        }

        /// <summary>
        /// Unlike Close, this keeps the connection but empties the queues, the memory and the
        /// store.
        /// </summary>
        public void Reset()
        {
            _processor?.Reset();
            _notifier?.Reset();
            List<string> items;
            lock (_locker)
            {
                items = _alarms.Keys.ToList();
                _alarms.Clear();
                _dataContext?.DeleteAll();
            }
            // The names were taken before clearing, so each item is now reported with no alarms:
            // its group state is empty and the source passed is null.
            items.ForEach(OnUndefinedStateItem);
        }

        public void Add(AlarmItem alarm)
        {
            // While message storage is disabled, or before Connect, the message is dropped without
            // any event.
            if (!CommonSettings.MessagesStorageIsDisabled)
                _processor?.Add(Tuple.Create<AlarmItem, Action<AlarmItem>>(alarm, ProcessAdd));
        }

        public void AddChangeStateTo(AlarmCondition condition, BlankAlarmItem blankAlarm)
        {
            if (!CommonSettings.MessagesStorageIsDisabled)
                _processor?.AddChangeStateTo(Tuple.Create<AlarmCondition, BlankAlarmItem, Action<AlarmCondition, BlankAlarmItem>>(condition, blankAlarm, ProcessChangeStateTo));
        }

        public void Inactive(string itemFullName, string source, AlarmPriority priority, AlarmCondition condition)
        {
            // Queued with the state changes, which go before added messages: an alarm that is
            // inactivated and then added anew stays active.
            var key = new BlankAlarmItem(new AlarmItem(true) { ItemFullName = itemFullName, Source = source, Priority = priority });
            if (!CommonSettings.MessagesStorageIsDisabled)
                _processor?.AddChangeStateTo(Tuple.Create<AlarmCondition, BlankAlarmItem, Action<AlarmCondition, BlankAlarmItem>>(condition, key, ProcessInactive));
        }

        public void Acknowledge(string itemFullName)
        {
            // The key carries no id, so ProcessAcknowledge applies it to every alarm of the item;
            // operator actions are queued whatever the disabled setting says.
            var key = new AlarmItem(true) { ItemFullName = itemFullName };
            _processor?.UpdateGroup(Tuple.Create<List<AlarmItem>, Action<List<AlarmItem>>>(new List<AlarmItem> { key }, ProcessAcknowledge));
        }

        public void Acknowledge(ILookup<string, ObjectId> alarms)
        {
            // The lookup becomes one key per id, all in one group request, so a single
            // ProcessAcknowledge call saves and reports them together.
            var keys = alarms.SelectMany(group => group.Select(id => new AlarmItem(true) { ItemFullName = group.Key, Id = id })).ToList();
            _processor?.UpdateGroup(Tuple.Create<List<AlarmItem>, Action<List<AlarmItem>>>(keys, ProcessAcknowledge));
        }

        public void Acknowledge(string itemFullName, ObjectId id)
        {
            // ProcessOperatorAction tells an acknowledgement from a shelving request by this
            // State.
            var key = new AlarmItem(true) { ItemFullName = itemFullName, Id = id, State = AlarmState.Acknowledged };
            _processor?.Update(Tuple.Create<AlarmItem, Action<AlarmItem>>(key, ProcessOperatorAction));
        }

        public void Shelve(string itemFullName, ObjectId id, DateTime unshelveTime)
        {
            // The unshelve time travels as ticks; ProcessOperatorAction copies both Shelve and
            // UnshelveTicks onto the stored alarm.
            var key = new AlarmItem(true) { ItemFullName = itemFullName, Id = id, Shelve = AlarmShelve.Shelved, UnshelveTicks = unshelveTime.Ticks };
            _processor?.Update(Tuple.Create<AlarmItem, Action<AlarmItem>>(key, ProcessOperatorAction));
        }

        public void Unshelve(string itemFullName, ObjectId id)
        {
            // The key's UnshelveTicks is copied onto the alarm too, replacing the stored value.
            var key = new AlarmItem(true) { ItemFullName = itemFullName, Id = id, Shelve = AlarmShelve.Unshelved };
            _processor?.Update(Tuple.Create<AlarmItem, Action<AlarmItem>>(key, ProcessOperatorAction));
        }

        public IEnumerable<AlarmItem> Get()
        {
            // Callers get clones sorted by trip time across all items; ToList builds them inside
            // the lock, so the stored objects never leave it.
            lock (_locker)
                return _alarms.Values.SelectMany(e => e).OrderBy(e => e.TripTicks).Select(AlarmRules.Clone).ToList();
        }

        public IEnumerable<AlarmItem> Get(string itemFullName)
        {
            // A null name is looked up as the empty string, matching GetAlarms; an unknown item
            // gives an empty list without creating an entry.
            lock (_locker)
                return _alarms.TryGetValue(itemFullName ?? string.Empty, out var alarms)
                    ? alarms.Select(AlarmRules.Clone).ToList()
                    : new List<AlarmItem>();
        }

        /// <summary>
        /// Called back by the processor; the new alarm is stored as given and reported at once
        /// through AddItemEvent, not through the notifier.
        /// </summary>
        private void ProcessAdd(AlarmItem alarm)
        {
            lock (_locker)
            {
                GetAlarms(alarm.ItemFullName).Add(alarm);
                Save(alarm);
            }
            AddItemEvent?.Invoke(this, new AlarmItemEventArgs(AlarmRules.Clone(alarm), GetGroupState(alarm.ItemFullName)));
        }

        private void ProcessChangeStateTo(AlarmCondition condition, BlankAlarmItem blankAlarm)
        {
            List<AlarmItem> gone;
            AlarmItem added;
            lock (_locker)
            {
                // Example: source S has an active Hi alarm and HiHiChange is requested; the Hi
                // alarm becomes Gone and a MessageInfo alarm with condition HiHi is appended. Both
                // are saved.
                gone = AlarmRules.ChangeStateTo(GetAlarms(blankAlarm.Alarm.ItemFullName), condition, blankAlarm, out added);
                gone.ForEach(Save);
                Save(added);
            }
            // Clones are handed to the notifier so the batches do not share objects with the
            // stored lists.
            gone.ForEach(e => _notifier?.Updated(AlarmRules.Clone(e)));
            _notifier?.Inserted(AlarmRules.Clone(added));
        }

        private void ProcessInactive(AlarmCondition condition, BlankAlarmItem key)
        {
            List<AlarmItem> gone;
            lock (_locker)
            {
                // Only active alarms matching source, priority and the limit are ended: for
                // HiChange with LogInfo, alarms with condition Hi and priority LogInfo from that
                // source.
                gone = AlarmRules.Inactive(GetAlarms(key.Alarm.ItemFullName), key.Alarm.Source, key.Alarm.Priority, condition);
                gone.ForEach(Save);
            }
            gone.ForEach(e => _notifier?.Updated(AlarmRules.Clone(e)));
        }

        /// <summary>
        /// A key without id stands for all alarms of its item.
        /// </summary>
        private void ProcessAcknowledge(List<AlarmItem> keys)
        {
            var acknowledged = new List<AlarmItem>();
            lock (_locker)
            {
                foreach (var key in keys)
                    acknowledged.AddRange(AlarmRules.Acknowledge(GetAlarms(key.ItemFullName).Where(e => key.Id == ObjectId.Empty || e.Id == key.Id)));
                acknowledged.ForEach(Save);
            }
            acknowledged.ForEach(e => _notifier?.Updated(AlarmRules.Clone(e)));
        }

        /// <summary>
        /// The key carries the alarm's id and its new acknowledgement or shelving.
        /// </summary>
        private void ProcessOperatorAction(AlarmItem key)
        {
            AlarmItem alarm;
            lock (_locker)
            {
                // An id no longer present, for example one dropped for depth, ends the request
                // with no save and no event.
                alarm = GetAlarms(key.ItemFullName).FirstOrDefault(e => e.Id == key.Id);
                if (alarm == null)
                    return;
                if (key.State == AlarmState.Acknowledged)
                {
                    // An alarm that was already acknowledged is neither saved nor reported.
                    if (!AlarmRules.Acknowledge(new[] { alarm }).Any())
                        return;
                }
                else
                {
                    alarm.Shelve = key.Shelve;
                    alarm.UnshelveTicks = key.UnshelveTicks;
                }
                Save(alarm);
            }
            // An operator's action on one alarm is reported at once through UpdateItemEvent, not
            // batched.
            UpdateItemEvent?.Invoke(this, new AlarmItemEventArgs(AlarmRules.Clone(alarm), GetGroupState(alarm.ItemFullName)));
        }

        private void DropOutOfDepth()
        {
            List<AlarmItem> removed;
            lock (_locker)
                removed = RemoveOutOfDepth();
            // The removed objects themselves are passed, not clones, since they are no longer in
            // the lists.
            removed.ForEach(e => _notifier?.Removed(e));
        }

        /// <summary>
        /// Removes the alarms that tripped longer ago than the storage depth (none if it is 0).
        /// </summary>
        private List<AlarmItem> RemoveOutOfDepth()
        {
            var depth = CommonSettings.MessagesStorageDepthInSeconds;
            // Example: a depth of 3600 gives now minus 3600 × 10,000,000 ticks, so alarms that
            // tripped more than an hour ago go.
            var minimumTicks = DateTime.Now.Ticks - depth * TimeSpan.TicksPerSecond;
            var removed = depth == 0
                ? new List<AlarmItem>()
                : _alarms.Values.SelectMany(e => e).Where(e => e.TripTicks < minimumTicks).ToList();
            foreach (var alarm in removed)
            {
                GetAlarms(alarm.ItemFullName).Remove(alarm);
                // Deleted from the same collection they were saved to, found through the item's
                // owner.
                _dataContext?.Delete(GetCollectionName(alarm.ItemFullName), alarm);
            }
            // Lists left empty here, or created empty by lookups in GetAlarms, are dropped, so
            // Connect's snapshot holds only items with alarms.
            foreach (var item in _alarms.Where(e => e.Value.Count == 0).Select(e => e.Key).ToList())
                _alarms.Remove(item);
            return removed;
        }

        private void OnUndefinedStateItem(string itemFullName)
        {
            // The source of the item's last alarm in stored order, or null when it has none.
            var source = Get(itemFullName).LastOrDefault()?.Source;
            UndefinedStateItemEvent?.Invoke(this, new UndefinedStateItemEventArgs(itemFullName, source, GetGroupState(itemFullName)));
        }

        private GroupIndicatorState GetGroupState(string itemFullName)
        {
            return new GroupIndicatorState(itemFullName, Get(itemFullName));
        }

        /// <summary>
        /// Returns the live list, creating and registering an empty one for a new name; callers
        /// hold _locker while using it.
        /// </summary>
        private List<AlarmItem> GetAlarms(string itemFullName)
        {
            itemFullName ??= string.Empty;
            if (!_alarms.TryGetValue(itemFullName, out var alarms))
                _alarms.Add(itemFullName, alarms = new List<AlarmItem>());
            return alarms;
        }

        private void Save(AlarmItem alarm)
        {
            _dataContext?.Upsert(GetCollectionName(alarm.ItemFullName), alarm);
        }

        /// <summary>
        /// The owner, registered or created here on demand, decides the collection; an empty or
        /// null name is stored under "_".
        /// </summary>
        private string GetCollectionName(string itemFullName)
        {
            if (string.IsNullOrEmpty(itemFullName))
                itemFullName = "_";
            if (!_owners.TryGetValue(itemFullName, out var owner))
                _owners.Add(itemFullName, owner = new AlarmOwner { ItemFullName = itemFullName });
            return owner.CollectionName;
        }
    }
}
