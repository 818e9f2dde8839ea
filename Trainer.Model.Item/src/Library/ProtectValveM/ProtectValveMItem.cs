/*
 * Defines a serializable valve symbol item with discrete states. The constructor sets a 42 by 53
 * size, five default colors, the display name and the form-view command. The ViewModel getter
 * builds a matching view model bound to this instance. Copy makes a new instance carrying those
 * defaults and hands it to the inherited CopyTo.
 */
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.Model.Item.Interfaces;

namespace Trainer.Model.Item.Library.ProtectValveM
{
    [System.Serializable]
    public sealed class ProtectValveMItem
        : ModelFormDiscreteStateItem
    {
        #region Field Data

        [XmlIgnore]
        private IFormItemViewModel _viewModel;

        #endregion

        #region Public Properties 

        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            // Created on the first read and cached, so later reads return the same object until
            // the setter replaces it; XmlIgnore keeps it out of serialized XML.
            get => _viewModel ?? (_viewModel = new Trainer.Model.Item.Library.ProtectValveM.ViewModel.ProtectValveMViewModel(this));
            set => _viewModel = value;
        }

        [XmlIgnore]
        public override string ItemName { get; } = "Protect Valve M";

        #endregion Public Properties 

        public ProtectValveMItem()
            : base()
        {
            ItemSize = new Size(42.0, 53.0);

            Color1 = Colors.Green;
            Color2 = Colors.Yellow;
            Color3 = Colors.White;
            Color4 = Colors.BlueViolet;
            Color5 = Colors.Transparent;

            Name = ItemName; 
            CustomCommandType = CustomCommand.DisplayFormCommandView;
        }

        public override ModelFormItem Copy()
        {
            var copyItem = new ProtectValveMItem();
            CopyTo(copyItem);

            return copyItem;
        }
    }
}
