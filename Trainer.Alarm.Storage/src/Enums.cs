/*
 * Enumerations that describe an alarm: how critical it is, whether an operator has acknowledged
 * it, whether its condition is still active, whether it is shelved, and which limit or event
 * raised it.
 */
namespace Trainer.Alarm.Storage
{
    /// <summary>
    /// Alarm priority; a lower value is more critical.
    /// </summary>
    public enum AlarmPriority
    {
        High,
        Medium,
        Priority3,
        Priority4,
        MessageInfo,
        LogInfo,
        Low
    }

    public enum AlarmState
    {
        Unacknowledged,
        Acknowledged,
        Normal
    }

    public enum AlarmStatus
    {
        Active,
        Gone
    }

    public enum AlarmShelve
    {
        Unshelved,
        Shelved
    }

    /// <summary>
    /// The plain limits, their Change variants used for state changes of an item, and other event
    /// kinds; AlarmRules maps each Change variant onto its plain limit.
    /// </summary>
    public enum AlarmCondition
    {
        HiHi,
        Hi,
        Lo,
        LoLo,
        HiHiChange,
        HiChange,
        LoChange,
        LoLoChange,
        Reset,
        NotADangerous,
        Unknown,
        BecausePoints,
        OffToOn,
        Event,
        ToSet,
        WriteSet
    }
}
