/*
 * Immutable event data pairing an old name with a new name, both set once in the constructor.
 */
namespace Trainer.CustomEventArgs
{
    using System;

    public sealed class RenamedEventArgs : EventArgs
    {
        public string OldName { get; }

        public string NewName { get; }

        public RenamedEventArgs(string oldName, string newName)
        {
            OldName = oldName;
            NewName = newName;
        }
    }
}
