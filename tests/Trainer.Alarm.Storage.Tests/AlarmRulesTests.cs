/*
 * Tests the roll-up of group indicators, the mapping of outer alarm codes to indicators, writing
 * alarm enums as names in BSON, and the lifetime of an alarm in LocalAlarmStorage.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using Trainer.Alarm.GroupState;
using Trainer.Alarm.Storage.DataContext;
using Trainer.Alarm.Storage.Internal;

namespace Trainer.Alarm.Storage.Tests
{
    public sealed class AlarmRulesTests
    {
        [Fact]
        public void FormRollUpKeepsTheMostCriticalIndicatorOfEachSlot()
        {
            var pump = new GroupIndicatorState("F/Pump", ProcessIndicators.AL, ProcessIndicators.WH, AlarmState.Acknowledged, AlarmState.Unacknowledged);
            var valve = new GroupIndicatorState("F/Valve", ProcessIndicators.AH, null, AlarmState.Unacknowledged, null);

            // Rolls up the two items: valve's AH in the main slot wins over pump's AL along with
            // its Unacknowledged state, and pump's WH fills the second slot because valve has
            // none; WH then simplifies to TH.
            var form = GroupIndicatorState.Concat("F", pump, valve);

            Assert.Equal((ProcessIndicators.AH, AlarmState.Unacknowledged), (form.MainProcessIndicator, form.MainProcessIndicatorState));
            Assert.Equal(ProcessIndicators.WH, form.SecondProcessIndicator);
            Assert.Equal(ProcessIndicators.TH, form.SimplifySecondProcessIndicator());
        }

        [Theory]
        [InlineData(4, ProcessIndicators.AH, null)]
        [InlineData(43, ProcessIndicators.AH, null)]
        [InlineData(12, ProcessIndicators.AL, null)]
        [InlineData(3, null, ProcessIndicators.WH)]
        [InlineData(2, null, ProcessIndicators.WL)]
        public void OuterAlarmCodeGivesTheIndicator(int code, ProcessIndicators? main, ProcessIndicators? second)
        {
            // The default IndicatorStateCodes decide the mapping; codes 4 and 43 both give AH, so
            // several codes can lead to one indicator.
            var state = new GroupIndicatorState("F/Pump", code, new IndicatorStateCodes());
            Assert.Equal((main, second), (state.MainProcessIndicator, state.SecondProcessIndicator));
        }

        [Fact]
        public void MongoDbModeWritesEnumMembersByName()
        {
            // Forces the static constructor of MongoDbAlarmDataContext to run first; the test
            // relies on it for the BSON mapping, since the driver writes enums as numbers by
            // default.
            RuntimeHelpers.RunClassConstructor(typeof(MongoDbAlarmDataContext).TypeHandle);
            var alarm = new AlarmItem { ItemFullName = "F/Pump", State = AlarmState.Acknowledged, Condition = AlarmCondition.LoLo };

            var document = alarm.ToBsonDocument();
            var read = BsonSerializer.Deserialize<AlarmItem>(document);

            Assert.Equal(("Acknowledged", "LoLo"), (document["State"].AsString, document["Condition"].AsString));
            // The Id and the condition both survive the round trip through the document.
            Assert.Equal((alarm.Id, AlarmCondition.LoLo), (read.Id, read.Condition));
        }

        [Fact]
        public void LocalStorageForgetsAlarmsThatAreGoneAndAcknowledged()
        {
            var storage = new LocalAlarmStorage();
            var events = new List<string>();
            storage.AddItemEvent += (s, e) => events.Add("Add " + e.GroupState.MainProcessIndicator);
            storage.UpdateItemEvent += (s, e) => events.Add("Update " + e.Alarm.State);
            storage.RemovedItemsEvent += (s, e) => events.Add("Removed " + e.ItemArgsCollection.Count());
            var blank = new BlankAlarmItem(new AlarmItem(true) { ItemFullName = "F/Pump", Source = "PT1", Status = AlarmStatus.Active });

            // LoLo adds the alarm with indicator AL, and Acknowledge updates it; Inactive with
            // Medium leaves it stored, and only the High call removes it, raising one
            // RemovedItemsEvent for one item.
            storage.ProcessChangeStateTo(AlarmCondition.LoLo, blank);
            storage.Acknowledge();
            storage.Inactive(AlarmPriority.Medium);
            Assert.Single(storage.Get());
            storage.Inactive(AlarmPriority.High);

            Assert.Equal(new[] { "Add AL", "Update Acknowledged", "Removed 1" }, events);
            Assert.Empty(storage.Get());
        }
    }
}
