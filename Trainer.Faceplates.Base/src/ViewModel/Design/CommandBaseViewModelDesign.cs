/*
 * Design-time command panel whose Apply and Cancel do nothing when run, so designer buttons render
 * without effect; Apply's availability still comes from the virtual CanApplyCommand, which derived
 * design panels override to disable the button.
 */
using System.Windows.Input;
using Shared.MvvmHelpers;

namespace Trainer.Faceplates.Base.ViewModel.Design
{
    /// <summary>
    /// Данные панели команды для дизайнера.
    /// </summary>
    public class CommandBaseViewModelDesign : ViewModelBase
    {
        public bool Pinned { get; set; }

        public ICommand ApplyCommand { get; }

        public ICommand CancelCommand { get; }

        public CommandBaseViewModelDesign()
        {
            ApplyCommand = new ViewCommand(p => { }, CanApplyCommand);
            CancelCommand = new ViewCommand(p => { });
        }

        protected virtual bool CanApplyCommand(object parameter)
        {
            return true;
        }
    }
}
