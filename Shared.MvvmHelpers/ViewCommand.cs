using System;
using System.Windows.Input;

namespace Shared.MvvmHelpers
{
    public sealed class ViewCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        /// <summary>
        /// Always enabled and does nothing: a stand-in command for design-time view models.
        /// </summary>
        public static ICommand ClampCan { get; } = new ViewCommand(_ => { }, _ => true);

        /// <summary>
        /// Always disabled.
        /// </summary>
        public static ICommand ClampCant { get; } = new ViewCommand(_ => { }, _ => false);

        public ViewCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public ViewCommand(Action execute, Func<bool> canExecute = null)
            : this(_ => execute?.Invoke(), canExecute == null ? null : _ => canExecute())
        {
        }

#if WINDOWS
        /// <summary>
        /// Bound controls ask CanExecute again whenever WPF requeries, as after
        /// CommandManager.InvalidateRequerySuggested.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
#else
        public event EventHandler CanExecuteChanged { add { } remove { } }
#endif

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute?.Invoke(parameter);
        }
    }
}
