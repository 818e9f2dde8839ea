using Shared.MvvmHelpers;
using System;
using System.Windows.Input;

namespace ZENBERA.Shared.Wpf.Commands
{
    /// <summary>
    /// The ZENBERA name of ViewCommand; CanExecuteChanged follows CommandManager.RequerySuggested
    /// in the Windows build. Callers pass null as the third argument.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly ICommand _command;

        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute = null, object tag = null)
        {
            _command = new ViewCommand(execute, canExecute);
        }

        public event EventHandler CanExecuteChanged
        {
            add { _command.CanExecuteChanged += value; }
            remove { _command.CanExecuteChanged -= value; }
        }

        public bool CanExecute(object parameter) => _command.CanExecute(parameter);

        public void Execute(object parameter) => _command.Execute(parameter);
    }
}
