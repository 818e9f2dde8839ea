using System.Collections.Generic;
using System.Linq;

namespace Trainer.Alarm.Storage.ProcessedMessages
{
    /// <summary>
    /// How the alarm processing turns requested conditions into the alarms of one item.
    /// </summary>
    internal static class AlarmRules
    {
        /// <summary>
        /// The limit that a requested condition stands for: HiChange is a change to Hi.
        /// </summary>
        internal static AlarmCondition ToLimit(AlarmCondition condition)
        {
            return condition switch
            {
                AlarmCondition.HiHiChange => AlarmCondition.HiHi,
                AlarmCondition.HiChange => AlarmCondition.Hi,
                AlarmCondition.LoChange => AlarmCondition.Lo,
                AlarmCondition.LoLoChange => AlarmCondition.LoLo,
                _ => condition
            };
        }

        /// <summary>
        /// Faceplate limits give High (HiHi, LoLo) and Medium (Hi, Lo) alarms; state changes of an
        /// item give MessageInfo (HiHi, LoLo) and LogInfo (Hi, Lo) messages.
        /// </summary>
        internal static AlarmPriority ToPriority(AlarmCondition condition)
        {
            return condition switch
            {
                AlarmCondition.HiHi or AlarmCondition.LoLo => AlarmPriority.High,
                AlarmCondition.Hi or AlarmCondition.Lo => AlarmPriority.Medium,
                AlarmCondition.HiHiChange or AlarmCondition.LoLoChange => AlarmPriority.MessageInfo,
                AlarmCondition.HiChange or AlarmCondition.LoChange => AlarmPriority.LogInfo,
                _ => AlarmPriority.Low
            };
        }

        /// <summary>
        /// The active limit alarms of the blank's source go, and the blank becomes the alarm of the
        /// new condition. Returns the alarms that went.
        /// </summary>
        internal static List<AlarmItem> ChangeStateTo(List<AlarmItem> alarms, AlarmCondition condition, BlankAlarmItem blankAlarm, out AlarmItem added)
        {
            var gone = alarms.Where(e => e.Status == AlarmStatus.Active && e.Source == blankAlarm.Alarm.Source && IsLimit(e.Condition)).ToList();
            gone.ForEach(e => e.Status = AlarmStatus.Gone);
            added = blankAlarm.GetAlarm(ToPriority(condition), ToLimit(condition));
            alarms.Add(added);
            return gone;
        }

        /// <summary>
        /// The active alarms of the source with this priority and condition go.
        /// </summary>
        internal static List<AlarmItem> Inactive(IEnumerable<AlarmItem> alarms, string source, AlarmPriority priority, AlarmCondition condition)
        {
            var limit = ToLimit(condition);
            var gone = alarms.Where(e => e.Status == AlarmStatus.Active && e.Priority == priority && e.Condition == limit && e.Source == source).ToList();
            gone.ForEach(e => e.Status = AlarmStatus.Gone);
            return gone;
        }

        /// <summary>
        /// Unacknowledged alarms become acknowledged. Returns them.
        /// </summary>
        internal static List<AlarmItem> Acknowledge(IEnumerable<AlarmItem> alarms)
        {
            var acknowledged = alarms.Where(e => e.State == AlarmState.Unacknowledged).ToList();
            acknowledged.ForEach(e => e.State = AlarmState.Acknowledged);
            return acknowledged;
        }

        internal static AlarmItem Clone(AlarmItem alarm)
        {
            var result = alarm.Copy(true);
            result.Id = alarm.Id;
            return result;
        }

        private static bool IsLimit(AlarmCondition condition)
        {
            return condition is AlarmCondition.HiHi or AlarmCondition.Hi or AlarmCondition.Lo or AlarmCondition.LoLo;
        }
    }
}
