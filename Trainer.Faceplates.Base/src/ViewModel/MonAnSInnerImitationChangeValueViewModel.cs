/*
 * Applies an entered value to the faceplate's tag binding, overriding the base apply step.
 */
using Trainer.Faceplates.Base;
using Trainer.Model.ViewModel;
using DataAccess.CommonBinding.ViewModel;

namespace Trainer.Faceplates.Base.ViewModel
{
    public sealed class MonAnSInnerImitationChangeValueViewModel : OriginChangeValueViewModel
    {
        public MonAnSInnerImitationChangeValueViewModel(string header, TagBindingViewModel valueChangedBinding,
                                         BaseControlProcessViewModel faceplate)
            : base(header, valueChangedBinding, faceplate)
        {
        }

        protected override void ExecuteApplyCommand()
        {
            // The clearing happens before, and apart from, the write, so an unpinned instance is
            // detached even when nothing is written.
            if (!Pinned) _faceplate.ChangeValue = null;

            // Outside the viewer, or with no binding set, nothing is written and
            // ExtendedProcessing is not invoked.
            if (BaseViewModel.UsedInViewer && ValueChangedBinding.IsSet)
            {
                ValueChangedBinding.CurrentBinding.Value = Value;

                // Runs only after the tag write, passing the same Value.
                ExtendedProcessing?.Invoke(Value);
            }
        }
    }
}
