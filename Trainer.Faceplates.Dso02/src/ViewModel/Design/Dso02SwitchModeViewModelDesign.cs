/*
 * Design-time sample for the mode switch panel, filling the inherited header and both button
 * captions with fixed text.
 */
using Trainer.Faceplates.Base.ViewModel.Design;

namespace Trainer.Faceplates.Dso02.ViewModel.Design
{
    public sealed class Dso02SwitchModeViewModelDesign : SwitchViewModelDesign
    {
        public Dso02SwitchModeViewModelDesign()
        {
            Header = "Режим";
            OnButtonText = "В работу";
            OffButtonText = "Отключен";
        }
    }
}
