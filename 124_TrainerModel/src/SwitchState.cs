using System;
using System.Runtime.Serialization;

namespace Trainer.Model
{
    /// <summary>
    /// Состояние измерения с двух состояний.
    /// </summary>
    [Serializable]
    public enum SwitchState
    {
        /// <summary>
        /// Выкл.
        /// </summary>
        [EnumMember]
        Off = 0,

        /// <summary>
        /// Вкл.
        /// </summary>
        [EnumMember]
        On = 1,
    }
}
