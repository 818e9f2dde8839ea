using System;
using System.Runtime.Serialization;

namespace Trainer.Model
{
    /// <summary>
    /// Команда для измерения с двух состояний.
    /// </summary>
    [Serializable]
    public enum SwitchCommand
    {
        /// <summary>
        /// Выкл.
        /// </summary>
        [EnumMember]
        Off,
        /// <summary>
        /// Вкл.
        /// </summary>
        [EnumMember]
        On,
        [EnumMember]
        TurnOnCommand,
        [EnumMember]
        TurnOffCommand,
    }
}
