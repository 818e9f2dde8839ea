using System;
using System.Runtime.Serialization;

namespace Trainer.Model
{
    /// <summary>
    /// Состояние измерения с двух состояний.
    /// </summary>
    [Serializable]
    public enum SwitchChangeState
    {
        /// <summary>
        /// Без команды.
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Выкл.
        /// </summary>
        [EnumMember]
        Off = 1,

        /// <summary>
        /// Вкл.
        /// </summary>
        [EnumMember]
        On = 2,
    }
}
