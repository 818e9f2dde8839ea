/*
 * Lists the two operator indicator kinds, numbered 0 and 1.
 */
namespace Trainer.Alarm.GroupState;

public enum OperatorIndicators
{
    O,
    OR
}
