/*
 * Supplies fixed sample values for the switch button's design-time view: the OpenOrCloseSwitch
 * command, sample text and an empty binding. Command settings are turned off, and ToString returns
 * the same label as the real item.
 */
using DataAccess.CommonBinding.ViewModel;
using Trainer.Model.Item.Library.ClassicButton.ViewModel.Design;
using Trainer.Model.Store;

namespace Trainer.Model.Item.Library.SwitchButton.ViewModel.Design
{
    public sealed class SwitchButtonViewModelDesign : ClassicButtonViewModelDesign
    {
        public TagBindingViewModel SwitchButtonBinding { get; set; }

        public override bool CommandSettingsAvailable => false;

        public SwitchButtonViewModelDesign()
        {
            #region Behavior
            
            CustomCommandType = CustomCommand.OpenOrCloseSwitch;

            #endregion
            #region Text
            
            Text = "SwitchButton";
            SwitchButtonBinding = TagBindingViewModel.Empty;

            #endregion
        }

        public override string ToString()
        {
            return "SwitchButton";
        }
    }
}
