/*
 * Defines a discrete-state form element with a default size of 50 by 50, preset values 0, 90, 180
 * and 270, and BinarySwitch as its initial command. The view model is built lazily on first access
 * and cached. Copy adds no fields of its own and relies on CopyTo.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Store;

namespace Trainer.Model.Item.Library.SwitchPID
{
    [Serializable]
    public sealed class SwitchPIDItem : ModelFormDiscreteStateItem
    {
        [XmlIgnore]
        private IFormItemViewModel _viewModel;

        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            get => _viewModel ?? (_viewModel = new ViewModel.SwitchPIDViewModel(this));
            set => _viewModel = value;
        }

        
        [XmlIgnore]
        public override string ItemName { get; } = "Switch PID";
        
        public SwitchPIDItem()
        {
            ItemSize = new Size(50, 50);
            Value1 = 0;
            Value2 = 90;
            Value3 = 180;
            Value4 = 270;
            Name = ItemName;
            CustomCommandType = CustomCommand.BinarySwitch;
        }

        public override ModelFormItem Copy()
        {
            var copy = new SwitchPIDItem();
            CopyTo(copy);
            return copy;
        }
    }
}
