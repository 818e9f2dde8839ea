/*
 * Declares one callback that takes a tick's elapsed-event arguments.
 */
using System.Timers;

namespace Shared.TimeWorker.Interfaces {
    public interface IPulse {
        void EachPulseAction(ElapsedEventArgs e);
    }
}
