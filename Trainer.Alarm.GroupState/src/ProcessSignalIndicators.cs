/*
 * Lists the process-signal indicator kinds, numbered 0 to 3 in declaration order.
 */
namespace Trainer.Alarm.GroupState;

public enum ProcessSignalIndicators
{
    S, F, M, MR
}
