namespace Trainer.Faceplates.Base.ViewModel.Design
{
    /// <summary>
    /// Данные панели одной кнопки для дизайнера.
    /// </summary>
    public class NoSwitchViewModelDesign : CommandBaseViewModelDesign
    {
        public string Header { get; set; }

        public string ButtonText { get; set; }

        public bool IsChecked { get; set; }
    }
}
