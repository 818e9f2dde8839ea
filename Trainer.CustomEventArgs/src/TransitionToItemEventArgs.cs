/*
 * Immutable event data holding one item full-name string, fixed at construction with no null
 * check.
 */
namespace Trainer.CustomEventArgs
{
    using System;

    public sealed class TransitionToItemEventArgs : EventArgs
    {
        public string ItemFullName { get; }

        public TransitionToItemEventArgs(string itemFullName)
        {
            ItemFullName = itemFullName;
        }
    }

}
