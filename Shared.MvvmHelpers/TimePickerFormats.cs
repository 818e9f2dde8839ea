namespace Shared.TimePicker
{
    /// <summary>
    /// How a time span is shown.
    /// </summary>
    public enum TimePickerFormats
    {
        Long,
        HoursMinutesSeconds
    }
}
