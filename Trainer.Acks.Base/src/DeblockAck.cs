/*
 * Describes the deblock kind of acknowledgement, which holds one tag source, a code and a message.
 * It overrides the kind flags so that GetAckType yields DeblockAck. Copy clones the subclass
 * fields, then takes the shared fields through CopyTo.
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
    public sealed class DeblockAck : AckBase
    {
        public const string DESCRIPTION = "Paz Reset";

        #region Свойства

        [Tag] public string DeblockSource { get; set; }
        
        public int DeblockCode { get; set; }
        
        public MessageViewInfo DeblockMessage { get; set; }
        
        [XmlIgnore] public override bool IsNone => false;
        
        [XmlIgnore] public override bool IsDeblockAck => true;

        #endregion

        #region Конструкторы

        public DeblockAck()
        {
            Name = DESCRIPTION;
            Description = DESCRIPTION;
            // A new instance starts with code 1 and an event message created by
            // MessageViewInfo.EventDefault.
            DeblockCode = 1;
            DeblockMessage = MessageViewInfo.EventDefault("Деблокировка");
        }

        public override List<TagBinding> GetAllBindings()
        {
            // Yields exactly one binding, the one built from DeblockSource.
            return new List<TagBinding> { DeblockSource.GetBinding() };
        }

        #endregion

        /// <summary>
        /// Sets the subclass fields first, then CopyTo fills in Name, Title, Description and the
        /// log flag. The message goes through its own Copy when present, and a null message stays
        /// null.
        /// </summary>
        public override AckBase Copy()
        {
            var model = new DeblockAck
            {
                DeblockSource = DeblockSource,
                DeblockCode = DeblockCode,
                DeblockMessage = DeblockMessage?.Copy(),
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
