/*
 * Provides a parameterless Valve 002 view model that mirrors Valve002Item's size and five colors
 * and selects the full valve control command. The first item value is set to 1 and the other four
 * to 0, so a sample state shows without any model item.
 */
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.Valve002.ViewModel.Design
{
    public sealed class Valve002ViewModelDesign : BaseFormDiscreteStateItemViewModel
    {
        public override bool BorderAttentionPropertyAvailable => true;

        #region Constructors

        public Valve002ViewModelDesign()
        {
            CustomCommandType = CustomCommand.ValveFullControl;

            Color1 = Colors.Green;
            Color2 = Colors.Yellow;
            Color3 = Colors.White;
            Color4 = Colors.Transparent;
            Color5 = Colors.Transparent;

            ItemWidth = 42;
            ItemHeight = 53;

            ItemColor = DefaultColors.DefaultColor;

            ItemValue1 = 1;
            ItemValue2 = 0;
            ItemValue3 = 0;
            ItemValue4 = 0;
            ItemValue5 = 0;
        }

        #endregion


        public override string ToString() => "Valve 002";
    }
}
