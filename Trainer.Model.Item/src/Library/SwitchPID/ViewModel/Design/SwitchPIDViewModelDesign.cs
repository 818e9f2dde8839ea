/*
 * Provides sample values for the design-time view of the switch PID element, matching the
 * SwitchPIDItem defaults: the BinarySwitch command, values 0, 90, 180 and 270, and a 50 by 50
 * size.
 */
using Shared.Util;
using Trainer.CustomAttributes;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.Store;

namespace Trainer.Model.Item.Library.SwitchPID.ViewModel.Design
{
    public sealed class SwitchPIDViewModelDesign : BaseFormDiscreteStateItemViewModel
    {
        public override bool BorderAttentionPropertyAvailable => true;

        public SwitchPIDViewModelDesign()
        {
            #region Behavior
            
            CustomCommandType = CustomCommand.BinarySwitch;

            #endregion
            #region Demo
            
            Value1 =0;
            Value2 = 90;
            Value3 = 180;
            Value4 = 270;

            #endregion

            #region Size
            
            ItemWidth = 50;
            ItemHeight = 50;

            #endregion
            #region Demo
            
            // The demo uses the shared default colour, and only the first of the five demo inputs
            // is raised to 1.
            ItemColor = DefaultColors.DefaultColor;
            ItemValue1 = 1;
            ItemValue2 = 0;
            ItemValue3 = 0;
            ItemValue4 = 0;
            ItemValue5 = 0;

            #endregion
        }

        public override string ToString()
        {
            return "Switch PID";
        }
    }
}
