/*
 * Mirrors the bindable surface of TagBindingViewModel (source flags, value, limits, scale and
 * three commands) without any data access. IsSet and IsNotSet are derived from Source, while
 * IsChecked and IsNotChecked are plain settable flags that are not kept consistent with each
 * other. The constructor wires each command to a can-execute rule, but the execute handlers have
 * empty bodies, so running a command changes nothing.
 */
using System;
using System.Windows.Input;
using DataAccess.CommonBinding.Extensions;
using Shared.MvvmHelpers;

namespace DataAccess.CommonBinding.ViewModel.Design
{
    public sealed class TagBindingViewModelDesign
    {
        /// <summary>
        /// Recomputed from Source on every read, so assigning Source changes the result; no change
        /// notification is raised, because the class has no notifying base.
        /// </summary>
        public bool IsSet => Source.Exists();

        public bool IsNotSet => Source.Nothing();

        /// <summary>
        /// Independent of IsNotChecked; setting one leaves the other unchanged, so both can be true
        /// at once.
        /// </summary>
        public bool IsChecked { get; set; }

        public bool IsNotChecked { get; set; }

        public string Source { get; set; }

        public IComparable Value { get; set; }

        public AlarmLimitsViewModel Limits { get; set; }

        public ValueScaleViewModel Scale { get; set; }

        /// <summary>
        /// A new instance with an empty Source on each access.
        /// </summary>
        public static TagBindingViewModelDesign Empty => new TagBindingViewModelDesign(string.Empty);

        public ICommand GetBindingCommand { get; set; }

        public ICommand ResetBindingCommand { get; set; }

        public ICommand CheckSourceCommand { get; set; }

        public TagBindingViewModelDesign(string source)
        {
            Source = source;
            GetBindingCommand = new ViewCommand(ExecuteGetBindingCommand, CanExecuteGetBindingCommand);
            ResetBindingCommand = new ViewCommand(ExecuteResetBindingCommand, CanExecuteResetBindingCommand);
            CheckSourceCommand = new ViewCommand(CheckSource, CanCheckSource);
        }

        #region ExecuteGetBindingCommand

        private bool CanExecuteGetBindingCommand(object parameter)
        {
            return true;
        }

        private void ExecuteGetBindingCommand(object parameter)
        {
        }

        #endregion ExecuteGetBindingCommand

        #region ExecuteResetBindingCommand

        private bool CanExecuteResetBindingCommand(object parameter)
        {
            // Enabled whenever Source counts as present according to the Nothing extension.
            return !IsNotSet;
        }

        private void ExecuteResetBindingCommand(object parameter)
        {
        }

        #endregion ExecuteResetBindingCommand

        #region CheckSourceCommand

        private bool CanCheckSource(object parameter)
        {
            // Requires both a source and the IsNotChecked flag; because the flags are independent,
            // IsChecked plays no part here.
            return IsSet && IsNotChecked;
        }

        private void CheckSource(object parameter)
        {
        }

        #endregion CheckSourceCommand
    }
}
