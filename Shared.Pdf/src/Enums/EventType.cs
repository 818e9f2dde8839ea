/*
 * Event categories as bit flags that can be combined; for example, Alarms | Failures equals
 * 0x0003.
 */
using System;

namespace Shared.Pdf.Enums
{
    [Flags]
    public enum EventType
    {
        Alarms = 0x0001,
        Failures = 0x0002,
        Diagnostics = 0x0004,
        Relay = 0x0008,
        RunStop = 0x0010,
        System = 0x0020,
    }
}
