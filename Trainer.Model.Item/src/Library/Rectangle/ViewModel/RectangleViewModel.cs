/*
 * Wraps a RectangleItem for binding, with each setter writing straight through to the item and
 * raising PropertyChanged, so the item holds all state. ItemColor is redirected to the item's fill
 * color. StrokeDashArray is recomputed on every read from StrokeLength and SpaceLength, which is
 * why those two setters also announce a change to it. Copy duplicates the underlying item and
 * wraps the duplicate in a new view model.
 */
using System.IO;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.Rectangle.ViewModel;

public sealed class RectangleViewModel : FormItemViewModel
{
    private readonly RectangleItem _rectangleItem;

    /// <summary>
    /// Overriding ItemColor makes the base's item color mean the fill: reading or writing it goes
    /// to BackgroundColor on the model.
    /// </summary>
    public override Color ItemColor
    {
        get => _rectangleItem.BackgroundColor;
        set
        {
            _rectangleItem.BackgroundColor = value;
            OnPropertyChanged(nameof(ItemColor));
        }
    }
    
    public Color StrokeColor
    {
        get => _rectangleItem.StrokeColor;
        set
        {
            _rectangleItem.StrokeColor = value;
            OnPropertyChanged(nameof(StrokeColor));
        }
    }
    
    public double RadiusX
    {
        get => _rectangleItem.RadiusX;
        set
        {
            _rectangleItem.RadiusX = value;
            OnPropertyChanged(nameof(RadiusX));
        }
    }
    
    public double RadiusY
    {
        get => _rectangleItem.RadiusY;
        set
        {
            _rectangleItem.RadiusY = value;
            OnPropertyChanged(nameof(RadiusY));
        }
    }
    
    public double StrokeLength
    {
        get => _rectangleItem.StrokeLength;
        set
        {
            _rectangleItem.StrokeLength = value;
            OnPropertyChanged(nameof(StrokeLength));
            // StrokeDashArray has no setter of its own, so without this notification a bound dash
            // pattern would keep showing the old lengths.
            OnPropertyChanged(nameof(StrokeDashArray));
        }
    }
    
    public double SpaceLength
    {
        get => _rectangleItem.SpaceLength;
        set
        {
            _rectangleItem.SpaceLength = value;
            OnPropertyChanged(nameof(SpaceLength));
            OnPropertyChanged(nameof(StrokeDashArray));
        }
    }
    
    public PenLineCap StrokeDashCap
    {
        get => _rectangleItem.StrokeDashCap;
        set
        {
            _rectangleItem.StrokeDashCap = value;
            OnPropertyChanged(nameof(StrokeDashCap));
        }
    }

    public double StrokeThickness
    {
        get => _rectangleItem.StrokeThickness;
        set
        {
            _rectangleItem.StrokeThickness = value;
            OnPropertyChanged(nameof(StrokeThickness));
        }
    }

    /// <summary>
    /// Each read returns a new collection; for example StrokeLength 4 and SpaceLength 2 give [4,
    /// 2].
    /// </summary>
    public DoubleCollection StrokeDashArray => GetStrokeDashArray();
    
    public RectangleViewModel(RectangleItem rectangleItem) : base(rectangleItem)
    {
        // The argument is passed to the base constructor before this null check runs.
        _rectangleItem = rectangleItem ?? throw new ArgumentNullException($"{nameof(RectangleViewModel)} argument {nameof(rectangleItem)} is null.");
    }

    public override BaseFormItemViewModel Copy()
    {
        // The cast cannot yield null because RectangleItem.Copy returns a RectangleItem; the new
        // view model then writes to the duplicate, not to this one's item.
        var item = (_rectangleItem.Copy() as RectangleItem)!;
        return new RectangleViewModel(item);
    }

    /// <summary>
    /// The new item is created relative to the form file's directory; Path.GetDirectoryName returns
    /// null for a root path, which the ! does not guard against.
    /// </summary>
    public override ModelFormItem NewItem(string formFileName, string itemName) => ModelFormItem.New<RectangleItem>(Path.GetDirectoryName(formFileName)!, itemName);
        
    public override string ToString() => _rectangleItem.ItemName;
    
    public DoubleCollection GetStrokeDashArray() => [StrokeLength, SpaceLength];
}
