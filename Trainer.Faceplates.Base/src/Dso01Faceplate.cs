/*
 * Holds the settings for a two-state faceplate: on and off colors, a state binding, a set-command
 * binding, and command and state message sets built by SwitchMessages factories. The constructor
 * fixes the defaults and switches off mode changing. GetAllBindings adds the two sources to the
 * base list. Copy rebuilds an instance, clones the message sets and finishes with the base CopyTo.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using DataAccess.CommonBinding.Extensions;
using Trainer.CustomAttributes;
using Trainer.Faceplates.MessageInfo;

namespace Trainer.Faceplates.Base
{
    [Serializable]
    public sealed class Dso01Faceplate : BaseControlProcess
    {
        /// <summary>
        /// The constructor uses this for Name and Description, and ToString returns it.
        /// </summary>
        public const string DESCRIPTION = "Dso 01";

        public Size ItemSize;

        [XLSheetColumn(42, Header = "Привязка STT")]
        [Tag]
        public string STTSource { get; set; }

        /// <summary>
        /// The headers name the set and removed states. The defaults are green for set and gray for
        /// removed.
        /// </summary>
        [XLSheetColumn(43, Header = "Цвет в состоянии Установлен")]
        public System.Windows.Media.Color OnColor { get; set; }

        [XLSheetColumn(44, Header = "Цвет в состоянии Снят")]
        public System.Windows.Media.Color OffColor { get; set; }

        [XLSheetColumn(45, Header = "Привязка CmdSet")]
        [Tag]
        public string CmdSetSource { get; set; }

        /// <summary>
        /// Both are SwitchMessages, but the constructor fills them from different factories:
        /// DsoCommandMessages for commands and Dso01StateMessages for states.
        /// </summary>
        public SwitchMessages CommandMessages { get; set; }
        public SwitchMessages StateMessages { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public override bool IsNone => false;

        [System.Xml.Serialization.XmlIgnore]
        public override bool IsDso01 => true;

        public Dso01Faceplate()
        {
            ItemSize = new System.Windows.Size(90, 85);
            Name = DESCRIPTION;
            Description = DESCRIPTION;

            // Clears the inherited mode-change flag. No manual or automatic mode entries are
            // defined here.
            IsModeChangable = false;
            OnColor = System.Windows.Media.Colors.Green;
            OffColor = System.Windows.Media.Colors.Gray;

            CommandMessages = SwitchMessages.DsoCommandMessages();
            StateMessages = SwitchMessages.Dso01StateMessages();
        }

        /// <summary>
        /// Adds exactly two entries after the base bindings: the state source, then the set
        /// command.
        /// </summary>
        public override List<DataAccess.CommonBinding.TagBinding> GetAllBindings()
        {
            List<DataAccess.CommonBinding.TagBinding> allPoints = base.GetAllBindings();

            allPoints.Add(STTSource.GetBinding());
            allPoints.Add(CmdSetSource.GetBinding());

            return allPoints;
        }

        public override BaseControlProcess Copy()
        {
            // Size and the colors copy by value. The message sets are cloned with ?.Copy(), so a
            // null set stays null.
            Dso01Faceplate result = new Dso01Faceplate
            {
                ItemSize = this.ItemSize,
                STTSource = this.STTSource,
                OnColor = this.OnColor,
                OffColor = this.OffColor,
                CmdSetSource = this.CmdSetSource,
                CommandMessages = this.CommandMessages?.Copy(),
                StateMessages = this.StateMessages?.Copy()
            };

            // Called after the initializer, so whatever the base CopyTo writes lands on the
            // finished copy last.
            CopyTo(result);
            
            return result;
        }

        public override string ToString()
        {
            return DESCRIPTION;
        }
    }
}
