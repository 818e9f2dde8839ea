/*
 * Defines a button element whose command starts as a switch toggle and which adds one tag binding,
 * SwitchButtonSource, to the classic button settings. Its view model is built lazily into the
 * inherited _viewModel field. Copy sets the extra binding and then calls CopyTo.
 */
using System;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.ClassicButton;
using Trainer.Model.Store;

namespace Trainer.Model.Item.Library.SwitchButton
{
    [Serializable]
    public sealed class SwitchButtonItem : ClassicButtonItem
    {
        [XLSheetColumn(18, Header = "Привязка SwitchButton")]
        [Tag]
        public string SwitchButtonSource { get; set; }

        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            get => _viewModel ?? (_viewModel = new ViewModel.SwitchButtonViewModel(this));
            set => _viewModel = value;
        }

       
        [XmlIgnore]
        public override string ItemName { get; } = "SwitchButton";
        
        public SwitchButtonItem()
        {
            // Name and Text both start as the item name, and the command type is preset to
            // OpenOrCloseSwitch.
            Name = ItemName;
            Text = ItemName;
            CustomCommandType = CustomCommand.OpenOrCloseSwitch;
        }

        public override ModelFormItem Copy()
        {
            var copy = new SwitchButtonItem
            {
                SwitchButtonSource = SwitchButtonSource
            };
            CopyTo(copy);
            return copy;
        }
    }
}
