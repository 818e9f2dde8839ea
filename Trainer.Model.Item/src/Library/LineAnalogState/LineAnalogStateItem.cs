/*
 * Holds a line-shaped state item's stroke and corner-radius settings on top of the
 * ModelFormStateItem base. The constructor fills in defaults, and Copy clones the item. The view
 * model is built from the item itself, so the item is the one store that the view model reads and
 * writes.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.LineAnalogState.ViewModel;

namespace Trainer.Model.Item.Library.LineAnalogState;

[Serializable]
public sealed class LineAnalogStateItem : ModelFormStateItem
{
	[XmlIgnore]
	private IFormItemViewModel _viewModel;

	[XLSheetColumn(25, Header = "Цвет рамки")]
	public Color StrokeColor { get; set; }

	public double RadiusX { get; set; }

	public double RadiusY { get; set; }

	public double StrokeLength { get; set; }

	public double SpaceLength { get; set; }

	public PenLineCap StrokeDashCap { get; set; }

	public double StrokeThickness { get; set; }

	[XmlIgnore]
	public override IFormItemViewModel ViewModel
	{
		get
		{
			// The view model is made on first read and then cached. A copy never carries it over,
			// so each copy gets its own view model wrapping the copy.
			return _viewModel ?? (_viewModel = new LineAnalogStateViewModel(this));
		}
		set
		{
			_viewModel = value;
		}
	}

	[XmlIgnore]
	public override string ItemName { get; } = "Line";


	public LineAnalogStateItem()
	{
		ItemSize = new Size(100.0, 2.0);
		Name = ItemName;
		StrokeColor = System.Windows.Media.Colors.Black;
		StrokeLength = 1.0;
		SpaceLength = 1.0;
		StrokeThickness = 0.0;
		NormalColor = System.Windows.Media.Colors.White;
		AlarmColor = System.Windows.Media.Colors.Yellow;
		DangerColor = System.Windows.Media.Colors.Green;
		FailureColor = DefaultColors.FailureColor;
		InvalidColor = DefaultColors.InvalidColor;
		ZIndex = -1;
	}

	public override ModelFormItem Copy()
	{
		// The object initializer runs after the constructor, so these values replace its defaults.
		// The new item is then passed to the inherited CopyTo.
		LineAnalogStateItem lineAnalogStateItem = new LineAnalogStateItem
		{
			StrokeColor = StrokeColor,
			RadiusX = RadiusX,
			RadiusY = RadiusY,
			StrokeLength = StrokeLength,
			SpaceLength = SpaceLength,
			StrokeDashCap = StrokeDashCap,
			StrokeThickness = StrokeThickness
		};
		CopyTo(lineAnalogStateItem);
		return lineAnalogStateItem;
	}
}
