using System;
using System.Runtime.Serialization;

namespace Trainer.Model.Valves
{
    /// <summary>
    /// Команды для дублирования состояния задвижки
    /// </summary>
    [Serializable]
    public enum ValveCommands
    {
        /// <summary>
        /// Бездействие
        /// </summary>
        [EnumMember]
        NoCommand = 0,

        /// <summary>
        /// Стоп
        /// </summary>
        [EnumMember]
        Stop,

        /// <summary>
        /// Открыть
        /// </summary>
        [EnumMember]
        Open,

        /// <summary>
        /// Закрыть
        /// </summary>
        [EnumMember]
        Close,
        [EnumMember]
        Undefined,
        [EnumMember]
        Reset,
        [EnumMember]
        Opening,
        [EnumMember]
        Closing,
        [EnumMember]
        Stopping,
        [EnumMember]
        Working,
        [EnumMember]
        Gradual,
        [EnumMember]
        Run,
        [EnumMember]
        DigitalRun,
        [EnumMember]
        WAIT,
    }
}
