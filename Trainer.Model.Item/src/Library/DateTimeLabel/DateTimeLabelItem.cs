/*
 * Describes a label element that displays a date and time. It keeps colours, format string,
 * time-source flag, alignment and font settings as plain saved properties, each mapped to a
 * spreadsheet column from 15 to 23. Colours, font weight and font style are stored as strings, and
 * DateTimeLabelViewModel converts them back into WPF types when they are read. The constructor
 * fills in the defaults, ViewModel creates a DateTimeLabelViewModel on first read, and Copy clones
 * the saved fields before passing the new item to CopyTo.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.DateTimeLabel.ViewModel;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.DateTimeLabel
{
    [Serializable]
    public sealed class DateTimeLabelItem : ModelFormItem
    {
        #region Константы
        public const string DESCRIPTION = "DateTime Label";
        #endregion

        #region Свойства - Описание элемента

        [XmlIgnore]
        public override string ItemName { get; } = DESCRIPTION;

        #endregion

        #region Свойства - Текущие значения

        [XmlIgnore]
        private IFormItemViewModel _viewModel;
        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            // Lazily created and cached; setting null forces a new DateTimeLabelViewModel on the
            // next read.
            get => _viewModel ?? (_viewModel = new DateTimeLabelViewModel(this));
            set => _viewModel = value;
        }

        #endregion

        #region Сохраняемые свойства

        #region Цвета

        /// <summary>Цвет текста</summary>
        [XLSheetColumn(15, Header = "Цвет текста")]
        public string ForegroundColor { get; set; }

        /// <summary>Цвет фона</summary>
        [XLSheetColumn(16, Header = "Цвет фона")]
        public string BackgroundColor { get; set; }

        #endregion

        /// <summary>Формат вывода даты и времени</summary>
        [XLSheetColumn(17, Header = "Формат вывода даты и времени")]
        public string DateTimeFormat { get; set; }

        /// <summary>Время локальной системы</summary>
        [XLSheetColumn(18, Header = "Время локальной системы")]
        public bool IsLocalSystemTime { get; set; }

        /// <summary>Код выравнивания текста</summary>
        [XLSheetColumn(19, Header = "Выравнивание текста")]
        public TextAlignment TextLabelAlignment { get; set; }

        #region Шрифт

        /// <summary>Название шрифта</summary>
        [XLSheetColumn(20, Header = "Шрифт")]
        public string FontFamilyName { get; set; }

        /// <summary>Размер шрифта</summary>
        [XLSheetColumn(21, Header = "Размер шрифта")]
        public double FontSize { get; set; }

        /// <summary>Насыщенность текста</summary>
        [XLSheetColumn(22, Header = "Плотность шрифта")]
        public string TextFontWeight { get; set; }

        /// <summary>Скос текста</summary>
        [XLSheetColumn(23, Header = "Стиль шрифта")]
        public string TextFontStyle { get; set; }
        #endregion

        #endregion

        #region Конструкторы

        public DateTimeLabelItem()
            : base()
        {
            // The 150 by 25 size matches the ItemWidth and ItemHeight that
            // DateTimeLabelViewModelDesign uses.
            ItemSize = new(150, 25);
            Name = ItemName;
            FontFamilyName = "Arial";
            FontSize = 15;
            // Weight and style are saved as their ToString text; the view model turns them back
            // into values through FontHelper.GetFontWeight and FontHelper.GetFontStyle.
            TextFontWeight = FontWeights.Normal.ToString();
            TextFontStyle = FontStyles.Normal.ToString();
            // Color.ToString yields a hex ARGB string, so black is stored as "#FF000000".
            ForegroundColor = Colors.Black.ToString();
            BackgroundColor = Colors.White.ToString();
            // Default pattern: two-digit day, month and four-digit year separated by dots, then
            // 24-hour hours, minutes and seconds.
            DateTimeFormat = "dd.MM.yyyy HH:mm:ss";
            // True makes the view model take its time from the one-second timer; false makes it
            // parse the value from the main binding instead.
            IsLocalSystemTime = true;
            TextLabelAlignment = TextAlignment.Center;
        }

        #endregion

        #region Методы

        public override ModelFormItem Copy()
        {
            // The initializer lists every saved property of this class by hand, so a new saved
            // property added here must also be added to Copy, or copies will lose it.
            var newItem = new DateTimeLabelItem
            {
                FontFamilyName = FontFamilyName,
                FontSize = FontSize,
                TextFontWeight = TextFontWeight,
                TextFontStyle = TextFontStyle,

                ForegroundColor = ForegroundColor,
                BackgroundColor = BackgroundColor,
                DateTimeFormat = DateTimeFormat,
                IsLocalSystemTime = IsLocalSystemTime,
                TextLabelAlignment = TextLabelAlignment,
            };

            // Inherited data is copied into the new item after its own fields have been set.
            CopyTo(newItem);

            return newItem;
        }

        #endregion
    }
}
