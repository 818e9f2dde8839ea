/*
 * Provides design-time sample values for the pump symbol preview. It sets a green item color, the
 * form-view command and a 51 by 51 size. The drive color starts out equal to the blue allowed
 * color, so the preview shows the allowed state. The binding is set to TagBindingViewModel.Empty
 * and has only a getter, so it cannot change after construction.
 */
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;
using DataAccess.CommonBinding.ViewModel;

namespace Trainer.Model.Item.Library.Pump001.ViewModel.Design
{
    public sealed class Pump001ViewModelDesign : BaseFormSwitchItemViewModel
    {
        #region Public Properties

        public Color VariableFrequencyDriveColor { get; set; }
        public Color VariableFrequencyDriveAllowedColor { get; set; }

        public TagBindingViewModel VariableFrequencyDriveAllowedBinding { get; }

        public override bool BorderAttentionPropertyAvailable => true;
        #endregion Public Properties 

        public Pump001ViewModelDesign()
        {
            ItemColor = Colors.Green;
            CustomCommandType = CustomCommand.DisplayFormCommandView;

            VariableFrequencyDriveAllowedColor = Colors.Blue;
            VariableFrequencyDriveColor = VariableFrequencyDriveAllowedColor;

            ItemWidth = 51.0;
            ItemHeight = 51.0;

            VariableFrequencyDriveAllowedBinding = TagBindingViewModel.Empty;
        }

        #region Implemented Abstract Members

        public override string ToString() => "Pump 001";

        #endregion Implemented Abstract Members
    }
}
