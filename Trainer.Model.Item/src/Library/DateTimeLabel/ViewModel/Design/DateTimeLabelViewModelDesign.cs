/*
 * Gives the form designer a view model whose plain auto-properties have the same names as the
 * bindable properties of DateTimeLabelViewModel. They are filled with the same defaults that the
 * DateTimeLabelItem constructor sets. It holds no model and no timer, so nothing set here is
 * written to an item.
 */
using Shared.FontOptions;
using System;
using System.Windows;
using System.Windows.Media;

using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.DateTimeLabel.ViewModel.Design
{
    /// <summary>Модель представления для конструктора форм.</summary>
    public sealed class DateTimeLabelViewModelDesign : BaseFormItemViewModel
    {
        #region Свойства

        /// <summary>Время.</summary>
        public DateTime CurrentTime { get; set; }

        #region Цвета

        /// <summary>Цвет текста.</summary>
        public string ForegroundColor { get; set; }

        /// <summary>Цвет фона.</summary>
        public string BackgroundColor { get; set; }

        #endregion

        /// <summary>Формат вывода даты и времени.</summary>
        public string DateTimeFormat { get; set; }

        /// <summary>Время локальной системы</summary>
        public bool IsLocalSystemTime { get; set; }

        /// <summary>Выравнивание текста.</summary>
        public TextAlignment TextLabelAlignment { get; set; }

        #region Шрифт

        /// <summary>Название шрифта.</summary>
        public FontFamily FontFamilyName { get; set; }

        /// <summary>Размер шрифта.</summary>
        public double FontSize { get; set; }

        /// <summary>Насыщенность текста.</summary>
        public FontWeight TextFontWeight { get; set; }

        /// <summary>Скос текста.</summary>
        public FontStyle TextFontStyle { get; set; }

        #endregion

        #endregion

        #region Конструкторы

        public DateTimeLabelViewModelDesign()
            : base()
        {
            // Font values are set directly as WPF types, where the item stores the same defaults
            // as strings.
            FontFamilyName = new FontFamily("Arial");
            FontSize = 15;
            TextFontWeight = FontWeights.Normal;
            TextFontStyle = FontStyles.Normal;

            // The 150 by 25 size matches ItemSize in DateTimeLabelItem.
            ItemWidth = 150;
            ItemHeight = 25;

            ForegroundColor = Colors.Black.ToString();
            BackgroundColor = Colors.White.ToString();
            DateTimeFormat = "dd.MM.yyyy HH:mm:ss";
            IsLocalSystemTime = true;

            TextLabelAlignment = TextAlignment.Center;

            // The clock is read once at construction, so the designer shows a fixed time that does
            // not tick.
            CurrentTime = DateTime.Now;
        }

        #endregion

        public override string ToString()
        {
            // Returns the shared DESCRIPTION constant, so the designer label matches the item's
            // ItemName.
            return DateTimeLabelItem.DESCRIPTION;
        }
    }
}
