/*
 * Kinds of report content. Every member has an explicit value, so reordering the members would not
 * change their numbers.
 */
namespace Shared.Pdf.Enums
{
    public enum ContentType
    {
        Measurements = 0,
        Events = 1,
        Diagnostics = 2,
        ResidualResource = 3,
        MachineTechnicalState = 4,
        ShiftReport = 5,
        MachineVibrationState = 6,
        Portrait = 7,
    }
}
