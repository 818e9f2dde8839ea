/*
 * Holds one process-wide ITrendStorage, created once by the static constructor and shared by all
 * callers.
 */
namespace Trainer.Trend.Storage.AmbientContext
{
    public sealed class TrendStorageContext
    {
        public static ITrendStorage Storage { get; }

        static TrendStorageContext()
        {
            Storage = new Internal.TrendStorage();
        }
    }
}
