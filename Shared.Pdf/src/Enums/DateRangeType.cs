/*
 * Preset time windows for a report, with Manual as the option not tied to a preset span.
 */
namespace Shared.Pdf.Enums
{
    public enum DateRangeType
    {
        LastHour = 0,
        LastDay = 1,
        LastWeek = 2,
        LastMonth = 3,
        Manual = 4,
    }
}
