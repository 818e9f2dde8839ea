/*
 * Event data with no fields; handlers receive nothing beyond the event itself.
 */
namespace Trainer.CustomEventArgs
{
    using System;

    public sealed class TransitionToAlarmsEventArgs : EventArgs
    {
        public TransitionToAlarmsEventArgs()
        {
        }
    }

}
