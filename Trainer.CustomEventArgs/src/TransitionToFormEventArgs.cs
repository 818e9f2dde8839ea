/*
 * Immutable event data holding a single form name string, set once in the constructor.
 */
namespace Trainer.CustomEventArgs
{
    using System;

    public sealed class TransitionToFormEventArgs : EventArgs
    {
        public string FormName { get; }

        public TransitionToFormEventArgs(string formName)
        {
            FormName = formName;
        }
    }
}
