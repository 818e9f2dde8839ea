using System;
using System.Runtime.Serialization;

namespace Trainer.Model.Valves
{
    /// <summary>
    /// Команды для Импульсника
    /// </summary>
    [Serializable]
    public enum ImpulseCommands
    {
        /// <summary>
        /// Бездействие
        /// </summary>
        [EnumMember]
        NoCommand = 0,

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

        /// <summary>
        /// Открыть на 5 секунд
        /// </summary>
        [EnumMember]
        FiveSecondsOpen,

        /// <summary>
        /// Открыть на 1 секунду
        /// </summary>
        [EnumMember]
        OneSecondsOpen,

        /// <summary>
        /// Закрыть на 1 секунду
        /// </summary>
        [EnumMember]
        OneSecondsClose,

        /// <summary>
        /// Закрыть на 5 секунд
        /// </summary>
        [EnumMember]
        FiveSecondsClose
    }
}
