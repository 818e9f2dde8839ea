using System;
using System.Runtime.Serialization;

namespace Trainer.Model
{
    /// <summary>
    /// Состояние датчика
    /// </summary>
    [Serializable]
    public enum State
    {
        /// <summary>
        /// Неизвестное состояние.
        /// </summary>
        [EnumMember]
        Unknown = 0,

        /// <summary>
        /// Норма.
        /// </summary>
        [EnumMember]
        Normal = 1,

        /// <summary>
        /// Выше диапазона.
        /// </summary>
        [EnumMember]
        Hi = 2,

        /// <summary>
        /// Значительное выше диапазона.
        /// </summary>
        [EnumMember]
        HiHi = 3,

        /// <summary>
        /// Ниже диапазона.
        /// </summary>
        [EnumMember]
        Lo = 4,

        /// <summary>
        /// Значительное ниже диапазона.
        /// </summary>
        [EnumMember]
        LoLo = 5,

        /// <summary>
        /// Недостоверное значение.
        /// </summary>
        [EnumMember]
        Invalid = 6,

        /// <summary>
        /// Неисправность.
        /// </summary>
        [EnumMember]
        Failure = 7,
        [EnumMember]
        Alarm,
        [EnumMember]
        Danger,
        [EnumMember]
        Alarm1,
        [EnumMember]
        Danger1,
        [EnumMember]
        AlarmInvalid,
        [EnumMember]
        DangerInvalid,
        [EnumMember]
        NoAccessAlarm,
        [EnumMember]
        NoAccessDanger,
    }
}
