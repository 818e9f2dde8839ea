using System;
using System.Runtime.Serialization;

namespace Trainer.Model
{
    /// <summary>
    /// Команды режима для измерения с двух состояний.
    /// </summary>
    [Serializable]
    public enum SwitchMode
    {
        /// <summary>
        /// Выкл.
        /// </summary>
        [EnumMember]
        Off,
        /// <summary>
        /// В работе
        /// </summary>
        [EnumMember]
        InWork = 1,
        [EnumMember]
        Enabled,
        [EnumMember]
        Disabled,
        [EnumMember]
        Normal,
        [EnumMember]
        ForceOn,
    }
}
