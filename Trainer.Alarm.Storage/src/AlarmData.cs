/*
 * Defines the alarm record stored through both MongoDB and LiteDB mappings, the event-argument
 * types that group alarms by item name and by source, and two queue-driven background workers.
 * AlarmsProcessor takes queued operations one at a time, each paired with its own callback, and
 * runs them in a fixed priority order on a single worker loop. AlarmsNotifier collects queued
 * removed, inserted and updated alarms into per-kind batches. It raises one event per non-empty
 * batch only once all three queues are empty. Both workers create their queues in Init, clear them
 * before starting, and drop them in Close, so a later start builds fresh queues.
 */
using Shared.Worker;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Trainer.Alarm.GroupState;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Trainer.CommonMessage;
using DataAccess.CommonBinding;
using Trainer.Alarm.Storage.Interfaces;
using Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Alarm.Storage
{
    /// <summary>
    /// One alarm record. The Id is the shared key for both storage mappings, and the other
    /// properties are plain values copied by Copy and read by the static query helpers.
    /// </summary>
    public class AlarmItem
    {
        [BsonId]
        [LiteDB.BsonId]
        public ObjectId Id { get; set; }
        public string ItemFullName { get; set; }
        public AlarmPriority Priority { get; set; }
        public AlarmState State { get; set; }
        public AlarmStatus Status { get; set; }
        public AlarmShelve Shelve { get; set; }
        public long UnshelveTicks { get; set; }
        public long TripTicks { get; set; }
        public string Location { get; set; }
        public string Source { get; set; }
        public AlarmCondition Condition { get; set; }
        public string Message { get; set; }
        public string BackgroundColor { get; set; }
        public string ForegroundColor { get; set; }
        public string Username { get; set; }
        public int TaskTimeSeconds { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string EventInfo { get; set; }
        public string ActionValue { get; set; }
        public string FaceplateType { get; set; }


        /// <summary>
        /// Runs once before the first use of AlarmItem. It tells LiteDB's global mapper how to
        /// rebuild a MongoDB ObjectId from a document holding TimeStamp, Machine, Pid and Increment
        /// fields. The cast to short matches the constructor's pid parameter.
        /// </summary>
        static AlarmItem()
        {
            LiteDB.BsonMapper.Global.Entity<ObjectId>() .Ctor(doc => new ObjectId(
                    doc["TimeStamp"].AsInt32,
                    doc["Machine"].AsInt32,
                    (short)doc["Pid"].AsInt32,
                    doc["Increment"].AsInt32
                ));
        }

        /// <summary>
        /// Every default-constructed alarm gets a fresh ObjectId and the current task time.
        /// AlarmStorageContext.Storage must therefore be available before any alarm is created.
        /// </summary>
        public AlarmItem()
        {
            Id = ObjectId.GenerateNewId();
            TaskTimeSeconds = AlarmStorageContext.Storage.TimeSeconds;
        }

        /// <summary>
        /// With isBlank true, Id keeps the default ObjectId value instead of a generated one.
        /// TaskTimeSeconds is still taken from the ambient storage context.
        /// </summary>
        public AlarmItem(bool isBlank)
        {
            if (!isBlank)
                Id = ObjectId.GenerateNewId();
            TaskTimeSeconds = AlarmStorageContext.Storage.TimeSeconds;
        }

        /// <summary>
        /// Copies only the three state fields (acknowledgement, activity, shelving). Id, priority,
        /// ticks and texts of this instance are left unchanged.
        /// </summary>
        public void CopyFrom(AlarmItem alarm)
        {
            State = alarm.State;
            Status = alarm.Status;
            Shelve = alarm.Shelve;
        }

        /// <summary>
        /// Copies every value property except Id, which comes from the constructor: a new id when
        /// isBlank is false, the default value when true. TaskTimeSeconds is first set from the
        /// context by the constructor and then overwritten with this alarm's value.
        /// </summary>
        public AlarmItem Copy(bool isBlank)
        {
            return new AlarmItem(isBlank)
            {
                ItemFullName = ItemFullName,
                Priority = Priority,
                State = State,
                Status = Status,
                Shelve = Shelve,
                UnshelveTicks = UnshelveTicks,
                TripTicks = TripTicks,
                Location = Location,
                Source = Source,
                Condition = Condition,
                Message = Message,
                BackgroundColor = BackgroundColor,
                ForegroundColor = ForegroundColor,
                Username = Username,
                TaskTimeSeconds = TaskTimeSeconds,
                Name = Name,
                Description = Description,
                EventInfo = EventInfo,
                ActionValue = ActionValue,
                FaceplateType = FaceplateType
            };
        }

        /// <summary>
        /// TripTicks becomes LocalTime and EventInfo becomes the message text. The alarm's own
        /// Message, priority, state and colours are not carried over.
        /// </summary>
        public CommonMessageItem GetCommonMessage()
        {
            return new CommonMessageItem
            {
                LocalTime = TripTicks,
                TaskTimeSeconds = TaskTimeSeconds,
                Name = Name,
                Description = Description,
                Message = EventInfo,
                ActionValue = ActionValue,
                FaceplateType = FaceplateType
            };
        }

        /// <summary>
        /// EventInfo mirrors the given text, so GetCommonMessage later reports that same text. The
        /// colours are fixed #AARRGGBB strings.
        /// </summary>
        public void SetDefault(string messageText)
        {
            Message = messageText;
            EventInfo = Message;
            BackgroundColor = "#FF008080";
            ForegroundColor = "#FFFFFFFF";
        }

        /// <summary>
        /// Highest priority active alarm.
        /// </summary>
        public static AlarmItem GetMostImportantActiveAlarmItem(IEnumerable<AlarmItem> alarms)
        {
            // An alarm counts as active only if its status is Active and it is unshelved. The
            // queries are deferred, so the input is enumerated several times and should not change
            // during the call.
            var activeAlarms = alarms.Where(e => e.Status == AlarmStatus.Active && e.Shelve == AlarmShelve.Unshelved);
            if (activeAlarms.Any())
            {
                // The smallest Priority value is treated as most important. Among alarms tied at
                // that value, the latest TripTicks wins. Example: priorities 2, 1, 1 with trip
                // ticks 100, 300, 200 give the priority-1 alarm with 300.
                var criticalness = activeAlarms.Min(e => e.Priority);
                var criticalAlarms = activeAlarms.Where(e => e.Priority == criticalness);

                if (criticalAlarms.Any())
                    return criticalAlarms.OrderByDescending(e => e.TripTicks).FirstOrDefault();
            }

            // Reached for an empty input or when every alarm is inactive or shelved.
            return null;
        }

        /// <summary>
        /// True only when a single alarm meets all three conditions: unacknowledged, Active and
        /// Unshelved.
        /// </summary>
        public static bool HasUnacknowledgedActiveAlarmItem(IEnumerable<AlarmItem> alarms)
        {
            return alarms.Any(e => e.State == AlarmState.Unacknowledged && e.Status == AlarmStatus.Active && e.Shelve == AlarmShelve.Unshelved);
        }

        /// <summary>
        /// Is exist any active alarm?
        /// </summary>
        public static bool HasActiveAlarmItem(IEnumerable<AlarmItem> alarms)
        {
            return alarms.Any(e => e.Status == AlarmStatus.Active && e.Shelve == AlarmShelve.Unshelved);
        }
    }

    /// <summary>
    /// Pairs one alarm with the group indicator state looked up for it. Both values are fixed at
    /// construction.
    /// </summary>
    public class AlarmItemEventArgs : EventArgs
    {
        public AlarmItem Alarm { get; private set; }
        public GroupIndicatorState GroupState { get; private set; }

        public AlarmItemEventArgs(AlarmItem alarm, GroupIndicatorState groupState)
        {
            Alarm = alarm;
            GroupState = groupState;
        }
    }

    /// <summary>
    /// One batch of alarm changes, indexed twice: by ItemFullName and by Source. Each key's list
    /// keeps insertion order, so the Last lookups return the most recently added entry.
    /// </summary>
    public class AlarmItemsEventArgs : EventArgs
    {
        private readonly Dictionary<string, List<AlarmItemEventArgs>> _itemArgsDictionary;
        private readonly Dictionary<string, List<AlarmItemEventArgs>> _sourceArgsDictionary;

        /// <summary>
        /// Only the item index is checked. Every Add writes to it, so the source index cannot hold
        /// entries while this is true.
        /// </summary>
        public bool IsEmpty => _itemArgsDictionary.Count == 0;
        /// <summary>
        /// Flattens the per-item lists, so an alarm added several times appears once per addition.
        /// </summary>
        public IEnumerable<AlarmItemEventArgs> ItemArgsCollection => _itemArgsDictionary.Values.SelectMany(e => e);

        public AlarmItemsEventArgs()
        {
            _itemArgsDictionary = new Dictionary<string, List<AlarmItemEventArgs>>();
            _sourceArgsDictionary = new Dictionary<string, List<AlarmItemEventArgs>>();
        }

        public AlarmItemsEventArgs(IEnumerable<AlarmItem> alarms, GroupIndicatorState groupState) : this()
        {
            Add(alarms, groupState);
        }

        /// <summary>
        /// Keys are ItemFullName values, so the argument must be an item full name for a match.
        /// </summary>
        public bool ContainsItem(string bsonId)
        {
            return _itemArgsDictionary.ContainsKey(bsonId);
        }

        public bool ContainsSource(string source)
        {
            return _sourceArgsDictionary.ContainsKey(source);
        }
        /// <summary>
        /// Adding new & actual event argument: Create new list & add argument.
        /// </summary>
        public void Add(AlarmItemEventArgs args)
        {
            // ItemFullName is the key. A null name makes the dictionary throw
            // ArgumentNullException before anything is stored.
            if (!_itemArgsDictionary.ContainsKey(args.Alarm.ItemFullName))
            {
                _itemArgsDictionary.Add(args.Alarm.ItemFullName, new List<AlarmItemEventArgs>());
            }
            _itemArgsDictionary[args.Alarm.ItemFullName].Add(args);



            // Alarms with a null or empty Source are indexed only by item name and cannot be found
            // by ContainsSource.
            if (!string.IsNullOrEmpty(args.Alarm.Source))
            {
                #region Additional event args by source
                if (!_sourceArgsDictionary.ContainsKey(args.Alarm.Source))
                    _sourceArgsDictionary.Add(args.Alarm.Source, new List<AlarmItemEventArgs>());

                _sourceArgsDictionary[args.Alarm.Source].Add(args);
                #endregion Additional event args by source
            }
        }

        /// <summary>
        /// Only alarms whose ItemFullName equals the group state's name are added; the rest are
        /// skipped silently. An alarm with a null ItemFullName throws a NullReferenceException.
        /// </summary>
        public void Add(IEnumerable<AlarmItem> alarms, GroupIndicatorState groupState)
        {
            foreach (var alarm in alarms)
                if (alarm.ItemFullName.Equals(groupState.ItemFullName))
                    Add(new AlarmItemEventArgs(alarm, groupState));
        }

        /// <summary>
        /// Lists are created on their first addition, so an existing key never has an empty list. A
        /// missing key returns null.
        /// </summary>
        public AlarmItemEventArgs GetLastItemArgs(string bsonId)
        {
            if (_itemArgsDictionary.ContainsKey(bsonId))
            {
                return _itemArgsDictionary[bsonId].Last();
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetLastItemArgs, over the source index, returning the latest entry for
        /// that source or null.
        /// </summary>
        public AlarmItemEventArgs GetLastSourceArgs(string source)
        {
            if (_sourceArgsDictionary.ContainsKey(source))
            {
                return _sourceArgsDictionary[source].Last();
            }
            return null;
        }
    }

    /// <summary>
    /// Summary flags for an item's alarms. MostImportantActiveAlarm can be null when nothing is
    /// active, just as GetMostImportantActiveAlarmItem returns.
    /// </summary>
    public class AlarmItemSignsEventArgs : EventArgs
    {
        public bool AttentionValue { get; set; }
        public bool HasAlarm { get; set; }
        /// <summary>
        /// Highest priority active alarm.
        /// </summary>
        public AlarmItem MostImportantActiveAlarm { get; set; }
    }

    /// <summary>
    /// Ties an item name to a collection name derived from it and to the tag bindings registered
    /// for that item.
    /// </summary>
    public class AlarmOwner
    {
        /// <summary>
        /// CollectionName stays null until ItemFullName is assigned, because only the setter
        /// derives it.
        /// </summary>
        private string _itemFullName = string.Empty;

        public string ItemFullName
        {
            get => _itemFullName;
            // Each assignment recomputes CollectionName. An empty string throws
            // IndexOutOfRangeException in ToAllowCollectionName, and null throws a
            // NullReferenceException.
            set
            {
                _itemFullName = value;
                CollectionName = ToAllowCollectionName(_itemFullName);
            }
        }

        public string CollectionName { get; private set; }

        private List<TagBinding> ValueBindings { get; set; } = new List<TagBinding>();

        /// <summary>
        /// False when no bindings have been added.
        /// </summary>
        public bool IsAnySet => ValueBindings.Any(e => e.IsSet);

        /// <summary>
        /// Null bindings are skipped so that IsAnySet and Get never meet a null entry.
        /// </summary>
        public void Add(TagBinding tagBinding)
        {
            if (tagBinding != null)
                ValueBindings.Add(tagBinding);
        }

        public void AddRange(IEnumerable<TagBinding> tagBindings)
        {
            foreach (var tag in tagBindings)
                if (tag != null)
                    ValueBindings.Add(tag);
        }

        /// <summary>
        /// When several bindings share a Source, the first one added is returned. Null means no
        /// match.
        /// </summary>
        public TagBinding Get(string source)
        {
            return ValueBindings.FirstOrDefault(e => e.Source == source);
        }

        /// <summary>
        /// Replaces every character that is not a letter, digit or underscore with an underscore.
        /// It prefixes "CN" when the result starts with an underscore or digit. Examples:
        /// "Unit-1.Temp" gives "Unit_1_Temp", "1A.B" gives "CN1A_B", and "_x" gives "CN_x".
        /// char.IsLetterOrDigit also accepts non-ASCII letters.
        /// </summary>
        private string ToAllowCollectionName(string nameCandidate)
        {
            string result = string.Empty;
            foreach (var smb in nameCandidate)
            {
                if (char.IsLetterOrDigit(smb) || smb == '_')
                    result += smb;
                else
                    result += "_";
            }

            if (result[0] == '_' || char.IsDigit(result[0]))
                result = result.Insert(0, "CN") ;

            return result;
        }
    }

    /// <summary>
    /// Primitive processor.
    /// Storing in blocking queue & read one by one.
    /// </summary>
    internal sealed class AlarmsNotifier : CommonWorker
    {
        private BlockingCollection<AlarmItem> _inserted;
        private BlockingCollection<AlarmItem> _updated;
        private BlockingCollection<AlarmItem> _removed;

        /// <summary>
        /// Called once per dequeued alarm. If it is unset or returns null, that alarm is dropped
        /// from its batch and never reaches an event.
        /// </summary>
        public Func<string, GroupIndicatorState> GetGroupState { get; set; }

        public event EventHandler<AlarmItemsEventArgs> AddItemsEvent;
        public event EventHandler<AlarmItemsEventArgs> UpdateItemsEvent;
        public event EventHandler<AlarmItemsEventArgs> RemovedItemsEvent;

        internal AlarmsNotifier()
        {
            Init();
        }

        /// <summary>
        /// Creates only the queues that are missing, so it can run again after Close has cleared
        /// them.
        /// </summary>
        private void Init()
        {
            if (_inserted == null) _inserted = new BlockingCollection<AlarmItem>();
            if (_updated == null) _updated = new BlockingCollection<AlarmItem>();
            if (_removed == null) _removed = new BlockingCollection<AlarmItem>();
        }

        /// <summary>
        /// Source alarm copy is passed.
        /// </summary>
        internal void Inserted(AlarmItem message)
        {
            // The collections are unbounded, so TryAdd queues the item without waiting for the
            // worker.
            _inserted.TryAdd(message);
        }

        /// <summary>
        /// Source alarm copy is passed.
        /// </summary>
        internal void Updated(AlarmItem message)
        {
            _updated.TryAdd(message);
        }

        /// <summary>
        /// Source alarm copy is passed.
        /// </summary>
        internal void Removed(AlarmItem message)
        {
            _removed.TryAdd(message);
        }

        /// <summary>
        /// Recreates any queues removed by Close and drains anything left over before Processing is
        /// handed to the base worker.
        /// </summary>
        internal void Start()
        {
            Init();
            Reset();
            Start(Processing);
        }

        /// <summary>
        /// Batches persist across loop passes. Each pass takes at most one item, checking removed,
        /// then inserted, then updated. Batches are raised only on a pass where all three queues
        /// are empty, so a steady inflow postpones every event.
        /// </summary>
        private void Processing(CancellationToken cancellationToken)
        {
            AlarmItemsEventArgs removed = new AlarmItemsEventArgs();
            AlarmItemsEventArgs inserted = new AlarmItemsEventArgs();
            AlarmItemsEventArgs updated = new AlarmItemsEventArgs();

            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    if (_removed.TryTake(out var alarm))
                    {
                        var groupState = GetGroupState?.Invoke(alarm.ItemFullName);
                        if (groupState != null)
                            removed.Add(new AlarmItemEventArgs(alarm, groupState));
                    }
                    else
                    if (_inserted.TryTake(out var insertedAlarm))
                    {
                        var groupState = GetGroupState?.Invoke(insertedAlarm.ItemFullName);
                        if (groupState != null)
                            inserted.Add(new AlarmItemEventArgs(insertedAlarm, groupState));
                    }
                    else
                    if (_updated.TryTake(out var updatedAlarm))
                    {
                        var groupState = GetGroupState?.Invoke(updatedAlarm.ItemFullName);
                        if (groupState != null)
                            updated.Add(new AlarmItemEventArgs(updatedAlarm, groupState));
                    }
                    else
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        // Events go out in the order removed, inserted, updated. Each batch
                        // variable is replaced only after its handler returns, so a handler that
                        // throws causes the same batch to be raised again on the next idle pass.
                        if (!removed.IsEmpty)
                        {
                            OnRemovedItemsEvent(removed);
                            removed = new AlarmItemsEventArgs();
                        }
                        if (!inserted.IsEmpty)
                        {
                            OnAddItemsEvent(inserted);
                            inserted = new AlarmItemsEventArgs();
                        }
                        if (!updated.IsEmpty)
                        {
                            OnUpdateItemsEvent(updated);
                            updated = new AlarmItemsEventArgs();
                        }
                        // Idle passes poll about twice a second, so an event can arrive up to half
                        // a second after its last alarm was queued.
                        Thread.Sleep(500);
                    }
                }
                catch (Exception ex)
                {
                    // The loop logs to the console and keeps running, and batches collected so far
                    // are kept.
                    Console.WriteLine($"{nameof(AlarmsNotifier)} loop exception: {ex.Message} {ex.StackTrace}");
                }
            }
        }

        /// <summary>
        /// Drains the three queues without raising events. Errors, such as those from a disposed
        /// queue, are ignored.
        /// </summary>
        internal void Reset()
        {
            try
            {
                if (_inserted != null)
                    while (_inserted.Any())
                        _inserted.TryTake(out var alarm);
                if (_updated != null)
                    while (_updated.Any())
                        _updated.TryTake(out var alarm);
                if (_removed != null)
                    while (_removed.Any())
                        _removed.TryTake(out var alarm);
            }
            catch(Exception) { }
        }

        /// <summary>
        /// Stops the worker before draining and disposing, so the loop no longer reads the queues.
        /// Start rebuilds them through Init.
        /// </summary>
        internal void Close()
        {
            Stop();
            Reset();
            _inserted.Dispose();
            _updated.Dispose();
            _removed.Dispose();
            _inserted = null;
            _updated = null;
            _removed = null;
        }

        private void OnAddItemsEvent(AlarmItemsEventArgs args)
        {
            AddItemsEvent?.Invoke(this, args);
        }
        private void OnUpdateItemsEvent(AlarmItemsEventArgs args)
        {
            UpdateItemsEvent?.Invoke(this, args);
        }
        private void OnRemovedItemsEvent(AlarmItemsEventArgs args)
        {
            RemovedItemsEvent?.Invoke(this, args);
        }
    }

    /// <summary>
    /// Handle changing of alarm state.
    /// Storing and processing alarms in queue synchronously.
    /// </summary>
    internal sealed class AlarmsProcessor : CommonWorker
    {
        /// <summary>
        /// Each entry pairs a payload with the callback that handles it. Callbacks run on the
        /// worker thread one at a time, so they never overlap each other.
        /// </summary>
        private BlockingCollection<Tuple<AlarmItem, Action<AlarmItem>>> _addingCollection;
        private BlockingCollection<Tuple<AlarmItem, Action<AlarmItem>>> _updatingCollection;
        private BlockingCollection<Tuple<List<AlarmItem>, Action<List<AlarmItem>>>> _updatingGroupCollection;
        /// <summary>
        /// Holds a condition, a blank alarm template and the callback that applies that state
        /// change to them.
        /// </summary>
        private BlockingCollection<Tuple<AlarmCondition, BlankAlarmItem, Action<AlarmCondition, BlankAlarmItem>>> _changeStateCollection;


        internal AlarmsProcessor()
        {
            Init();
        }

        private void Init()
        {
            if (_addingCollection == null) _addingCollection = new BlockingCollection<Tuple<AlarmItem, Action<AlarmItem>>>();
            if (_updatingCollection == null) _updatingCollection = new BlockingCollection<Tuple<AlarmItem, Action<AlarmItem>>>();
            if (_updatingGroupCollection == null) _updatingGroupCollection = new BlockingCollection<Tuple<List<AlarmItem>, Action<List<AlarmItem>>>>();
            if (_changeStateCollection == null) _changeStateCollection = new BlockingCollection<Tuple<AlarmCondition, BlankAlarmItem, Action<AlarmCondition, BlankAlarmItem>>>();
        }

        /// <summary>
        /// Only queues the work; the callback runs later on the worker loop.
        /// </summary>
        internal void Add(Tuple<AlarmItem, Action<AlarmItem>> adding)
        {
            _addingCollection.TryAdd(adding);
        }

        internal void Update(Tuple<AlarmItem, Action<AlarmItem>> updating)
        {
            _updatingCollection.TryAdd(updating);
        }

        internal void UpdateGroup(Tuple<List<AlarmItem>, Action<List<AlarmItem>>> updatingGroup)
        {
            _updatingGroupCollection.TryAdd(updatingGroup);
        }

        internal void AddChangeStateTo(Tuple<AlarmCondition, BlankAlarmItem, Action<AlarmCondition, BlankAlarmItem>> newState)
        {
            _changeStateCollection.TryAdd(newState);
        }

        /// <summary>
        /// Init, Reset and Start run in the same order as in AlarmsNotifier.Start, so stale entries
        /// from an earlier run are dropped rather than executed.
        /// </summary>
        internal void StartProcessing()
        {
            Init();
            Reset();
            Start(Processing);
        }

        /// <summary>
        /// One entry runs per pass, in strict priority: state changes, then adds, then single
        /// updates, then group updates. Example: with two state changes and one add queued, both
        /// state changes run before the add. The loop sleeps 50 ms only when every queue is empty.
        /// </summary>
        private void Processing(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    if (_changeStateCollection.TryTake(out var newAlarmTuple))
                        newAlarmTuple.Item3(newAlarmTuple.Item1, newAlarmTuple.Item2);
                    else
                    if (_addingCollection.TryTake(out var alarmAddingTuple))
                        alarmAddingTuple.Item2(alarmAddingTuple.Item1);
                    else
                    if (_updatingCollection.TryTake(out var alarmUpdatingTuple))
                        alarmUpdatingTuple.Item2(alarmUpdatingTuple.Item1);
                    else
                    if (_updatingGroupCollection.TryTake(out var alarmGroupUpdatingTuple))
                        alarmGroupUpdatingTuple.Item2(alarmGroupUpdatingTuple.Item1);
                    else
                    if (!cancellationToken.IsCancellationRequested)
                        Thread.Sleep(50);
                }
                catch (Exception ex)
                {
                    // The failed entry has already been dequeued, so it is logged and not retried.
                    Console.WriteLine($"{nameof(AlarmsProcessor)} loop exception: {ex.Message} {ex.StackTrace}");
                }
            }
        }

        /// <summary>
        /// Drains all four queues without running their callbacks, and ignores errors from disposed
        /// queues.
        /// </summary>
        internal void Reset()
        {
            try
            {
                if (_addingCollection != null) while (_addingCollection.Any()) _addingCollection.TryTake(out var alarm);
                if (_updatingCollection != null) while (_updatingCollection.Any()) _updatingCollection.TryTake(out var alarm);
                if (_updatingGroupCollection != null) while (_updatingGroupCollection.Any()) _updatingGroupCollection.TryTake(out var groupTupple);
                if (_changeStateCollection != null) while (_changeStateCollection.Any()) _changeStateCollection.TryTake(out var newAlarmState);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Disposal errors are ignored and the fields are still cleared, so StartProcessing can
        /// rebuild the queues.
        /// </summary>
        internal void Close()
        {
            Stop();
            Reset();

            try
            {
                if (_addingCollection != null) _addingCollection.Dispose();
                if (_updatingCollection != null) _updatingCollection.Dispose();
                if (_updatingGroupCollection != null) _updatingGroupCollection.Dispose();
                if (_changeStateCollection != null)  _changeStateCollection.Dispose();
            }
            catch (Exception) { }

            _addingCollection = null;
            _updatingCollection = null;
            _updatingGroupCollection = null;
            _changeStateCollection = null;
        }
    }

    /// <summary>
    /// A template alarm plus the limit flags and trip data passed to the message-configuration
    /// callback. GetAlarm turns it into concrete alarms.
    /// </summary>
    public sealed class BlankAlarmItem : ILimitFieldsMessage
    {
        public AlarmItem Alarm { get; }
        public bool HiHiEnabled { get; set; }
        public bool HiEnabled { get; set; }
        public bool LoEnabled { get; set; }
        public bool LoLoEnabled { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public object TripValue { get; set; }
        public TagBinding Binding { get; set; }
        /// <summary>
        /// Alarm & ILimitFieldsMessage.
        /// </summary>
        public Action<AlarmItem, ILimitFieldsMessage> MessageConfigure { get; set; }

        /// <summary>
        /// Keeps the given alarm itself, not a copy. GetAlarm copies it before every use.
        /// </summary>
        public BlankAlarmItem(AlarmItem alarm) 
        {
            Alarm = alarm;
        }

        /// <summary>
        /// Starts from a copy of the template with a newly generated Id. It then applies the
        /// requested priority and condition and finally lets MessageConfigure adjust the copy. The
        /// template alarm itself is not touched by this method.
        /// </summary>
        public AlarmItem GetAlarm(AlarmPriority priority, AlarmCondition condition)
        {
            var result = Alarm.Copy(false);
            result.Priority = priority;
            result.Condition = condition;
            MessageConfigureInvoker(result);
            return result;
        }

        /// <summary>
        /// Does nothing when no configuration callback is set. Otherwise the callback receives the
        /// alarm and this template as the limit-field source.
        /// </summary>
        public void MessageConfigureInvoker(AlarmItem message)
        {
            MessageConfigure?.Invoke(message, this);
        }
    }
}
