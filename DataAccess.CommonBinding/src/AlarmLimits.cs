/*
 * Serializable set of four alarm thresholds, each with its own enable flag, plus a hysteresis
 * amount with its own enable flag. The constructor starts with every limit at zero and every flag
 * disabled.
 */
using System;

namespace DataAccess.CommonBinding
{
    [Serializable]
    public sealed class AlarmLimits
    {
        public double HiHi { get; set; }
        public double Hi { get; set; }
        public double Lo { get; set; }
        public double LoLo { get; set; }
        
        public bool HiHiEnabled { get; set; }
        public bool HiEnabled { get; set; }
        public bool LoEnabled { get; set; }
        public bool LoLoEnabled { get; set; }
        
        public bool HisteresisEnabled { get; set; }
        public double Histeresis { get; set; }

        public AlarmLimits()
        {
            HiHi = 0;
            Hi = 0;
            Lo = 0;
            LoLo = 0;
            
            HiHiEnabled = false;
            HiEnabled = false;
            LoEnabled = false;
            LoLoEnabled = false;

            HisteresisEnabled = false;
            Histeresis = 0;
        }

        /// <summary>
        /// All members are value types, so the copy shares nothing with this instance.
        /// TagBinding.CopyTo relies on this to give each copy its own limits.
        /// </summary>
        public AlarmLimits Copy()
        {
            return new AlarmLimits()
            {
                HiHi = HiHi,
                Hi = Hi,
                Lo = Lo,
                LoLo = LoLo,
                HiHiEnabled = HiHiEnabled,
                HiEnabled = HiEnabled,
                LoEnabled = LoEnabled,
                LoLoEnabled = LoLoEnabled,
                HisteresisEnabled = HisteresisEnabled,
                Histeresis = Histeresis
            };
        }
    }
}
