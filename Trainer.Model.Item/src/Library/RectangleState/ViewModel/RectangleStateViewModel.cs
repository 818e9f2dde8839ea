/*
 * Binds a RectangleStateItem's stroke settings, with each property reading from and writing to the
 * item and raising PropertyChanged. The computed StrokeDashArray is announced again whenever
 * either dash length changes. State handling comes from FormDiscreteStateItemViewModel. The
 * constructor runs InitView and InitEdit depending on the base's UsedInViewer and UsedInEditor
 * flags. Copy duplicates the item and wraps it in a fresh view model.
 */
using System.IO;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.RectangleState.ViewModel;

public sealed class RectangleStateViewModel : FormDiscreteStateItemViewModel
{
    private readonly RectangleStateItem _rectangleStateItem;
    
    public Color StrokeColor
    {
        get => _rectangleStateItem.StrokeColor;
        set
        {
            _rectangleStateItem.StrokeColor = value;
            OnPropertyChanged(nameof(StrokeColor));
        }
    }
    
    public double RadiusX
    {
        get => _rectangleStateItem.RadiusX;
        set
        {
            _rectangleStateItem.RadiusX = value;
            OnPropertyChanged(nameof(RadiusX));
        }
    }
    
    public double RadiusY
    {
        get => _rectangleStateItem.RadiusY;
        set
        {
            _rectangleStateItem.RadiusY = value;
            OnPropertyChanged(nameof(RadiusY));
        }
    }
    
    public double StrokeLength
    {
        get => _rectangleStateItem.StrokeLength;
        set
        {
            _rectangleStateItem.StrokeLength = value;
            OnPropertyChanged(nameof(StrokeLength));
            // StrokeDashArray is derived from this value, so bound dash patterns need their own
            // notification to refresh.
            OnPropertyChanged(nameof(StrokeDashArray));
        }
    }
    
    public double SpaceLength
    {
        get => _rectangleStateItem.SpaceLength;
        set
        {
            _rectangleStateItem.SpaceLength = value;
            OnPropertyChanged(nameof(SpaceLength));
            OnPropertyChanged(nameof(StrokeDashArray));
        }
    }
    
    public PenLineCap StrokeDashCap
    {
        get => _rectangleStateItem.StrokeDashCap;
        set
        {
            _rectangleStateItem.StrokeDashCap = value;
            OnPropertyChanged(nameof(StrokeDashCap));
        }
    }

    public double StrokeThickness
    {
        get => _rectangleStateItem.StrokeThickness;
        set
        {
            _rectangleStateItem.StrokeThickness = value;
            OnPropertyChanged(nameof(StrokeThickness));
        }
    }
    
    /// <summary>
    /// Recomputed on every read; StrokeLength 3 and SpaceLength 1 give [3, 1].
    /// </summary>
    public DoubleCollection StrokeDashArray => GetStrokeDashArray();

    public RectangleStateViewModel(RectangleStateItem rectangleStateItem) : base(rectangleStateItem)
    {
        // The argument reaches the base constructor before this null check runs.
        _rectangleStateItem = rectangleStateItem ?? throw new ArgumentNullException($"{nameof(RectangleStateViewModel)} argument {nameof(rectangleStateItem)} is null.");
        
        // The two checks are independent. With both flags true, viewer setup runs before editor
        // setup; with neither, no setup runs. The flags are read after base(...) has finished, so
        // they reflect whatever the base constructor set.
        if (UsedInViewer)
        {
            InitView();
        }

        if (UsedInEditor)
        {
            InitEdit();
        }
    }

    public override BaseFormItemViewModel Copy()
    {
        // The cast cannot fail because RectangleStateItem.Copy returns a RectangleStateItem; the
        // new view model is bound to the duplicate.
        var item = (_rectangleStateItem.Copy() as RectangleStateItem)!;
        return new RectangleStateViewModel(item);
    }

    /// <summary>
    /// The item is created in the form file's directory; GetDirectoryName yields null for a root
    /// path, and the ! does not check for that.
    /// </summary>
    public override ModelFormItem NewItem(string formFileName, string itemName) => ModelFormItem.New<RectangleStateItem>(Path.GetDirectoryName(formFileName)!, itemName);
        
    public override string ToString() => _rectangleStateItem.ItemName;

    public DoubleCollection GetStrokeDashArray() => [StrokeLength, SpaceLength];
}
