/*
 * Value panel whose Apply writes Value to the server through the binding's current tag, then
 * passes the same number to ExtendedProcessing. The panel closes first unless pinned.
 */
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.Base.ViewModel
{
    /// <summary>
    /// Ввод величины, которая пишется в привязку на сервер.
    /// </summary>
    public class OriginChangeValueViewModel : ChangeValueViewModel
    {
        public OriginChangeValueViewModel(string header, TagBindingViewModel valueChangedBinding, BaseControlProcessViewModel faceplate)
            : base(header, valueChangedBinding, faceplate)
        {
        }

        protected override void ExecuteApplyCommand()
        {
            if (!Pinned) _faceplate.ChangeValue = null;

            // Outside the viewer or with an unset binding, Apply only closes the panel and nothing
            // is written.
            if (BaseViewModel.UsedInViewer && ValueChangedBinding.IsSet)
            {
                ServiceContext.DataAccessProvider.Write(ValueChangedBinding.CurrentBinding, Value);

                ExtendedProcessing?.Invoke(Value);
            }
        }
    }
}
