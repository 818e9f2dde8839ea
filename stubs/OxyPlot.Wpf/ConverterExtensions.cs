// Stand-in for the OxyPlot.Wpf package (not served): the colour conversions the trend view model calls.
using System.Windows.Media;

namespace OxyPlot.Wpf
{
    public static class ConverterExtensions
    {
        public static OxyColor ToOxyColor(this Color color)
        {
            return OxyColor.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static OxyColor ToOxyColor(this Brush brush)
        {
            return brush is SolidColorBrush solid ? solid.Color.ToOxyColor() : OxyColors.Undefined;
        }
    }
}
