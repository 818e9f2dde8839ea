/*
 * Immutable event data carrying a source string and a tick count, both fixed at construction.
 */
namespace Trainer.CustomEventArgs
{
    using System;

    public sealed class FailedReadedEventArgs : EventArgs
    {
        public string Source { get; }
        public long Ticks { get; }
        public FailedReadedEventArgs(string source, long ticks)
        {
            Source = source;
            Ticks = ticks;
        }
    }

}
