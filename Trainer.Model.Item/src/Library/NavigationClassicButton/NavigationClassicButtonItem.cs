/*
 * Stores the settings of a navigation button drawn with an arrow: click mode, colors,
 * dashed-stroke values, arrow shape and orientation. The constructor sets defaults, and ViewModel
 * builds a NavigationClassicButtonViewModel over this item on first read. Copy clones every own
 * member and then hands the new item to the inherited CopyTo.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using Microsoft.Expression.Media;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.NavigationClassicButton.ViewModel;

namespace Trainer.Model.Item.Library.NavigationClassicButton;

[Serializable]
public sealed class NavigationClassicButtonItem : ModelFormItem
{
	/// <summary>
	/// ArrowSize is a public field, so NavigationClassicButtonViewModel can change ArrowSize.Width
	/// and ArrowSize.Height in place; on a struct-typed property that assignment would not compile.
	/// It has no XmlIgnore, and XmlSerializer also writes public fields.
	/// </summary>
	public Size ArrowSize;

	[XmlIgnore]
	private IFormItemViewModel _viewModel;

	[XLSheetColumn(14, Header = "Режим генерации события Click")]
	public ClickMode ButtonClickMode { get; set; }

	[XLSheetColumn(15, Header = "Цвет кнопки")]
	public Color BackgroundColor { get; set; }

	[XLSheetColumn(16, Header = "Цвет стрелки")]
	public Color ArrowColor { get; set; }

	[XLSheetColumn(17, Header = "Цвет рамки")]
	public Color StrokeColor { get; set; }

	public double StrokeThickness { get; set; }

	public double StrokeLength { get; set; }

	public double SpaceLength { get; set; }

	public PenLineCap StrokeDashCap { get; set; }

	public double BodySize { get; set; }

	public double HeadAngle { get; set; }

	public ArrowOrientation Orientation { get; set; }

	[XmlIgnore]
	public override IFormItemViewModel ViewModel
	{
		get
		{
			// Created once on first read and cached; the setter can replace it.
			return _viewModel ?? (_viewModel = new NavigationClassicButtonViewModel(this));
		}
		set
		{
			_viewModel = value;
		}
	}

	[XmlIgnore]
	public override string ItemName { get; } = "NavigationClassicButton";


	public NavigationClassicButtonItem()
	{
		ItemSize = new Size(23.0, 23.0);
		Name = ItemName;
		ButtonClickMode = ClickMode.Press;
		BackgroundColor = (Color)ColorConverter.ConvertFromString("#d4d0c8");
		ArrowColor = System.Windows.Media.Colors.Green;
		ArrowSize = new Size(18.0, 10.0);
		StrokeColor = System.Windows.Media.Colors.Black;
		StrokeThickness = 0.0;
		BodySize = 0.12;
		HeadAngle = 45.0;
		Orientation = ArrowOrientation.Right;
		StrokeLength = 1.0;
		SpaceLength = 1.0;
	}

	public override ModelFormItem Copy()
	{
		// Initializer values overwrite the constructor defaults. ArrowSize is a Size struct, so it
		// is copied by value and the two items do not share it.
		NavigationClassicButtonItem navigationClassicButtonItem = new NavigationClassicButtonItem
		{
			ButtonClickMode = ButtonClickMode,
			BackgroundColor = BackgroundColor,
			StrokeColor = StrokeColor,
			StrokeThickness = StrokeThickness,
			StrokeLength = StrokeLength,
			SpaceLength = SpaceLength,
			StrokeDashCap = StrokeDashCap,
			BodySize = BodySize,
			HeadAngle = HeadAngle,
			Orientation = Orientation,
			ArrowColor = ArrowColor,
			ArrowSize = ArrowSize
		};
		CopyTo(navigationClassicButtonItem);
		return navigationClassicButtonItem;
	}
}
