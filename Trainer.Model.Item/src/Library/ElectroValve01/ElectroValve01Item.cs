/*
 * Defines a serializable valve element that adds one saved integer, Variant, to the data
 * ValveCmdStateItem holds. Variant defaults to 1. ViewModel lazily creates an
 * ElectroValve01ViewModel, which matches this number against its variant list. Copy sets Variant
 * on a fresh instance before CopyTo carries over the inherited data.
 */
using System;
using System.Xml.Serialization;

using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.ElectroValve01.ViewModel;
using Trainer.Model.Item.Valves;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.ElectroValve01
{
    [Serializable]
    public sealed class ElectroValve01Item : ValveCmdStateItem
    {
        #region Константы

        public const string DESCRIPTION = "Electro Valve 01";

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
            // Built on first read and cached; assigning null makes the next read create a new one.
            get => _viewModel ?? (_viewModel = new ElectroValve01ViewModel(this));
            set => _viewModel = value;
        }

        #endregion

        #region Сохраняемые данные

        /// <summary>Вариант запорной арматуры</summary>
        public int Variant { get; set; }

        #endregion

        #region Конструкторы

        public ElectroValve01Item()
            : base()
        {
            ItemSize = new(75, 85);
            Name = ItemName;
            // The default 1 is the same number the designer view model starts with.
            Variant = 1;
        }

        #endregion

        #region Методы

        public override ModelFormItem Copy()
        {
            var newItem = new ElectroValve01Item
            {
                Variant = Variant
            };

            // Inherited data is copied after Variant has been set in the initializer.
            CopyTo(newItem);

            return newItem;
        }

        #endregion
    }
}
