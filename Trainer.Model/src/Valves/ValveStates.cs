using System;
using System.Runtime.Serialization;

namespace Trainer.Model.Valves
{
    /// <summary>
    /// Состояния задвижки
    /// </summary>
    [Serializable]
    public enum ValveStates
    {
        /// <summary>
        /// Задвижка закрыта
        /// </summary>
        [EnumMember]
        Closed = 0,

        /// <summary>
        /// Задвижка промежуточное
        /// </summary>
        [EnumMember]
        Intermediate = 1,

        /// <summary>
        /// Задвижка открыта
        /// </summary>
        [EnumMember]
        Opened = 2,

        /// <summary>
        /// Задвижка открывается
        /// </summary>
        [EnumMember]
        Opening = 3,

        /// <summary>
        /// Задвижка закрывается
        /// </summary>
        [EnumMember]
        Closing = 4,
        [EnumMember]
        Undefined,
        [EnumMember]
        Stopped,
        [EnumMember]
        InProcess,
        [EnumMember]
        OnTravel,
        [EnumMember]
        Percents,
    }
}
