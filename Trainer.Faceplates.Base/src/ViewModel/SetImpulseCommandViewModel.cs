/*
 * Drives a valve faceplate's impulse panel. Four timed buttons send one- or five-second open or
 * close impulses at once, while two mutually exclusive flags choose a sustained Open or Close that
 * is sent only through the inherited apply command. Each send goes to the faceplate's
 * WriteImpulseCommand only when BaseViewModel.UsedInViewer holds, and unless Pinned the
 * faceplate's SetImpulseViewModel reference is cleared first.
 */
using Shared.MvvmHelpers;
using System.Windows.Input;
using Trainer.Model.Valves;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.Base.ViewModel
{
    /// <summary>
    /// Задает команду импульса.
    /// </summary>
    public sealed class SetImpulseCommandViewModel : CommandBaseViewModel
    {
        #region Свойства

        private bool _isOpenChecked;

        public bool IsOpenChecked
        {
            get { return _isOpenChecked; }
            set
            {
                _isOpenChecked = value;
                OnPropertyChanged("IsOpenChecked");

                // Checking Open unchecks Close through its setter, and the chain stops there
                // because Close's setter touches Open only when Close becomes true. Setting false
                // never touches the other flag, so both may be false, and the change event fires
                // even for an unchanged value.
                if (_isOpenChecked)
                    IsCloseChecked = false;
            }
        }

        private bool _isCloseChecked;

        public bool IsCloseChecked
        {
            get { return _isCloseChecked; }
            set
            {
                _isCloseChecked = value;
                OnPropertyChanged("IsCloseChecked");

                // Mirror of the Open setter, so through these setters the two flags are never both
                // true.
                if (_isCloseChecked)
                    IsOpenChecked = false;
            }
        }

        public ICommand FiveSecondsOpenCommand { get; private set; }

        public ICommand OneSecondsOpenCommand { get; private set; }

        public ICommand OneSecondsCloseCommand { get; private set; }

        public ICommand FiveSecondsCloseCommand { get; private set; }

        #endregion

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="faceplate">Модель вида представления арматуры.</param>
        public SetImpulseCommandViewModel(BaseControlProcessViewModel faceplate) : base(faceplate)
        {
            // Each timed button maps to its own handler, which sends a fixed impulse without using
            // the Open/Close flags or the apply command.
            FiveSecondsOpenCommand = new ViewCommand(FiveSecondsOpen);
            OneSecondsOpenCommand = new ViewCommand(OneSecondsOpen);
            OneSecondsCloseCommand = new ViewCommand(OneSecondsClose);
            FiveSecondsCloseCommand = new ViewCommand(FiveSecondsClose);
        }

        /// <summary>
        /// Открыть на 5 секунд
        /// </summary>
        private void FiveSecondsOpen()
        {
            // Same pattern in all four timed handlers: an unpinned panel drops the faceplate's
            // reference first. The impulse is written afterwards only when UsedInViewer holds, so
            // outside the viewer the reference is still cleared but nothing is sent.
            if (!Pinned)
                _faceplate.SetImpulseViewModel = null;
            
            if (BaseViewModel.UsedInViewer)
                _faceplate.WriteImpulseCommand(ImpulseCommands.FiveSecondsOpen);
        }

        /// <summary>
        /// Открыть на 1 секунду
        /// </summary>
        private void OneSecondsOpen()
        {
            if (!Pinned)
                _faceplate.SetImpulseViewModel = null;
            
            if (BaseViewModel.UsedInViewer)
                _faceplate.WriteImpulseCommand(ImpulseCommands.OneSecondsOpen);
        }

        /// <summary>
        /// Закрыть на 1 секунду
        /// </summary>
        private void OneSecondsClose()
        {
            if (!Pinned)
                _faceplate.SetImpulseViewModel = null;
            
            if (BaseViewModel.UsedInViewer)
                _faceplate.WriteImpulseCommand(ImpulseCommands.OneSecondsClose);
        }

        /// <summary>
        /// Закрыть на 5 секунд
        /// </summary>
        private void FiveSecondsClose()
        {
            if (!Pinned)
                _faceplate.SetImpulseViewModel = null;
            
            if (BaseViewModel.UsedInViewer)
                _faceplate.WriteImpulseCommand(ImpulseCommands.FiveSecondsClose);
        }

        protected override void ExecuteApplyCommand()
        {
            if (!Pinned)
                _faceplate.SetImpulseViewModel = null;
            if (BaseViewModel.UsedInViewer)
            {
                // Open takes precedence if both flags were true. With neither checked nothing is
                // written, though the reference may already have been cleared above.
                if (IsOpenChecked)
                    _faceplate.WriteImpulseCommand(ImpulseCommands.Open);
                else
                if (IsCloseChecked)
                    _faceplate.WriteImpulseCommand(ImpulseCommands.Close);
            }
        }

        /// <summary>
        /// Apply is allowed only once Open or Close is chosen, e.g. after IsCloseChecked = true
        /// this returns true.
        /// </summary>
        protected override bool CanApplyCommand()
        {
            if (IsOpenChecked || IsCloseChecked)
                return true;

            return false;
        }

        /// <summary>
        /// Unlike the other actions, cancel ignores Pinned and always clears the faceplate's
        /// reference.
        /// </summary>
        protected override void ExecuteCancelCommand()
        {
            _faceplate.SetImpulseViewModel = null;
        }
    }
}
