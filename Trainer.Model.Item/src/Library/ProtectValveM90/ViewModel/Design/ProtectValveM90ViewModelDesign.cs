/*
 * Supplies fixed sample values for a design-time preview of this valve symbol, with no model item
 * behind them. It uses the same command, five colors and 42 by 53 size as the item class, plus the
 * default item color. Item values are set to 1 followed by four zeros. ToString returns a literal
 * name rather than one read from a model.
 */
using System.Windows.Media;
using Trainer.Helpers;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.ProtectValveM90.ViewModel.Design
{
    public sealed class ProtectValveM90ViewModelDesign
       : BaseFormDiscreteStateItemViewModel
    {
        #region Public Properties

        public override bool BorderAttentionPropertyAvailable => true;

        #endregion Public Properties 

        public ProtectValveM90ViewModelDesign()
        {
            CustomCommandType = CustomCommand.DisplayFormCommandView;

            Color1 = Colors.Green;
            Color2 = Colors.Yellow;
            Color3 = Colors.White;
            Color4 = Colors.BlueViolet;
            Color5 = Colors.Transparent;

            ItemWidth = 42.0;
            ItemHeight = 53.0;
            ItemColor = DefaultColors.DefaultColor;

            ItemValue1 = 1;
            ItemValue2 = 0;
            ItemValue3 = 0;
            ItemValue4 = 0;
            ItemValue5 = 0;
        }

        #region Implemented Abstract Members

        public override string ToString() => "Protect Valve M90";

        #endregion Implemented Abstract Members
    }
}
