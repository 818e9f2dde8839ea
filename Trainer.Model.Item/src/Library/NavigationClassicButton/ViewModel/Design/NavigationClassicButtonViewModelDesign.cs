/*
 * Provides a button view model with fixed sample values and no model item behind it. Each value
 * matches the NavigationClassicButtonItem constructor default, with ArrowSize split into
 * ArrowWidth and ArrowHeight and the button color held in ItemColor.
 */
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Expression.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.NavigationClassicButton.ViewModel.Design;

public sealed class NavigationClassicButtonViewModelDesign : BaseFormItemViewModel
{
	public ClickMode ButtonClickMode { get; set; }

	public Color ArrowColor { get; set; }

	public double ArrowWidth { get; set; }

	public double ArrowHeight { get; set; }

	public Color StrokeColor { get; set; }

	public double StrokeThickness { get; set; }

	public double StrokeLength { get; set; }

	public double SpaceLength { get; set; }

	public PenLineCap StrokeDashCap { get; set; }

	public double BodySize { get; set; }

	public double HeadAngle { get; set; }

	public ArrowOrientation Orientation { get; set; }

	public NavigationClassicButtonViewModelDesign()
	{
		ItemWidth = 23.0;
		ItemHeight = 23.0;
		// Same value as the item's BackgroundColor default; ItemColor is the property that the
		// live view model maps to BackgroundColor.
		ItemColor = (Color)ColorConverter.ConvertFromString("#d4d0c8");
		ButtonClickMode = ClickMode.Press;
		StrokeColor = System.Windows.Media.Colors.Black;
		StrokeThickness = 0.0;
		StrokeLength = 1.0;
		SpaceLength = 1.0;
		BodySize = 0.12;
		HeadAngle = 45.0;
		Orientation = ArrowOrientation.Right;
		ArrowColor = System.Windows.Media.Colors.Green;
		ArrowWidth = 18.0;
		ArrowHeight = 10.0;
	}

	public override string ToString()
	{
		// Same text as NavigationClassicButtonItem.ItemName.
		return "NavigationClassicButton";
	}
}
