using System;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.Blower.ViewModel.Design
{
    /// <summary>
    /// ViewModel for Blower item
    /// </summary>
    public sealed class BlowerViewModelDesign : BaseFormSwitchItemViewModel
    {
	    #region - Blower parameters -

	    /// <summary>
		/// Color borders on the item when the state is "ON".
		/// </summary>
		public Color OnBorderColor { get; set; }

		/// <summary>
		/// Color borders on the item when the state is “OFF”.
		/// </summary>
		public Color OffBorderColor { get; set; }

        public override bool BorderAttentionPropertyAvailable => true;

        #endregion

        /// <summary>
        /// Creation a new instance of BlowerViewModelDesign.
        /// </summary>
        public BlowerViewModelDesign()
        {
	        CustomCommandType = CustomCommand.CmdAVOReset;
            ItemWidth = 134;
            ItemHeight = 32;
            ItemColor = Colors.White;
            ItemColor1 = Colors.Gray;
        }

        /// <summary>
		/// Convert to string Blower item.
		/// </summary>
		/// <returns>Blower item name.</returns>
		public override string ToString()
        {
            return "AVO";
        }
    }
}
