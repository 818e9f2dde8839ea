/*
 * Defines a serializable valve form element that adds one saved binding string, STTSource, to the
 * data ValveCmdStateItem already holds. It sets its own default size and its closed, intermediate
 * and opened colours, and it builds its view model lazily the first time ViewModel is read. Copy
 * creates a fresh instance, sets STTSource on it, then passes it to CopyTo for the inherited data.
 */
using System;
using System.Xml.Serialization;

using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.CustomValve01.ViewModel;
using Trainer.Model.Item.Valves;

namespace Trainer.Model.Item.Library.CustomValve01
{
    [Serializable]
    public sealed class CustomValve01Item : ValveCmdStateItem
    {
        #region Константы

        public const string DESCRIPTION = "Custom Valve 01";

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
            // The view model is built on first read and reused after that; assigning null through
            // the setter makes the next read build a new one.
            get => _viewModel ?? (_viewModel = new CustomValve01ViewModel(this));
            set => _viewModel = value;
        }

        #endregion

        #region Сохраняемые данные

        /// <summary>
        /// Saved as spreadsheet column 43 and also marked with the Tag attribute.
        /// </summary>
        [XLSheetColumn(43, Header = "Привязка STT"), Tag]
        public string STTSource { get; set; }

        #endregion

        #region Конструкторы

        public CustomValve01Item()
            : base()
        {
            ItemSize = new(75, 85);
            Name = ItemName;
            // The grey closed colour is parsed from a hex string; ConvertFromString returns
            // object, which is why the result is cast to Color.
            ClosedColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#b5b5b5");
            IntermediateColor = System.Windows.Media.Colors.Yellow;
            OpenedColor = System.Windows.Media.Colors.Green;
        }

        #endregion

        #region Методы

        public override ModelFormItem Copy()
        {
            var newItem = new CustomValve01Item
            {
                #region Привязка STT
                STTSource = STTSource,
                #endregion
            };

            // CopyTo receives the new item only after the object initializer has set STTSource.
            CopyTo(newItem);

            return newItem;
        }

        #endregion
    }
}
