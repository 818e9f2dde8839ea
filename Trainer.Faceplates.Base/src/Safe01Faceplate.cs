/*
 * Describes a first-type protection faceplate: three tag names for state, set command and mode
 * switch, plus message sets for mode, deblock access, deblocking and imitation. The constructor
 * marks the mode as not changeable and fills the message sets from factory methods. GetAllBindings
 * adds the three tags to the base list, and Copy rebuilds an instance and finishes with CopyTo.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.Extensions;
using Trainer.CustomAttributes;
using Trainer.Faceplates.MessageInfo;
using Trainer.Model.ViewModel;
using Trainer.Alarm.Storage.ProcessedMessages;
using System.Xml.Serialization;

namespace Trainer.Faceplates.Base
{
    /// <summary>
    /// ДУ защит первого типа.
    /// </summary>
    [Serializable]
    public sealed class Safe01Faceplate : BaseControlProcess
    {
        /// <summary>
        /// Описание типа ДУ
        /// </summary>
        public const string DESCRIPTION = "Safe 01";

        #region Properties

        #region Привязки

        [XLSheetColumn(42, Header = "Привязка STT")]
        [Tag]
        public string STTSource { get; set; }

        [XLSheetColumn(43, Header = "Привязка CmdSet")]
        [Tag]
        public string CmdSetSource { get; set; }

        [XLSheetColumn(44, Header = "Привязка Mode")]
        [Tag]
        public string ModeSwitchSource { get; set; }

        #endregion

        #region Информация о сообщения от ДУ

        public SwitchMessages ModeMessages { get; set; }
        public SwitchMessages DeblockAccessMessages { get; set; }
        public MessageViewInfo DeblockMessage { get; set; }
        public SwitchMessages ImitationMessages { get; set; }

        #endregion

        #endregion

        #region Методы

        [XmlIgnore]
        public override bool IsNone => false;

        [XmlIgnore]
        public override bool IsSafe01 => true;

        public Safe01Faceplate()
        {
            Name = DESCRIPTION;
            Description = DESCRIPTION;

            // Mode changes are turned off here, although mode messages are still supplied.
            IsModeChangable = false;
            ModeMessages = SwitchMessages.SafeModeMessages();

            DeblockAccessMessages = SwitchMessages.DeblockAccessMessages();
            // Deblocking uses one event message from EventDefault, while the other sets come from
            // SwitchMessages factories.
            DeblockMessage = MessageViewInfo.EventDefault("Деблокировать");

            ImitationMessages = SwitchMessages.SwitchImitationMessages();
        }

        /// <summary>
        /// Appends the STT, CmdSet and Mode bindings, in that order, after the base bindings.
        /// </summary>
        public override List<TagBinding> GetAllBindings()
        {
            var list = base.GetAllBindings();

            list.Add(STTSource.GetBinding());
            list.Add(CmdSetSource.GetBinding());
            list.Add(ModeSwitchSource.GetBinding());

            return list;
        }

        /// <summary>
        /// Копирует ДУ
        /// </summary>
        public override BaseControlProcess Copy()
        {
            // There is no Project or child button to carry over, and null message sets stay null
            // in the copy.
            var item = new Safe01Faceplate()
            {
                STTSource = STTSource,
                CmdSetSource = CmdSetSource,
                ModeSwitchSource = ModeSwitchSource,

                ModeMessages = ModeMessages?.Copy(),
                DeblockAccessMessages = DeblockAccessMessages?.Copy(),
                DeblockMessage = DeblockMessage?.Copy(),
                ImitationMessages = ImitationMessages?.Copy()
            };

            CopyTo(item);

            return item;
        }

        /// <summary>
        /// Returns the type constant rather than Name.
        /// </summary>
        public override string ToString()
        {
            return DESCRIPTION;
        }

        #endregion
    }
}
