/*
 * Drives the shared AlarmStorageContext.Storage against a LiteDB file in a fresh temp directory
 * for each test. The constructor sets CommonSettings, subscribes every storage event into one
 * queue tagged by event name, and only then connects; Dispose closes the storage and deletes the
 * directory. The storage reports its work through events that arrive later, so tests use WaitFor
 * to poll the queue for a count of one event name. Batched events are split into one entry per
 * alarm, so single and batched notifications can be counted the same way.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using LiteDB;
using Trainer.Alarm.GroupState;
using Trainer.Alarm.Storage;
using Trainer.Alarm.Storage.AmbientContext;
using Trainer.Alarm.Storage.Interfaces;
using Trainer.Settings.Common;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Trainer.Alarm.Storage.Tests
{
    /// <summary>
    /// The storage as the viewer runs it: AlarmStorageContext.Storage on a LiteDB file.
    /// </summary>
    public sealed class AlarmStorageTests : IDisposable
    {
        /// <summary>
        /// A unique directory per test instance keeps each test's Messages.db apart.
        /// </summary>
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "alarms-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Events can arrive while the test is reading the queue, hence a concurrent queue; each
        /// entry holds the event tag, the alarm, if any, and the group state.
        /// </summary>
        private readonly ConcurrentQueue<(string Event, AlarmItem Alarm, GroupIndicatorState State)> _events = new();
        /// <summary>
        /// Reads the static storage each time, so every test works on the one shared instance.
        /// </summary>
        private IAlarmStorage Storage => AlarmStorageContext.Storage;

        public AlarmStorageTests()
        {
            Directory.CreateDirectory(_directory);
            // The project directory must be set before Connect, because the message file
            // Messages.db is created there.
            CommonSettings.ProjectDirectory = _directory;
            CommonSettings.UseLocalFileDbForMessages = true;
            // With depth 0 the ten-minute-old alarm in the persistence test is still loaded, so 0
            // keeps every message; a positive depth drops older ones on Connect.
            CommonSettings.MessagesStorageDepthInSeconds = 0;
            CommonSettings.MessagesStorageIsDisabled = false;
            Storage.AddItemEvent += (s, e) => _events.Enqueue(("Add", e.Alarm, e.GroupState));
            Storage.UpdateItemEvent += (s, e) => _events.Enqueue(("Update", e.Alarm, e.GroupState));
            Storage.AddItemsEvent += (s, e) => Enqueue("AddItems", e);
            Storage.UpdateItemsEvent += (s, e) => Enqueue("UpdateItems", e);
            Storage.RemovedItemsEvent += (s, e) => Enqueue("RemovedItems", e);
            // Undefined events carry no alarm, so the item name goes into the tag, for example
            // "Undefined:Form1/Pump".
            Storage.UndefinedStateItemEvent += (s, e) => _events.Enqueue(("Undefined:" + e.ItemFullName, null, e.GroupState));
            Storage.Connect();
        }

        public void Dispose()
        {
            Storage.Close();
            Directory.Delete(_directory, true);
        }

        [Fact]
        public void AlarmComesInChangesStateAndGoesInactiveInBatches()
        {
            // Change-state requests come back as batched AddItems events, never as single Add
            // events.
            Storage.AddChangeStateTo(AlarmCondition.Hi, Blank("Form1/Pump1", "PT1"));
            Storage.AddChangeStateTo(AlarmCondition.Hi, Blank("Form1/Pump2", "PT2"));
            WaitFor("AddItems", 2);
            Assert.DoesNotContain(_events, e => e.Event == "Add");

            // HiHi on the same item and source adds a second record rather than replacing the Hi
            // one, which is why Pump1 ends up with two alarms.
            Storage.AddChangeStateTo(AlarmCondition.HiHi, Blank("Form1/Pump1", "PT1"));
            WaitFor("AddItems", 3);
            // The two Inactive calls yield two UpdateItems, after which both Pump1 records are
            // Gone while Pump2 stays Active.
            Storage.Inactive("Form1/Pump1", "PT1", AlarmPriority.Medium, AlarmCondition.HiHi);
            Storage.Inactive("Form1/Pump1", "PT1", AlarmPriority.High, AlarmCondition.HiHi);
            WaitFor("UpdateItems", 2);

            var pump1 = Storage.Get("Form1/Pump1").OrderBy(e => e.TripTicks).ToList();
            Assert.Equal(new[] { AlarmCondition.Hi, AlarmCondition.HiHi }, pump1.Select(e => e.Condition));
            Assert.Equal(new[] { AlarmPriority.Medium, AlarmPriority.High }, pump1.Select(e => e.Priority));
            Assert.All(pump1, e => Assert.Equal(AlarmStatus.Gone, e.Status));
            Assert.Equal(AlarmStatus.Active, Storage.Get("Form1/Pump2").Single().Status);
        }

        [Fact]
        public void AcknowledgeOnePageAllAndShelve()
        {
            // Three items with two sources each: six plain Add calls raise six single Add events.
            foreach (var item in new[] { "A", "B", "C" })
                for (var i = 0; i < 2; i++)
                    Storage.Add(Alarm(item, "S" + i));
            WaitFor("Add", 6);
            var a = Storage.Get("A").ToList();

            // Acknowledging one id raises one single Update.
            Storage.Acknowledge("A", a[0].Id);
            var one = WaitFor("Update", 1).Single();
            Assert.Equal((a[0].Id, AlarmState.Acknowledged), (one.Alarm.Id, one.Alarm.State));

            // The lookup groups ids by item: B's two plus A's remaining one give 3 UpdateItems,
            // and acknowledging all of C brings the total to 5.
            Storage.Acknowledge(Storage.Get("B").Concat(a.Skip(1)).ToLookup(e => e.ItemFullName, e => e.Id));
            Assert.Equal(3, WaitFor("UpdateItems", 3).Count);
            Storage.Acknowledge("C");
            WaitFor("UpdateItems", 5);
            Assert.All(Storage.Get(), e => Assert.Equal(AlarmState.Acknowledged, e.State));

            // UnshelveTicks must equal the ticks of the given time exactly.
            var unshelve = DateTime.Now.AddMinutes(5);
            Storage.Shelve("A", a[1].Id, unshelve);
            var shelved = WaitFor("Update", 2).Last().Alarm;
            Assert.Equal((AlarmShelve.Shelved, unshelve.Ticks), (shelved.Shelve, shelved.UnshelveTicks));
            Storage.Unshelve("A", a[1].Id);
            WaitFor("Update", 3);
            Assert.Equal(AlarmShelve.Unshelved, Storage.Get("A").Single(e => e.Id == a[1].Id).Shelve);
        }

        [Fact]
        public void GetReturnsAlarmsByTripTimeAndItem()
        {
            // Alarms are added out of trip order; Get with no item returns them by ascending
            // TripTicks, and Get with an item filters to that item.
            Storage.Add(Alarm("Form2/Valve", "V1", tripTicks: 300, location: "Area 2"));
            Storage.Add(Alarm("Form1/Pump", "P1", tripTicks: 100, location: "Area 1"));
            Storage.Add(Alarm("Form1/Pump", "P2", tripTicks: 200, location: "Area 1"));
            WaitFor("Add", 3);

            Assert.Equal(new long[] { 100, 200, 300 }, Storage.Get().Select(e => e.TripTicks));
            Assert.Equal(new[] { "P1", "P2" }, Storage.Get("Form1/Pump").Select(e => e.Source));
            Assert.Equal("Area 2", Storage.Get("Form2/Valve").Single().Location);
            // An unknown item gives an empty result, not null.
            Assert.Empty(Storage.Get("Form3/Nothing"));
        }

        [Fact]
        public void AlarmsPersistInTheFileAndAreDroppedAfterTheDepth()
        {
            // Ten minutes old: kept under depth 0 and dropped once the depth becomes 5 minutes.
            var old = Alarm("Form1/Pump", "P1", tripTicks: DateTime.Now.AddMinutes(-10).Ticks);
            Storage.Add(old);
            Storage.Add(Alarm("Form1/Pump", "P2", tripTicks: DateTime.Now.Ticks));
            WaitFor("Add", 2);
            Storage.Acknowledge("Form1/Pump", old.Id);
            WaitFor("Update", 1);
            // Closing releases the file so it can be opened directly; the acknowledged state is
            // stored there as the name "Acknowledged".
            Storage.Close();

            using (var file = new LiteDatabase(Path.Combine(_directory, "Messages.db")))
                Assert.Contains(file.GetCollection("Messages").FindAll(), e => e["State"].AsString == "Acknowledged");

            // Reconnecting reads the alarms back from the file and raises an Undefined event for
            // the item.
            Storage.Connect();
            var reloaded = Storage.Get("Form1/Pump").Single(e => e.Id == old.Id);
            Assert.Equal((AlarmState.Acknowledged, AlarmPriority.Medium), (reloaded.State, reloaded.Priority));
            Assert.Contains(_events, e => e.Event == "Undefined:Form1/Pump");

            Storage.Close();
            // 5 * 60 = 300 seconds; the 10-minute-old P1 is older than that and is dropped on
            // Connect, leaving only P2.
            CommonSettings.MessagesStorageDepthInSeconds = 5 * 60;
            Storage.Connect();
            Assert.Equal(new[] { "P2" }, Storage.Get().Select(e => e.Source));
        }

        [Fact]
        public void GroupStateOfAnItemFollowsItsAlarms()
        {
            // HiHi gives main indicator AH, Unacknowledged; after acknowledgement the main state
            // becomes Acknowledged, and after Lo the state has no main indicator and WL as the
            // second.
            Storage.AddChangeStateTo(AlarmCondition.HiHi, Blank("Form1/Pump1", "PT1"));
            var state = WaitFor("AddItems", 1).Single().State;
            Assert.Equal((ProcessIndicators.AH, AlarmState.Unacknowledged), (state.MainProcessIndicator, state.MainProcessIndicatorState));
            Assert.Null(state.SecondProcessIndicator);

            Storage.Acknowledge("Form1/Pump1");
            state = WaitFor("UpdateItems", 1).Single().State;
            Assert.Equal(AlarmState.Acknowledged, state.MainProcessIndicatorState);

            Storage.AddChangeStateTo(AlarmCondition.Lo, Blank("Form1/Pump1", "PT1"));
            state = WaitFor("AddItems", 2).Last().State;
            Assert.Equal((null, ProcessIndicators.WL), (state.MainProcessIndicator, state.SecondProcessIndicator));
        }

        [Fact]
        public void ResetClearsTheFileAndMakesItemStatesUndefined()
        {
            Storage.AddChangeStateTo(AlarmCondition.LoLo, Blank("Form1/Pump1", "PT1"));
            WaitFor("AddItems", 1);

            // Reset raises Undefined for the item with no main indicator, and after reconnecting
            // the file holds no alarms.
            Storage.Reset();
            var undefined = _events.Single(e => e.Event == "Undefined:Form1/Pump1").State;
            Assert.Null(undefined.MainProcessIndicator);
            Storage.Close();
            Storage.Connect();
            Assert.Empty(Storage.Get());
        }

        [Fact]
        public void DisabledOrClosedStorageTakesNoMessages()
        {
            // While the storage is disabled or closed, both add paths drop their messages.
            CommonSettings.MessagesStorageIsDisabled = true;
            Storage.Add(Alarm("Form1/Pump", "P1"));
            Storage.AddChangeStateTo(AlarmCondition.Hi, Blank("Form1/Pump", "P1"));
            CommonSettings.MessagesStorageIsDisabled = false;
            Storage.Close();
            Storage.Add(Alarm("Form1/Pump", "P2"));
            Storage.Connect();
            // No event is expected, so a fixed wait gives any queued work time to land before
            // checking that nothing was stored.
            Thread.Sleep(700);
            Assert.Empty(Storage.Get());
        }

        [Fact]
        public void ChangeStateRequestsOfAnItemBecomeLimitMessages()
        {
            // A HiChange request is stored as Hi with LogInfo priority, and MessageConfigure
            // builds the text from the fields' Name, which Blank sets to the source: "LT1 Hi".
            Storage.AddChangeStateTo(AlarmCondition.HiChange, Blank("Form1/Level", "LT1", (alarm, fields) => alarm.Message = fields.Name + " " + alarm.Condition));
            var added = WaitFor("AddItems", 1).Single().Alarm;
            Assert.Equal((AlarmCondition.Hi, AlarmPriority.LogInfo, "LT1 Hi"), (added.Condition, added.Priority, added.Message));

            // Of the two Inactive calls only one produces an UpdateItems, and that one leaves the
            // alarm Gone.
            Storage.Inactive("Form1/Level", "LT1", AlarmPriority.MessageInfo, AlarmCondition.HiChange);
            Storage.Inactive("Form1/Level", "LT1", AlarmPriority.LogInfo, AlarmCondition.HiChange);
            Assert.Equal(AlarmStatus.Gone, WaitFor("UpdateItems", 1).Single().Alarm.Status);
        }

        [Fact]
        public void AlarmInactivatedAndAddedAnewStaysActive()
        {
            var first = Alarm("Form1/Label", "DI1");
            // An Inactive call made before the new Add affects only the alarm already stored, so
            // the first record is Gone and the second stays Active.
            first.Condition = AlarmCondition.BecausePoints;
            Storage.Add(first);
            WaitFor("Add", 1);

            var second = Alarm("Form1/Label", "DI1");
            second.Condition = AlarmCondition.BecausePoints;
            Storage.Inactive("Form1/Label", "DI1", AlarmPriority.Medium, AlarmCondition.BecausePoints);
            Storage.Add(second);
            WaitFor("Add", 2);

            Assert.Equal(AlarmStatus.Gone, Storage.Get("Form1/Label").Single(e => e.Id == first.Id).Status);
            Assert.Equal(AlarmStatus.Active, Storage.Get("Form1/Label").Single(e => e.Id == second.Id).Status);
        }

        /// <summary>
        /// Splits a batched event into one queue entry per alarm, so batched events count the same
        /// way as single ones.
        /// </summary>
        private void Enqueue(string name, AlarmItemsEventArgs args)
        {
            foreach (var item in args.ItemArgsCollection)
                _events.Enqueue((name, item.Alarm, item.GroupState));
        }

        /// <summary>
        /// Polls up to 60 times at 50 ms, about 3 seconds; the exact-count assertion fails on too
        /// many events as well as too few, and entries come back in arrival order.
        /// </summary>
        private List<(string Event, AlarmItem Alarm, GroupIndicatorState State)> WaitFor(string name, int count)
        {
            for (var i = 0; i < 60 && _events.Count(e => e.Event == name) < count; i++)
                Thread.Sleep(50);
            var result = _events.Where(e => e.Event == name).ToList();
            Assert.Equal(count, result.Count);
            return result;
        }

        /// <summary>
        /// A tripTicks of 0 means "now", so 0 itself cannot be used as a trip time.
        /// </summary>
        private static AlarmItem Alarm(string item, string source, long tripTicks = 0, string location = null)
        {
            return new AlarmItem
            {
                ItemFullName = item,
                Priority = AlarmPriority.Medium,
                State = AlarmState.Unacknowledged,
                Status = AlarmStatus.Active,
                Shelve = AlarmShelve.Unshelved,
                Source = source,
                Location = location,
                TripTicks = tripTicks == 0 ? DateTime.Now.Ticks : tripTicks
            };
        }

        private static BlankAlarmItem Blank(string item, string source, Action<AlarmItem, ILimitFieldsMessage> configure = null)
        {
            // Name is set to the source, which MessageConfigure receives as the fields' Name.
            return new BlankAlarmItem(Alarm(item, source)) { Name = source, MessageConfigure = configure };
        }
    }
}
