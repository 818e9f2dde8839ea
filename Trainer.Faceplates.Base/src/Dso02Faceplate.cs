/*
 * Holds the settings for a button-style faceplate: button text and font settings, plus a single
 * mode-switch binding. The constructor sets text and font defaults and fills mode and state
 * message sets from SwitchMessages factories. GetAllBindings appends the one source. Copy clones
 * the message sets and then applies the base CopyTo.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DataAccess.CommonBinding.Extensions;
using Trainer.CustomAttributes;
using Trainer.Faceplates.MessageInfo;

namespace Trainer.Faceplates.Base
{
    [Serializable]
    public sealed class Dso02Faceplate : BaseControlProcess
    {
        /// <summary>
        /// The constructor uses this for Name and Description, and ToString returns it.
        /// </summary>
        public const string DESCRIPTION = "Dso 02";

        /// <summary>
        /// The text and font settings carry neither a sheet column nor [Tag], so they are not
        /// mapped to the sheet. No ItemSize is declared in this class.
        /// </summary>
        public string ButtonText { get; set; }
        public string FontFamilyName { get; set; }
        public double FontSize { get; set; }
        /// <summary>
        /// Weight and style are kept as strings made from the WPF FontWeights and FontStyles
        /// values, not as the WPF types, so any reader has to parse them back.
        /// </summary>
        public string TextFontWeight { get; set; }
        public string TextFontStyle { get; set; }
        
        /// <summary>
        /// The only sheet column in this class and the only source that GetAllBindings appends.
        /// </summary>
        [XLSheetColumn(42, Header = "Привязка Mode")]
        [Tag]
        public string ModeSwitchSource { get; set; }

        public SwitchMessages ModeMessages { get; set; }
        public SwitchMessages StateMessages { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public override bool IsNone => false;

        [System.Xml.Serialization.XmlIgnore]
        public override bool IsDso02 => true;

        public Dso02Faceplate()
        {
            Name = DESCRIPTION;
            Description = DESCRIPTION;

            // Clears the inherited mode-change flag even though this class declares a mode-switch
            // binding.
            IsModeChangable = false;
            ModeMessages = SwitchMessages.DsoModeMessages();
            StateMessages = SwitchMessages.Dso02StateMessages();

            ButtonText = "Текст кнопки";
            FontFamilyName = "Arial";
            FontSize = 11;
            // ToString on the WPF values yields their names, giving a plain string default for
            // weight and style.
            TextFontWeight = System.Windows.FontWeights.SemiBold.ToString();
            TextFontStyle = System.Windows.FontStyles.Normal.ToString();
        }

        public override List<DataAccess.CommonBinding.TagBinding> GetAllBindings()
        {
            List<DataAccess.CommonBinding.TagBinding> allPoints = base.GetAllBindings();
            allPoints.Add(ModeSwitchSource.GetBinding());

            return allPoints;
        }

        /// <summary>
        /// The initializer copies every setting declared here. The message sets are cloned with
        /// ?.Copy(), so a null set stays null in the copy.
        /// </summary>
        public override BaseControlProcess Copy()
        {
            Dso02Faceplate result = new Dso02Faceplate
            {
                ButtonText = ButtonText,
                FontFamilyName = FontFamilyName,
                FontSize = FontSize,
                TextFontWeight = TextFontWeight,
                TextFontStyle = TextFontStyle,
                ModeSwitchSource = ModeSwitchSource,
                ModeMessages = ModeMessages?.Copy(),
                StateMessages = StateMessages?.Copy()
            };

            CopyTo(result);
            
            return result;
        }

        public override string ToString()
        {
            return DESCRIPTION;
        }
    }
}
