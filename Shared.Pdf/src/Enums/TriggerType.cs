/*
 * Combinable trigger flags. None (0) means no bit is set.
 */
using System;

namespace Shared.Pdf.Enums
{
    [Flags]
    public enum TriggerType
    {
        None = 0,
        Timer = 0x0001,
        ExceedingThresholds = 0x0002,
        Diagnostic = 0x0004,
    }
}
