/*
 * Defines the serializable model for the Valve 002 element. It is a discrete-state item sized 42
 * by 53 with five colors, of which the last two are transparent. The ViewModel property creates a
 * Valve002ViewModel on first read unless one was assigned. Copy fills a fresh Valve002Item through
 * CopyTo.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.Valve002.ViewModel;

namespace Trainer.Model.Item.Library.Valve002
{
    [Serializable]
    public sealed class Valve002Item : ModelFormDiscreteStateItem
    {
        [XmlIgnore]
        private IFormItemViewModel _viewModel;

        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            get => _viewModel ?? (_viewModel = new Valve002ViewModel(this));
            set => _viewModel = value;
        }

        [XmlIgnore] 
        public override string ItemName => "Valve 002";

        #region Constructors

        public Valve002Item()
        {
            ItemSize = new Size(42, 53);

            Color1 = Colors.Green;
            Color2 = Colors.Yellow;
            Color3 = Colors.White;
            Color4 = Colors.Transparent;
            Color5 = Colors.Transparent;

            Name = ItemName;
        }

        #endregion


        public override ModelFormItem Copy()
        {
            var modelItem = new Valve002Item();

            CopyTo(modelItem);

            return modelItem;
        }
    }
}
