/*
 * Draws a rectangle for a discrete-state item, adding a stroke color (spreadsheet column 39),
 * corner radii, dash lengths, dash cap and thickness to the state base. Unlike RectangleItem it
 * has no fill color of its own. The constructor fixes a 42 by 53 size and presets the five state
 * colors to green, yellow, white, blue-violet and transparent. The view model is created lazily
 * and cached, and Copy carries the rectangle-specific values before calling CopyTo.
 */
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.RectangleState.ViewModel;

namespace Trainer.Model.Item.Library.RectangleState;

[Serializable]
public sealed class RectangleStateItem : ModelFormDiscreteStateItem
{
    [XmlIgnore]
    private IFormItemViewModel? _viewModel;

    [XmlIgnore]
    public override IFormItemViewModel? ViewModel
    {
        // Built on first read and cached; setting null makes the next read build a fresh
        // RectangleStateViewModel.
        get => _viewModel ?? (_viewModel = new RectangleStateViewModel(this));
        set => _viewModel = value;
    }
    
    [XmlIgnore]
    public override string ItemName { get; } = "Rectangle State";
    [XLSheetColumn(39, Header = "Цвет рамки")]
    public Color StrokeColor { get; set; }
    public double RadiusX { get; set; }
    public double RadiusY { get; set; }
    public double StrokeLength { get; set; }
    public double SpaceLength { get; set; }
    
    public PenLineCap StrokeDashCap { get; set; }

    public double StrokeThickness { get; set; }
    
    public RectangleStateItem()
    {
        // This 42 by 53 size matches the one used in RectangleStateViewModelDesign.
        ItemSize = new Size(42, 53);
        Name = ItemName;
        StrokeColor = Colors.Black;
        StrokeLength = 1;
        SpaceLength = 1;
        StrokeThickness = 1;
        Color1 = Colors.Green;
        Color2 = Colors.Yellow;
        Color3 = Colors.White;
        Color4 = Colors.BlueViolet;
        Color5 = Colors.Transparent;
    }

    public override ModelFormItem Copy()
    {
        // Color1 to Color5 are not in this initializer; the new instance starts from the
        // constructor's colors, so edited state colors reach the copy only through CopyTo.
        var copy = new RectangleStateItem()
        {
            StrokeColor = StrokeColor,
            RadiusX = RadiusX,
            RadiusY = RadiusY,
            StrokeLength = StrokeLength,
            SpaceLength = SpaceLength,
            StrokeDashCap = StrokeDashCap,
            StrokeThickness = StrokeThickness,
        };

        CopyTo(copy);
        return copy;
    }
}
