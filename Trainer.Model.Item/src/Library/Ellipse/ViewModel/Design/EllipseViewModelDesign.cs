/*
 * Holds fixed sample values for an ellipse view with no EllipseItem behind it: a 150 by 150 gray
 * shape with a black border of thickness 1 and a 1 by 1 dash pattern. All of its own properties
 * are plain auto-properties that raise no change notifications.
 */
using System.Windows.Media;

using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.Ellipse.ViewModel.Design
{
    /// <summary>
    /// Design model представления элемента мнемосхемы EllipseItem.
    /// </summary>
    public sealed class EllipseViewModelDesign : BaseFormItemViewModel
    {
        public Color BackgroundColor { get; set; }

        public Color StrokeColor { get; set; }

        public double StrokeLength { get; set; }

        public double SpaceLength { get; set; }

        public PenLineCap StrokeDashCap { get; set; }

        public double StrokeThickness { get; set; }

        public EllipseViewModelDesign()
        {
            StrokeColor = Colors.Black;
            StrokeLength = 1;
            SpaceLength = 1;
            StrokeThickness = 1;
            ItemWidth = 150;
            ItemHeight = 150;

            // EllipseViewModel maps ItemColor to the fill color, so gray here stands for the
            // ellipse fill.
            ItemColor = Colors.Gray;
        }

        public override string ToString()
        {
            return "Ellipse";
        }
    }
}
