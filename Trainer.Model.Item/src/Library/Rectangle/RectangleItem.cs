/*
 * Holds a plain rectangle's fill and stroke colors, corner radii, dash stroke and gap lengths,
 * dash cap and stroke thickness, with the two colors exposed as spreadsheet columns 14 and 15. The
 * constructor gives a black stroke of thickness 1 with a 1/1 dash pattern. The view model is
 * created lazily around this instance. Copy transfers every rectangle-specific property and then
 * calls CopyTo.
 */
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.Rectangle.ViewModel;

namespace Trainer.Model.Item.Library.Rectangle;

[Serializable]
public sealed class RectangleItem : ModelFormItem
{
    [XmlIgnore]
    private IFormItemViewModel? _viewModel;
    [XmlIgnore]
    public override IFormItemViewModel? ViewModel
    {
        // Built once and cached; the setter can replace it, and setting null makes the next read
        // build a new RectangleViewModel.
        get => _viewModel ?? (_viewModel = new RectangleViewModel(this));
        set => _viewModel = value;
    }
    [XmlIgnore]
    public override string ItemName { get; } = "Rectangle";
    [XLSheetColumn(14, Header = "Цвет заливки")]
    public Color BackgroundColor { get; set; }
    [XLSheetColumn(15, Header = "Цвет рамки")]
    public Color StrokeColor { get; set; }
    public double RadiusX { get; set; }
    public double RadiusY { get; set; }
    /// <summary>
    /// StrokeLength and SpaceLength become the two entries of the dash array built by the view
    /// model; at 1 and 1 the line alternates one unit drawn and one unit skipped, where WPF counts
    /// dash units in stroke thicknesses.
    /// </summary>
    public double StrokeLength { get; set; }
    public double SpaceLength { get; set; }
    
    public PenLineCap StrokeDashCap { get; set; }

    public double StrokeThickness { get; set; }
    
    public RectangleItem()
    {
        // BackgroundColor is not set here, so it keeps default(Color), with every channel
        // including alpha at zero, which is transparent.
        Name = ItemName;
        StrokeColor = Colors.Black;
        StrokeLength = 1;
        SpaceLength = 1;
        StrokeThickness = 1;
    }

    public override ModelFormItem Copy()
    {
        // Each rectangle-specific property must be listed here; one missing from this list would
        // get its constructor default on copies.
        var copy = new RectangleItem()
        {
            BackgroundColor = BackgroundColor,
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
