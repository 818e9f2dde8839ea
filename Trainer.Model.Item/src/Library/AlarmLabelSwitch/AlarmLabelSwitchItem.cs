/*
 * Serializable model of an alarm label switch. It holds the texts, integer values and background
 * colours for the on and off states, plus font settings, a background-blink flag, a description
 * and switch messages. The view model compares read values with OnValue and OffValue to decide the
 * state and shows the matching text and colours. The view model is created lazily and excluded
 * from XML. Copy duplicates every setting, including a copy of the messages, and then applies the
 * inherited shared fields.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Shared.FontOptions;
using Trainer.CustomAttributes;
using Trainer.Faceplates.MessageInfo;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.AlarmLabelSwitch.ViewModel;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.AlarmLabelSwitch
{
    [Serializable]
    public sealed class AlarmLabelSwitchItem : ModelFormSwitchItem
    {
        [XmlIgnore]
        private IFormItemViewModel _viewModel;

        [XLSheetColumn(16, Header = "Текст в состоянии включен")]
        public string OnText { get; set; }

        [XLSheetColumn(17, Header = "Текст в состоянии выключен")]
        public string OffText { get; set; }

        /// <summary>
        /// The view model compares the read integer with this before OffValue, so if both are equal
        /// every matching read gives the on state.
        /// </summary>
        [XLSheetColumn(18, Header = "Значение в состоянии включен")]
        public int OnValue { get; set; }

        [XLSheetColumn(19, Header = "Значение в состоянии выключен")]
        public int OffValue { get; set; }

        [XLSheetColumn(20, Header = "Цвет фона в состоянии включен")]
        public Color OnBackgroundColor { get; set; }

        [XLSheetColumn(21, Header = "Цвет фона в состоянии выключен")]
        public Color OffBackgroundColor { get; set; }

        public string FontFamilyName { get; set; }

        public double FontSize { get; set; }

        public string TextFontWeight { get; set; }

        public string TextFontStyle { get; set; }

        /// <summary>
        /// When set, the view model alternates the background between OnBackgroundColor and
        /// OffBackgroundColor while attention is active.
        /// </summary>
        public bool IsEnabledBlinkBackground { get; set; }

        public string Description { get; set; }

        public SwitchMessages MessagesInfo { get; set; }

        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            // Creates the view model lazily on first read; a set replaces it.
            get => _viewModel ?? (_viewModel = new AlarmLabelSwitchViewModel(this));
            set => _viewModel = value;
        }

        [XmlIgnore]
        public override string ItemName { get; } = "Alarm Label Switch";

        public AlarmLabelSwitchItem()
        {
            Name = ItemName;
            OnText = "Превышение";
            OffText = "Норма";
            OnValue = 1;
            OffValue = 0;
            // Both backgrounds default to black, so blinking gives no visible change until one of
            // them is changed.
            OnBackgroundColor = Colors.Black;
            OffBackgroundColor = Colors.Black;
            FontFamilyName = "Times New Roman";
            FontSize = 12;
            TextFontWeight = FontWeights.Normal.ToString();
            TextFontStyle = FontStyles.Normal.ToString();
            OnColor = Colors.White;
            OffColor = Colors.White;
            Description = string.Empty;
            MessagesInfo = new SwitchMessages();
        }

        public override ModelFormItem Copy()
        {
            AlarmLabelSwitchItem alarmLabelSwitchItemClone = new AlarmLabelSwitchItem
            {
                OnText = this.OnText,
                OffText = this.OffText,
                OnValue = this.OnValue,
                OffValue = this.OffValue,
                OnBackgroundColor = this.OnBackgroundColor,
                OffBackgroundColor = this.OffBackgroundColor,
                FontFamilyName = this.FontFamilyName,
                FontSize = this.FontSize,
                TextFontWeight = this.TextFontWeight,
                TextFontStyle = this.TextFontStyle,
                IsEnabledBlinkBackground = this.IsEnabledBlinkBackground,
                Description = this.Description,
                MessagesInfo = MessagesInfo?.Copy()
            };
            CopyTo(alarmLabelSwitchItemClone);
            return alarmLabelSwitchItemClone;
        }
    }
}
