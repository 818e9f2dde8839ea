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
        [EnumMember]
        VALUE0,
        [EnumMember]
        Disable,
        [EnumMember]
        StateOneState,
        [EnumMember]
        StateTwoStates,
        [EnumMember]
        OnOff,
        [EnumMember]
        IsActive,
        [EnumMember]
        IsNoActive,
    }
}
