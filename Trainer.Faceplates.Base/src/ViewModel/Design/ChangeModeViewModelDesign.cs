/*
 * Design-time mode panel whose Apply is enabled once MAN or AUTO is checked; here the two flags
 * are independent and no mode-enabled check applies.
 */
namespace Trainer.Faceplates.Base.ViewModel.Design
{
    /// <summary>
    /// Данные панели выбора режима для дизайнера.
    /// </summary>
    public class ChangeModeViewModelDesign : CommandBaseViewModelDesign
    {
        public bool IsManModeChecked { get; set; }

        public bool IsAutoModeChecked { get; set; }

        public virtual bool IsLocalModeChecked { get; set; }

        public virtual bool IsDetachModeChecked { get; set; }

        protected override bool CanApplyCommand(object parameter)
        {
            return IsManModeChecked || IsAutoModeChecked;
        }
    }
}
