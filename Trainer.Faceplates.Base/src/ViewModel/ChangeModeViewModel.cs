/*
 * Mode-selection panel that keeps MAN and AUTO as a pair of mutually exclusive check flags, seeded
 * from the faceplate's current mode. Checking one flag clears the other and raises its change
 * notification, so a view bound to both behaves like radio buttons. Apply is allowed only while
 * the checked mode is enabled on the faceplate; applying closes the panel unless it is pinned,
 * then sets the faceplate's selected mode.
 */
namespace Trainer.Faceplates.Base.ViewModel
{
    /// <summary>
    /// Панель выбора режима MAN/AUTO.
    /// </summary>
    public class ChangeModeViewModel : CommandBaseViewModel
    {
        protected bool _isManModeChecked;

        protected bool _isAutoModeChecked;

        public virtual bool IsManModeChecked
        {
            get => _isManModeChecked;
            set
            {
                SetValue(ref _isManModeChecked, value);
                // Only a true value clears the partner; unchecking MAN leaves AUTO untouched, so
                // both flags can end up false.
                if (value) SetValue(ref _isAutoModeChecked, false, nameof(IsAutoModeChecked));
            }
        }

        public virtual bool IsAutoModeChecked
        {
            get => _isAutoModeChecked;
            set
            {
                SetValue(ref _isAutoModeChecked, value);
                if (value) SetValue(ref _isManModeChecked, false, nameof(IsManModeChecked));
            }
        }

        public virtual bool IsLocalModeChecked { get; set; }

        public virtual bool IsDetachModeChecked { get; set; }

        public ChangeModeViewModel(BaseControlProcessViewModel faceplate) : base(faceplate)
        {
            _isManModeChecked = faceplate.IsManModeSelected;
            _isAutoModeChecked = faceplate.IsAutoModeSelected;
        }

        protected override void ExecuteApplyCommand()
        {
            if (!Pinned)
                _faceplate.ChangeMode = null;

            // MAN is checked first; if neither flag is set, SelectedMode stays as it was.
            if (IsManModeChecked)
                _faceplate.SelectedMode = _faceplate.MANMode;
            else if (IsAutoModeChecked)
                _faceplate.SelectedMode = _faceplate.AUTOMode;
        }

        protected override bool CanApplyCommand()
        {
            return IsManModeChecked && _faceplate.MANMode.IsEnabled || IsAutoModeChecked && _faceplate.AUTOMode.IsEnabled;
        }
    }
}
