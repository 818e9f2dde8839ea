/*
 * Supplies a parameterless Valve view model that needs no model item. It uses the same 42 by 53
 * size, state colors and full-control command as ValveItem, and starts in the Normal state with
 * the default item color.
 */
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.Valve.ViewModel.Design
{
    public sealed class ValveViewModelDesign : BaseFormStateItemViewModel
    {
        public override bool BorderAttentionPropertyAvailable => true;

        #region Constructors

        public ValveViewModelDesign()
        {
            CustomCommandType = CustomCommand.ValveFullControl;

            NormalColor = Colors.White;
            AlarmColor = Colors.Yellow;
            DangerColor = Colors.Green;
            FailureColor = DefaultColors.FailureColor;
            InvalidColor = DefaultColors.InvalidColor;

            ItemWidth = 42;
            ItemHeight = 53;

            ItemColor = DefaultColors.DefaultColor;
            ItemState = State.Normal;
        }

        #endregion
        
        
        /// <summary>
        /// The name is fixed here, whereas ValveViewModel reads it from its model item.
        /// </summary>
        public override string ToString() => "Valve";
    }
}
