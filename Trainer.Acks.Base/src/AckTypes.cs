/*
 * Numbers the acknowledgement kinds that AckBase maps to and from; the aliases share those
 * numbers, so each one converts to the same kind.
 */
using System;
using System.Runtime.Serialization;

namespace Trainer.Acks.Base
{
    [Serializable]
    public enum AckTypes
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        DeblockAck = 1,

        [EnumMember]
        TurnOffAck = 2,

        // Имена, под которыми окна квитирования пишут свои сообщения.
        Setter = DeblockAck, Deblock = DeblockAck, CommonAckMessage = TurnOffAck, TurnOff = TurnOffAck,
    }
}
