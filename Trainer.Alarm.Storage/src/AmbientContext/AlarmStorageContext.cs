/*
 * Offers a single shared IAlarmStorage, created by the static constructor before Storage is first
 * read.
 */
using Trainer.Alarm.Storage.Interfaces;

namespace Trainer.Alarm.Storage.AmbientContext
{
    public sealed class AlarmStorageContext
    {
        public static IAlarmStorage Storage { get; }

        static AlarmStorageContext()
        {
            Storage = new Internal.AlarmStorage();
        }
    }
}
