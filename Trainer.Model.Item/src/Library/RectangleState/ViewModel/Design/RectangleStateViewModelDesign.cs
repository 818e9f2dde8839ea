/*
 * Holds fixed sample values under the same property names as RectangleStateViewModel. It uses the
 * stroke defaults and five state colors of RectangleStateItem, a 42 by 53 size and the default
 * item color. Its properties raise no change notification.
 */
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.RectangleState.ViewModel.Design;

public sealed class RectangleStateViewModelDesign : BaseFormDiscreteStateItemViewModel
{
    public Color StrokeColor { get; set; }
    public double RadiusX { get; set; }
    public double RadiusY { get; set; }
    public double StrokeLength { get; set; }
    public double SpaceLength { get; set; }
    public PenLineCap StrokeDashCap { get; set; }
    public double StrokeThickness { get; set; }
    
    public RectangleStateViewModelDesign()
    {
        StrokeColor = Colors.Black;
        StrokeLength = 1;
        SpaceLength = 1;
        StrokeThickness = 1;
        Color1 = Colors.Green;
        Color2 = Colors.Yellow;
        Color3 = Colors.White;
        Color4 = Colors.BlueViolet;
        Color5 = Colors.Transparent;
        ItemWidth = 42;
        ItemHeight = 53;
        ItemColor = DefaultColors.DefaultColor;
        // Only the first of the five state values is nonzero in this sample.
        ItemValue1 = 1;
        ItemValue2 = 0;
        ItemValue3 = 0;
        ItemValue4 = 0;
        ItemValue5 = 0;
    }

    public override string ToString() => "Rectangle State";
}
