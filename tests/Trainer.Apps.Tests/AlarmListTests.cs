/*
 * Tests the alarm list's ranking and user filtering against a minimal in-memory alarm. The nested
 * Alarm's state is always Unacknowledged and its display values are constants, so only item name,
 * priority, trip ticks, status and location vary between cases. One test feeds alarms to a
 * CriticalnessGrader and checks the high-priority row and the counts. The other turns filter
 * options on and off in SetUserFiltersViewModel and checks which alarms pass.
 */
using System;
using System.Linq;
using System.Timers;
using MongoDB.Bson;
using Shared.TimeWorker;
using Trainer.Alarm.Controls;
using Trainer.Alarm.Controls.Interfaces;
using Trainer.Alarm.Controls.ViewModel;
using Trainer.Alarm.Storage;

namespace Trainer.Apps.Tests
{
    public class AlarmListTests
    {
        /// <summary>
        /// Implements the alarm view model interface with no behaviour of its own: every method is
        /// empty, and the colours, message, shelve state and state are constants.
        /// </summary>
        private sealed class Alarm : IAlarmItemViewModel
        {
            public Alarm(string item, AlarmPriority priority, long ticks, AlarmStatus status = AlarmStatus.Active, string location = "Area1")
            {
                ItemFullName = item;
                Priority = priority;
                TripTicks = ticks;
                Status = status;
                Location = location;
                // State is the constant Unacknowledged, so the criticalness of two test alarms can
                // differ only by priority and status.
                AlarmCriticalness = new Criticalness(priority, State, status);
                // Id is already set here because property initializers run before the constructor
                // body, so the key pairs this alarm's own ObjectId with its trip ticks.
                AlarmIdTimeKey = new IdTicksKey(Id.ToString(), ticks);
            }

            public string ItemFullName { get; }
            public ObjectId Id { get; } = ObjectId.GenerateNewId();
            public AlarmPriority Priority { get; }
            public AlarmState State => AlarmState.Unacknowledged;
            public AlarmStatus Status { get; }
            public AlarmShelve Shelve => AlarmShelve.Unshelved;
            public long TripTicks { get; }
            public string Location { get; }
            public string Source => ItemFullName;
            public AlarmCondition Condition => default;
            public bool AlarmIconVisible { get; set; }
            public bool IsRemoved { get; set; }
            public string Message => "Level high";
            public AlarmIconViewModel AlarmIcon { get; set; }
            public Criticalness AlarmCriticalness { get; }
            public IdTicksKey AlarmIdTimeKey { get; }
            public string BackgroundColor => "#FF0000";
            public string ForegroundColor => "#000000";
            public Job EachPulseJob => null;
            public void UpdateAlarmIcon() { }
            public void Update(AlarmItem alarm) { }
            public void Acknowledge() { }
            public void ToShelve(DateTime unshelveTime) { }
            public void ToUnshelve() { }
            public void CheckUnshelve() { }
            public void OneMinuteTimerHandler(object sender, ElapsedEventArgs e) { }
        }

        [Fact]
        public void TheHighPriorityRowPutsTheMostCriticalFirst_TheEarliestOfAnItem_AtMostEight()
        {
            var grader = new CriticalnessGrader();
            long now = DateTime.Now.Ticks;
            var warning = new Alarm("Tank.Level", AlarmPriority.Medium, now);
            // Two High alarms share the item Pump.P1. This one trips 10 ticks before now and the
            // next one trips 5 ticks before now, so this one is the earliest of that item.
            var alarm = new Alarm("Pump.P1", AlarmPriority.High, now - 10);
            var sameItem = new Alarm("Pump.P1", AlarmPriority.High, now - 5);
            grader.Add(warning);
            grader.Add(alarm);
            grader.Add(sameItem);
            for (int i = 0; i < 10; i++)
                grader.Add(new Alarm("Valve.V" + i, AlarmPriority.Low, now + i));

            var row = grader.GetHighPriorityAlarms();

            // Thirteen alarms are held but the row keeps 8: alarm, then warning, then six of the
            // ten Low valves. sameItem is left out because the earlier alarm already shows its
            // item.
            Assert.Equal(8, row.Count);
            Assert.Same(alarm, row[0]);
            Assert.Same(warning, row[1]);
            Assert.DoesNotContain(sameItem, row);
            // All 13 are counted, sameItem included, because every test alarm is Unacknowledged.
            Assert.Equal(13, grader.Count(AlarmState.Unacknowledged));
            Assert.True(grader.Remove(alarm));
            // Once the earlier Pump.P1 alarm is removed, the later alarm of the same item takes
            // the first place.
            Assert.Same(sameItem, grader.GetHighPriorityAlarms()[0]);
        }

        [Fact]
        public void TheUserFilterChecksLocation_Class_State_TimeAndText_OnlyWhenOn()
        {
            var filters = new SetUserFiltersViewModel(null);
            filters.SetLocations(new[] { "Area1", "Area2" });
            var alarm = new Alarm("Pump.P1", AlarmPriority.High, DateTime.Now.Ticks);
            var gone = new Alarm("Pump.P2", AlarmPriority.High, DateTime.Now.Ticks, AlarmStatus.Gone, "Area2");
            var old = new Alarm("Pump.P3", AlarmPriority.High, DateTime.Now.AddDays(-2).Ticks);

            filters.Locations.First().IsChecked = false;
            // Before the filter command runs, the unchecked Area1 location does not exclude an
            // alarm in Area1.
            Assert.True(filters.Filter(alarm));

            filters.OnStringFilterCommand.Execute(null);
            // After the command runs, alarm and old, both in Area1, fail, while gone, in Area2,
            // passes.
            Assert.False(filters.Filter(alarm));
            Assert.False(filters.Filter(old));
            Assert.True(filters.Filter(gone));

            filters.StatesMessages.Single(s => s.StateMessage == StateMessages.Outgoing).IsChecked = false;
            // The test expects a Gone alarm to fall under the Outgoing state, so unchecking that
            // state drops it. The option is checked again so that each later case tests only one
            // option.
            Assert.False(filters.Filter(gone));
            filters.StatesMessages.Single(s => s.StateMessage == StateMessages.Outgoing).IsChecked = true;

            filters.ClassesMessages.Single(c => c.ClassMessage == ClassMessages.Alarm).IsChecked = false;
            // Likewise, the test expects a High-priority alarm to count under the Alarm class.
            Assert.False(filters.Filter(gone));
            filters.ClassesMessages.Single(c => c.ClassMessage == ClassMessages.Alarm).IsChecked = true;

            filters.SourceFilterText = "*P1*";
            // Source equals ItemFullName, so Pump.P2 does not match the pattern *P1* and is
            // filtered out.
            Assert.False(filters.Filter(gone));
        }
    }
}
