using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.Blower.ViewModel;

namespace Trainer.Model.Item.Library.Blower
{
	/// <summary>
	/// Class representation Blower Item
	/// </summary>
	[Serializable]
    public sealed class BlowerItem : ModelFormSwitchItem
    {
        #region - Breeding parameters -

        /// <summary>
		/// Color borders on the item when the state is "ON".
		/// </summary>
		[XLSheetColumn(16, Header = "Цвет рамки включен")]
		public Color OnBorderColor { get; set; }

		/// <summary>
        /// Color borders on the item when the state is “OFF”.
        /// </summary>
        [XLSheetColumn(17, Header = "Цвет рамки выключен")]
        public Color OffBorderColor { get; set; }

        #endregion

        #region - View model and item name -

        /// <summary>
        /// View model item Blower.
        /// </summary>
        [XmlIgnore]
        private IFormItemViewModel _viewModel;
        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            get => _viewModel ?? (_viewModel = new BlowerViewModel(this));
            set => _viewModel = value;
        }

        /// <summary>
        /// Name item.
        /// </summary>
        [XmlIgnore]
        public override string ItemName => "AVO";
        
        #endregion

        /// <summary>
        /// Creatint a new instance of BlowerItem.
        /// </summary>
        public BlowerItem()
        {
            ItemSize = new Size(134, 32);
            Name = ItemName;

            OffColor = Colors.White;
            OnColor = Colors.Fuchsia;

            OffBorderColor = Colors.Gray;
            OnBorderColor = Colors.AliceBlue;

            CustomCommandType = CustomCommand.CmdAVOReset;
        }

        /// <summary>
		/// Copy of Blower.
		/// </summary>
		/// <returns>Copy of the Blower item.</returns>
		public override ModelFormItem Copy()
        {
            var copy = new BlowerItem
            {
                OnBorderColor = OnBorderColor,
                OffBorderColor = OffBorderColor
            };
			CopyTo(copy);
            return copy;
        }
    }
}
