/*
 * Holds four mutually exclusive mode choices for a valve faceplate (manual, automatic, local and
 * detached) and applies the chosen one to the faceplate's selected modes. Checking any flag clears
 * the other three, so at most one is true after a setter. Apply is allowed only when the matching
 * faceplate mode reports IsEnabled. On apply, manual and automatic set SelectedRMode to RemoteMode
 * and also set SelectedMode, while local and detached change SelectedRMode alone.
 */
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.Base.ViewModel
{
    /// <summary>
    /// Смена режима.
    /// </summary>
    public sealed class ValveChangeModeViewModel : ChangeModeViewModel
    {
        #region Свойства

        private bool _isLocalModeChecked;

        public override bool IsManModeChecked
        {
            get { return _isManModeChecked; }
            set
            {
                _isManModeChecked = value;
                OnPropertyChanged("IsManModeChecked");

                // Siblings are cleared with SetValue on their backing fields rather than through
                // their setters, so clearing them does not re-run the other setters' exclusion
                // logic. Setting this flag to false leaves the others as they are.
                if (_isManModeChecked)
                {
                    SetValue(ref _isAutoModeChecked, false, "IsAutoModeChecked");
                    SetValue(ref _isLocalModeChecked, false, "IsLocalModeChecked");
                    SetValue(ref _isDetachModeChecked, false, "IsDetachModeChecked");
                }
            }
        }

        public override bool IsAutoModeChecked
        {
            get { return _isAutoModeChecked; }
            set
            {
                _isAutoModeChecked = value;
                OnPropertyChanged("IsAutoModeChecked");

                if (_isAutoModeChecked)
                {
                    SetValue(ref _isManModeChecked, false, "IsManModeChecked");
                    SetValue(ref _isLocalModeChecked, false, "IsLocalModeChecked");
                    SetValue(ref _isDetachModeChecked, false, "IsDetachModeChecked");
                }
            }
        }

        public override bool IsLocalModeChecked
        {
            get { return _isLocalModeChecked; }
            set
            {
                _isLocalModeChecked = value;
                OnPropertyChanged("IsLocalModeChecked");

                // Same exclusion rule as the manual setter, e.g. with Auto checked, setting Local
                // to true leaves only Local true.
                if (_isLocalModeChecked)
                {
                    SetValue(ref _isManModeChecked, false, "IsManModeChecked");
                    SetValue(ref _isAutoModeChecked, false, "IsAutoModeChecked");
                    SetValue(ref _isDetachModeChecked, false, "IsDetachModeChecked");
                }
            }
        }

        private bool _isDetachModeChecked;

        public override bool IsDetachModeChecked
        {
            get { return _isDetachModeChecked; }
            set
            {
                _isDetachModeChecked = value;
                OnPropertyChanged("IsDetachModeChecked");

                if (_isDetachModeChecked)
                {
                    SetValue(ref _isManModeChecked, false, "IsManModeChecked");
                    SetValue(ref _isAutoModeChecked, false, "IsAutoModeChecked");
                    SetValue(ref _isLocalModeChecked, false, "IsLocalModeChecked");
                }
            }
        }

        #endregion

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="faceplate">Модель вида представления арматуры.</param>
        public ValveChangeModeViewModel(BaseControlProcessViewModel faceplate) : base(faceplate)
        {

        }

        protected override void ExecuteApplyCommand()
        {
            // An unpinned panel clears the faceplate's ChangeMode reference before applying, even
            // when UsedInViewer is false and nothing is applied.
            if (!Pinned)
                _faceplate.ChangeMode = null;

            if (BaseViewModel.UsedInViewer)
            {
                // Checks run in the order manual, automatic, local, detached, so the first true
                // flag decides. With none checked nothing changes.
                if (IsManModeChecked)
                {
                    // Both remote choices set SelectedRMode to RemoteMode first, then pick the
                    // control mode in SelectedMode.
                    _faceplate.SelectedRMode = _faceplate.RemoteMode;
                    _faceplate.SelectedMode = _faceplate.MANMode;
                }
                else
                if (IsAutoModeChecked)
                {
                    _faceplate.SelectedRMode = _faceplate.RemoteMode;
                    _faceplate.SelectedMode = _faceplate.AUTOMode;
                }
                else
                if (IsLocalModeChecked)
                {
                    // Local and detached change only SelectedRMode, and SelectedMode keeps its
                    // previous value.
                    _faceplate.SelectedRMode = _faceplate.LocalMode;
                }
                else
                if (IsDetachModeChecked)
                {
                    _faceplate.SelectedRMode = _faceplate.DetachMode;
                }
            }
        }

        protected override bool CanApplyCommand()
        {
            // A checked flag counts only if the matching faceplate mode is enabled, e.g.
            // IsLocalModeChecked true with LocalMode.IsEnabled false returns false, so apply stays
            // unavailable.
            if (IsManModeChecked && _faceplate.MANMode.IsEnabled)
                return true;

            if (IsAutoModeChecked && _faceplate.AUTOMode.IsEnabled)
                return true;

            if (IsLocalModeChecked && _faceplate.LocalMode.IsEnabled)
                return true;

            if (IsDetachModeChecked && _faceplate.DetachMode.IsEnabled)
                return true;

            return false;
        }
    }
}
