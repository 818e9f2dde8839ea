/*
 * Describes the on/off kind of acknowledgement, which holds one tag source, separate codes for
 * switching off and on, and a set of switch messages. It overrides the kind flags so that
 * GetAckType yields TurnOffAck. Copy clones the subclass fields and takes the shared ones through
 * CopyTo.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.Extensions;
using Trainer.CustomAttributes;
using Trainer.Faceplates.MessageInfo;

namespace Trainer.Acks.Base
{
    [Serializable]
    public sealed class TurnOffAck : AckBase 
    {
        public const string DESCRIPTION = "Paz On/Off";

        #region Свойства

        [Tag] public string TurnOffSource { get; set; }
        
        public int TurnOffCode { get; set; }

        public int TurnOnCode { get; set; }
        
        public SwitchMessages TurnOffMessages { get; set; }
        
        [XmlIgnore] public override bool IsNone => false;
        
        [XmlIgnore] public override bool IsTurnOffAck => true;

        #endregion

        #region Конструкторы

        public TurnOffAck()
        {
            Name = DESCRIPTION;
            Description = DESCRIPTION;
            TurnOffCode = 1;
            // The defaults are 1 for off and 0 for on; the messages start from
            // SwitchMessages.TurnOnOffCommandMessages.
            TurnOnCode = 0;
            TurnOffMessages = SwitchMessages.TurnOnOffCommandMessages();
        }

        public override List<TagBinding> GetAllBindings()
        {
            // Yields exactly one binding, the one built from TurnOffSource.
            return new List<TagBinding> { TurnOffSource.GetBinding() };
        }

        #endregion
        
        /// <summary>
        /// Both codes are copied as values. The message set goes through its own Copy when present,
        /// and null stays null. CopyTo then fills in the shared fields.
        /// </summary>
        public override AckBase Copy()
        {
            var model = new TurnOffAck
            {
                TurnOffSource = TurnOffSource,
                TurnOffCode = TurnOffCode,
                TurnOnCode = TurnOnCode,
                TurnOffMessages = TurnOffMessages?.Copy(),
            };

            CopyTo(model);

            return model;
        }
        
        public override string ToString()
        {
            return DESCRIPTION;
        }
    }
}
