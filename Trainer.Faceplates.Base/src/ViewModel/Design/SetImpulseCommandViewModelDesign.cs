namespace Trainer.Faceplates.Base.ViewModel.Design
{
    /// <summary>
    /// Данные панели импульсной команды для дизайнера.
    /// </summary>
    public class SetImpulseCommandViewModelDesign : CommandBaseViewModelDesign
    {
        public bool IsOpenChecked { get; set; }

        public bool IsCloseChecked { get; set; }
    }
}
