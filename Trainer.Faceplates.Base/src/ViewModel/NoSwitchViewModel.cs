/*
 * Single-button panel whose Apply is enabled only while IsChecked is true; Apply keeps the base
 * no-op and Cancel the base behaviour of unpinning and closing all change panels.
 */
namespace Trainer.Faceplates.Base.ViewModel
{
    /// <summary>
    /// Панель одной кнопки (без переключателя): отмечается и применяется.
    /// </summary>
    public class NoSwitchViewModel : CommandBaseViewModel
    {
        private bool _isChecked;

        public string Header { get; }

        public string ButtonText { get; set; }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetValue(ref _isChecked, value);
        }

        public NoSwitchViewModel(string header, BaseControlProcessViewModel faceplate) : base(faceplate)
        {
            Header = header;
        }

        protected override bool CanApplyCommand()
        {
            return IsChecked;
        }
    }
}
