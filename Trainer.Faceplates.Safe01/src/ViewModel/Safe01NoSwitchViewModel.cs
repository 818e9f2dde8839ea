/*
 * Drives the deblock confirmation panel of a Safe01ViewModel. Apply is allowed only while the
 * panel is checked and the faceplate state is IsActive. Apply closes the panel unless it is
 * pinned, and in the viewer it calls Deblock. Cancel always closes the panel.
 */
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Model;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.Safe01.ViewModel
{
    public sealed class Safe01NoSwitchViewModel : NoSwitchViewModel
    {
        private readonly Safe01ViewModel _faceplate;

        public Safe01NoSwitchViewModel(Safe01ViewModel faceplate) : base("Имитация", faceplate)
        {
            ButtonText = "Деблокировать";
            _faceplate = faceplate;
        }

        protected override void ExecuteApplyCommand()
        {
            // Clearing the faceplate's NoSwitch closes this panel and re-enables the faceplate's
            // DeblockCommand, whose CanDeblock requires that no panel is open.
            if (Pinned == false)
            {
                _faceplate.NoSwitch = null;
            }

            if (BaseViewModel.UsedInViewer == true)
            {
                _faceplate.Deblock();
            }
        }

        protected override bool CanApplyCommand()
        {
            // The state check is repeated here because the state can turn IsNoActive from a tag
            // read while the panel is open.
            return IsChecked && _faceplate.CurrentSwitchState == SwitchState.IsActive;
        }

        protected override void ExecuteCancelCommand()
        {
            _faceplate.NoSwitch = null;
        }
    }
}
