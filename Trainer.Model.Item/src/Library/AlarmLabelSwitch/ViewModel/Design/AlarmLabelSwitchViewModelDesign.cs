/*
 * Design-time view model for the alarm label switch with fixed sample values. It offers the same
 * bindable property names as AlarmLabelSwitchViewModel as plain auto-properties, with no model or
 * alarm logic behind them.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using Trainer.Alarm.Storage;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.AlarmLabelSwitch.ViewModel.Design
{
    public sealed class AlarmLabelSwitchViewModelDesign : BaseFormSwitchItemViewModel
    {
        public string OnText { get; set; }

        public string OffText { get; set; }

        public int OnValue { get; set; }

        public int OffValue { get; set; }

        public Color OnBackgroundColor { get; set; }

        public Color OffBackgroundColor { get; set; }

        public FontFamily FontFamilyName { get; set; }

        public double FontSize { get; set; }

        public FontWeight TextFontWeight { get; set; }

        public FontStyle TextFontStyle { get; set; }

        public string ItemText { get; set; }

        public Color ItemBackgroundColor { get; set; }

        public string Description { get; set; }

        public SwitchMessagesViewModelDesign MessagesInfo { get; set; }

        /// <summary>
        /// Enables the border attention option, as the runtime view model does.
        /// </summary>
        public override bool BorderAttentionPropertyAvailable => true;

        public AlarmLabelSwitchViewModelDesign()
        {
            // The texts and values match the defaults of AlarmLabelSwitchItem, with 1 as on and 0
            // as off.
            OnText = "Превышение";
            OffText = "Норма";
            OnValue = 1;
            OffValue = 0;
            OnBackgroundColor = Colors.Black;
            OffBackgroundColor = Colors.Black;
            FontFamilyName = new FontFamily("Times New Roman");
            FontSize = 12;
            TextFontWeight = FontWeights.Normal;
            TextFontStyle = FontStyles.Normal;
            ItemWidth = 150;
            ItemHeight = 150;
            ItemColor = Colors.White;
            // This sample text is shown as set; unlike in the runtime view model, it is not
            // derived from OnText or a switch state.
            ItemText = "On";
            ItemBackgroundColor = Colors.Black;
            Description = string.Empty;
            MessagesInfo = new SwitchMessagesViewModelDesign();
        }

        public override string ToString()
        {
            // Returns the same text as AlarmLabelSwitchItem.ItemName.
            return "Alarm Label Switch";
        }
    }
}
