/*
 * Parses a color string with WPF's ColorConverter; any exception from the conversion is swallowed
 * and Colors.Transparent is returned instead.
 */
using System.Windows.Media;

namespace Trainer.Helpers
{
    public static class ColorHelpers
    {
        public static Color ToColor(this string colorString)
        {
            try
            {
                return (Color)ColorConverter.ConvertFromString(colorString);
            }
            catch
            {
            }

            return Colors.Transparent;
        }
    }
}
