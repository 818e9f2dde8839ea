/*
 * Wraps a tick count, in 100-nanosecond units, into a DateTime of unspecified kind.
 */
using System;

namespace Trainer.Helpers
{
    public static class TimeHelpers
    {
        public static DateTime ToDateTime(this long ticks)
        {
            return new DateTime(ticks);
        }
    }
}
