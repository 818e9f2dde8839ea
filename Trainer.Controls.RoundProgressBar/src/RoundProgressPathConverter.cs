using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Trainer.Controls.RoundProgressBar
{
    /// <summary>
    /// Defines a custom <see cref="IMultiValueConverter"/> that generates geometry for the dial.
    /// </summary>

    public class RoundProgressPathConverter : IMultiValueConverter
    {
        public object Convert(
            object[] values,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Contains(DependencyProperty.UnsetValue))
            {
                return DependencyProperty.UnsetValue;
            }

            // Get the current value of our dial and the range of travel.

            var value = (double)values[0]; // Current value
            var minValue = (double)values[1];
            var maxValue = (double)values[2];

            // Calculate the progress as a percentage.

            var percentage = (value - minValue) / (maxValue - minValue);

            // Check if we've reached completion.

            var complete = (percentage >= 1.0);

            // Now find the angle as a radian, and as a degree.

            var angleInRadian = (2.0 * Math.PI) * percentage;
            var angleInDegrees = 360.0 * percentage;

            // And find the inner radius of the progress. The progress radius will size with the dial.

            var scale = 1;
            var progressThickness = System.Convert.ToDouble(
                parameter,
                System.Globalization.CultureInfo.InvariantCulture) * scale;

            var startVec = new Vector(0.0, -1.0);
            var endVec = new Vector(Math.Sin(angleInRadian), -Math.Cos(angleInRadian));
            var center = new Point();
            var aPath = new StreamGeometry();
            aPath.FillRule = FillRule.EvenOdd;

            // Create the outline for the arc.

            using (var ctx = aPath.Open())
            {
                var outerSize = new Size(scale, scale);
                var innerSize = new Size(progressThickness, progressThickness);

                // If we're not complete, see if we can draw an arc at least.
                if (!complete)
                {
                    var outerStartPoint = center + (startVec * scale);
                    var outerEndPoint = center + (endVec * scale);
                    var innerEndPoint = center + (endVec * progressThickness);
                    var innerStartPoint = center + (startVec * progressThickness);

                    ctx.BeginFigure(outerStartPoint, true, true);
                    ctx.ArcTo(
                        outerEndPoint,
                        outerSize,
                        angleInDegrees,
                        angleInDegrees > 180,
                        SweepDirection.Clockwise,
                        true,
                        false);
                    ctx.LineTo(innerEndPoint, true, false);
                    ctx.ArcTo(
                        innerStartPoint,
                        innerSize,
                        -angleInDegrees,
                        angleInDegrees > 180,
                        SweepDirection.Counterclockwise,
                        true,
                        false);

                    // This last, unfilled figure keeps the bounds of the geometry at the full size
                    // of the dial, so the partial arc stays centred.

                    var dot1 = new Point(-scale, -scale);
                    var dot2 = new Point(scale, scale);

                    ctx.BeginFigure(dot1, false, false);
                    ctx.LineTo(dot2, false, false);
                }
                else
                {
                    var outerTop = center + (startVec * scale);
                    var outerBottom = center - (startVec * scale);
                    var innerTop = center + (startVec * progressThickness);
                    var innerBottom = center - (startVec * progressThickness);

                    ctx.BeginFigure(outerTop, true, true);
                    ctx.ArcTo(
                        outerBottom,
                        outerSize,
                        180.0,
                        false,
                        SweepDirection.Clockwise,
                        true,
                        false);
                    ctx.ArcTo(
                        outerTop,
                        outerSize,
                        180.0,
                        false,
                        SweepDirection.Clockwise,
                        true,
                        false);
                    ctx.BeginFigure(innerTop, true, true);
                    ctx.ArcTo(
                        innerBottom,
                        innerSize,
                        180.0,
                        false,
                        SweepDirection.Clockwise,
                        true,
                        false);
                    ctx.ArcTo(
                        innerTop,
                        innerSize,
                        180.0,
                        false,
                        SweepDirection.Clockwise,
                        true,
                        false);
                }
            }

            // Freeze it so we don't incur a performance hit.

            aPath.Freeze();

            return aPath;
        }

        public object[] ConvertBack(
            object value,
            Type[] targetTypes,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // We don't need to convert back.

            throw new NotSupportedException();
        }
    }
}
