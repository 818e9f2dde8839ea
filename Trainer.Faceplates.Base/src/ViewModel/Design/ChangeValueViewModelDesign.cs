using DataAccess.CommonBinding.ViewModel.Design;

namespace Trainer.Faceplates.Base.ViewModel.Design
{
    /// <summary>
    /// Данные панели ввода величины для дизайнера.
    /// </summary>
    public class ChangeValueViewModelDesign : CommandBaseViewModelDesign
    {
        public string Header { get; set; }

        public TagBindingViewModelDesign ValueChangedBinding { get; set; }

        public double Value { get; set; }
    }
}
