/*
 * Lets the editor bind to a NavigationClassicButtonItem: each property reads and writes that item,
 * then raises a change notification, so the item stays the only store of values. ItemColor stands
 * for the button's BackgroundColor, ArrowWidth and ArrowHeight split the ArrowSize field, and
 * StrokeDashArray is computed from StrokeLength and SpaceLength. Copy clones the item and wraps
 * the clone, and NewItem creates a fresh item using the form file's folder.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Expression.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.NavigationClassicButton.ViewModel;

public sealed class NavigationClassicButtonViewModel : FormItemViewModel
{
	/// <summary>
	/// Set once in the constructor; every property goes through this item.
	/// </summary>
	private readonly NavigationClassicButtonItem _navigationClassicButtonItem;

	public ClickMode ButtonClickMode
	{
		get
		{
			return _navigationClassicButtonItem.ButtonClickMode;
		}
		set
		{
			_navigationClassicButtonItem.ButtonClickMode = value;
			OnPropertyChanged("ButtonClickMode");
		}
	}

	public override Color ItemColor
	{
		get
		{
			return _navigationClassicButtonItem.BackgroundColor;
		}
		set
		{
			// BackgroundColor is exposed through the inherited ItemColor, so the notification uses
			// the name ItemColor.
			_navigationClassicButtonItem.BackgroundColor = value;
			OnPropertyChanged("ItemColor");
		}
	}

	public Color ArrowColor
	{
		get
		{
			return _navigationClassicButtonItem.ArrowColor;
		}
		set
		{
			_navigationClassicButtonItem.ArrowColor = value;
			OnPropertyChanged("ArrowColor");
		}
	}

	public double ArrowWidth
	{
		get
		{
			return _navigationClassicButtonItem.ArrowSize.Width;
		}
		set
		{
			// Writes into the item's ArrowSize field in place, which works only because ArrowSize
			// is a field; Height keeps its value.
			_navigationClassicButtonItem.ArrowSize.Width = value;
			OnPropertyChanged("ArrowWidth");
		}
	}

	public double ArrowHeight
	{
		get
		{
			return _navigationClassicButtonItem.ArrowSize.Height;
		}
		set
		{
			_navigationClassicButtonItem.ArrowSize.Height = value;
			OnPropertyChanged("ArrowHeight");
		}
	}

	public Color StrokeColor
	{
		get
		{
			return _navigationClassicButtonItem.StrokeColor;
		}
		set
		{
			_navigationClassicButtonItem.StrokeColor = value;
			OnPropertyChanged("StrokeColor");
		}
	}

	public double StrokeThickness
	{
		get
		{
			return _navigationClassicButtonItem.StrokeThickness;
		}
		set
		{
			_navigationClassicButtonItem.StrokeThickness = value;
			OnPropertyChanged("StrokeThickness");
		}
	}

	public double StrokeLength
	{
		get
		{
			return _navigationClassicButtonItem.StrokeLength;
		}
		set
		{
			_navigationClassicButtonItem.StrokeLength = value;
			OnPropertyChanged("StrokeLength");
			// StrokeDashArray has no setter and is derived from this value, so its change is
			// raised here too; otherwise bound views would keep the old dash pattern.
			OnPropertyChanged("StrokeDashArray");
		}
	}

	public double SpaceLength
	{
		get
		{
			return _navigationClassicButtonItem.SpaceLength;
		}
		set
		{
			_navigationClassicButtonItem.SpaceLength = value;
			OnPropertyChanged("SpaceLength");
			OnPropertyChanged("StrokeDashArray");
		}
	}

	public PenLineCap StrokeDashCap
	{
		get
		{
			return _navigationClassicButtonItem.StrokeDashCap;
		}
		set
		{
			_navigationClassicButtonItem.StrokeDashCap = value;
			OnPropertyChanged("StrokeDashCap");
		}
	}

	/// <summary>
	/// Built anew on every read; for example, StrokeLength 4 and SpaceLength 1 give the pattern {4,
	/// 1}.
	/// </summary>
	public DoubleCollection StrokeDashArray => GetStrokeDashArray();

	public double BodySize
	{
		get
		{
			return _navigationClassicButtonItem.BodySize;
		}
		set
		{
			_navigationClassicButtonItem.BodySize = value;
			OnPropertyChanged("BodySize");
		}
	}

	public double HeadAngle
	{
		get
		{
			return _navigationClassicButtonItem.HeadAngle;
		}
		set
		{
			_navigationClassicButtonItem.HeadAngle = value;
			OnPropertyChanged("HeadAngle");
		}
	}

	public ArrowOrientation Orientation
	{
		get
		{
			return _navigationClassicButtonItem.Orientation;
		}
		set
		{
			_navigationClassicButtonItem.Orientation = value;
			OnPropertyChanged("Orientation");
		}
	}

	public NavigationClassicButtonViewModel(NavigationClassicButtonItem navigationClassicButtonItem)
		: base(navigationClassicButtonItem)
	{
		// A null item throws ArgumentNullException.
		_navigationClassicButtonItem = navigationClassicButtonItem ?? throw new ArgumentNullException("NavigationClassicButtonViewModel argument navigationClassicButtonItem is null.");
	}

	public override BaseFormItemViewModel Copy()
	{
		return new NavigationClassicButtonViewModel(_navigationClassicButtonItem.Copy() as NavigationClassicButtonItem);
	}

	public override ModelFormItem NewItem(string formFileName, string itemName)
	{
		// Path.GetDirectoryName gives the form file's folder (for example, forms/main.xml gives
		// forms), which goes to ModelFormItem.New together with itemName.
		return ModelFormItem.New<NavigationClassicButtonItem>(Path.GetDirectoryName(formFileName), itemName);
	}

	public override string ToString()
	{
		return _navigationClassicButtonItem.ItemName;
	}

	public DoubleCollection GetStrokeDashArray()
	{
		return new DoubleCollection(new double[2] { StrokeLength, SpaceLength });
	}
}
