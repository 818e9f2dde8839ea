/*
 * Base for faceplate pop-up panels: it wires an Apply command, gated by CanApplyCommand, and a
 * Cancel command to overridable methods and keeps the owning faceplate for them to act on. Pinned
 * marks a panel to stay open after Apply in subclasses that check it; the default Cancel unpins
 * and closes every change panel on the faceplate.
 */
using System.Windows.Input;
using Shared.MvvmHelpers;

namespace Trainer.Faceplates.Base.ViewModel
{
    /// <summary>
    /// Панель команды фейсплейта: применить или отменить.
    /// </summary>
    public abstract class CommandBaseViewModel : ViewModelBase
    {
        protected readonly BaseControlProcessViewModel _faceplate;

        public bool Pinned { get; set; }

        public ICommand ApplyCommand { get; }

        public ICommand CancelCommand { get; }

        protected CommandBaseViewModel(BaseControlProcessViewModel faceplate)
        {
            _faceplate = faceplate;
            ApplyCommand = new ViewCommand(ExecuteApplyCommand, CanApplyCommand);
            CancelCommand = new ViewCommand(ExecuteCancelCommand);
        }

        protected virtual void ExecuteApplyCommand()
        {
        }

        protected virtual bool CanApplyCommand()
        {
            return true;
        }

        protected virtual void ExecuteCancelCommand()
        {
            Pinned = false;
            _faceplate.CloseAllChangePanels();
        }
    }
}
