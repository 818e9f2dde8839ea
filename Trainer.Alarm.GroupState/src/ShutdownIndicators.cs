/*
 * Defines a single shutdown indicator kind, X, with the value 0.
 */
namespace Trainer.Alarm.GroupState;

public enum ShutdownIndicators
{
    X
}
