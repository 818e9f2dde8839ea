using System;
using System.Runtime.Serialization;

namespace Trainer.Model.Pumps
{
    /// <summary>
    /// Состояние НПА
    /// </summary>
    [Serializable]
    public enum PumpStates
    {
        /// <summary>
        /// Насос остановлен
        /// </summary>
        [EnumMember]
        Stopped = 0,

        /// <summary>
        /// Насос работает
        /// </summary>
        [EnumMember]
        Working = 1,
        [EnumMember]
        AUTO,
        [EnumMember]
        Turning,
    }
}
