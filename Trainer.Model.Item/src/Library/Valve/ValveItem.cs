/*
 * Defines the serializable model for the Valve form element. The constructor sets a 42 by 53 size,
 * a color for each state and the full-control command, and names the item after ItemName. Copy
 * builds a fresh ValveItem and fills it through CopyTo. The ViewModel property wraps the item in a
 * ValveViewModel.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.Valve.ViewModel;

namespace Trainer.Model.Item.Library.Valve
{
    [Serializable]
    public sealed class ValveItem : ModelFormStateItem
    {
        [XmlIgnore]
        private IFormItemViewModel _viewModel;

        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            // A view model assigned through the setter is kept. Otherwise the first read creates
            // one and later reads reuse it.
            get => _viewModel ?? (_viewModel = new ValveViewModel(this));
            set => _viewModel = value;
        }

        [XmlIgnore] 
        public override string ItemName => "Valve";

        #region Constructors

        public ValveItem()
        {
            ItemSize = new Size(42, 53);

            NormalColor = Colors.White;
            AlarmColor = Colors.Yellow;
            DangerColor = Colors.Green;
            FailureColor = DefaultColors.FailureColor;
            InvalidColor = DefaultColors.InvalidColor;

            Name = ItemName;

            CustomCommandType = CustomCommand.ValveFullControl;
        }

        #endregion


        public override ModelFormItem Copy()
        {
            var modelItem = new ValveItem();

            CopyTo(modelItem);

            return modelItem;
        }
    }
}
