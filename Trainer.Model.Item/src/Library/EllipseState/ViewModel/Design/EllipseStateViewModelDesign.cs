/*
 * Holds fixed sample values for an ellipse state view with no item behind it: a 150 by 150 shape
 * with a black border of thickness 1 and a 1 by 1 dash pattern. It uses the same five colors that
 * EllipseStateItem sets in its constructor. ItemValue1 is 1 and ItemValue2 through ItemValue5 are
 * 0. The border properties are plain auto-properties without notifications.
 */
using System.Windows.Media;

using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.EllipseState.ViewModel.Design
{
    /// <summary>
    /// Design model представления элемента мнемосхемы EllipseStateItem.
    /// </summary>
    public sealed class EllipseStateViewModelDesign : BaseFormDiscreteStateItemViewModel
    {
        public Color StrokeColor { get; set; }

        public double StrokeLength { get; set; }

        public double SpaceLength { get; set; }

        public PenLineCap StrokeDashCap { get; set; }

        public double StrokeThickness { get; set; }

        public EllipseStateViewModelDesign()
        {
            StrokeColor = Colors.Black;
            StrokeLength = 1;
            SpaceLength = 1;
            StrokeThickness = 1;

            // These five colors are identical to EllipseStateItem's defaults, so the sample
            // matches a newly created item.
            Color1 = Colors.Green;
            Color2 = Colors.Yellow;
            Color3 = Colors.White;
            Color4 = Colors.BlueViolet;
            Color5 = Colors.Transparent;

            ItemWidth = 150;
            ItemHeight = 150;

            ItemColor = DefaultColors.DefaultColor;
            // Only the first of the five values is set to a nonzero number here.
            ItemValue1 = 1;
            ItemValue2 = 0;
            ItemValue3 = 0;
            ItemValue4 = 0;
            ItemValue5 = 0;
        }

        public override string ToString()
        {
            return "Ellipse State";
        }
    }
}
