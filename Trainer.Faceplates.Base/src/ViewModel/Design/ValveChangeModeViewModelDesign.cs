namespace Trainer.Faceplates.Base.ViewModel.Design
{
    /// <summary>
    /// Объектно-ориентированное представление сходства/различия панелей управления Оборудованием. 
    /// Для Клапанов режим может быть ДИСТ. или ЛОКАЛЬНЫМ. 
    /// Для Насосов - режима РУЧН. Нету, вместо него - РЕГЛАМ.
    /// </summary>
    public sealed class ValveChangeModeViewModelDesign : ChangeModeViewModelDesign
    {
        public override bool IsLocalModeChecked { get; set; }
        public override bool IsDetachModeChecked { get; set; }

        public ValveChangeModeViewModelDesign() : base()
        {
            this.IsAutoModeChecked = true;
        }

        protected override bool CanApplyCommand(object parameter)
        {
            return this.IsManModeChecked || this.IsAutoModeChecked || this.IsLocalModeChecked || this.IsDetachModeChecked;
        }
    }
}
