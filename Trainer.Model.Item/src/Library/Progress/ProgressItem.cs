/*
 * Stores a progress bar's colors and border thickness on top of ModelFormProgressItem. The
 * constructor sets defaults, including a starting Value of 75. ViewModel builds a
 * ProgressViewModel over the item on first read, and Copy clones the four own members before
 * passing the new item to the inherited CopyTo.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.Progress.ViewModel;

namespace Trainer.Model.Item.Library.Progress;

[Serializable]
public sealed class ProgressItem : ModelFormProgressItem
{
	[XmlIgnore]
	private IFormItemViewModel _viewModel;

	[XLSheetColumn(15, Header = "Цвет рамки")]
	public Color BorderColor { get; set; }

	public double BorderThickness { get; set; }

	[XLSheetColumn(16, Header = "Цвет шкалы прогресса")]
	public Color ProgressColor { get; set; }

	[XLSheetColumn(17, Header = "Цвет фона прогресса")]
	public Color BackgroundColor { get; set; }

	[XmlIgnore]
	public override IFormItemViewModel ViewModel
	{
		get
		{
			// Cached after the first read; a copied item starts without a view model and gets its
			// own.
			return _viewModel ?? (_viewModel = new ProgressViewModel(this));
		}
		set
		{
			_viewModel = value;
		}
	}

	[XmlIgnore]
	public override string ItemName { get; } = "Progress";


	public ProgressItem()
	{
		Name = ItemName;
		Value = 75.0;
		BackgroundColor = System.Windows.Media.Colors.White;
		ProgressColor = (Color)ColorConverter.ConvertFromString("#008080");
		BorderColor = System.Windows.Media.Colors.LightGray;
		BorderThickness = 2.0;
		ItemSize = new Size(30.0, 150.0);
	}

	public override ModelFormItem Copy()
	{
		// Initializer values replace the constructor defaults, including the border and both
		// colors.
		ProgressItem progressItem = new ProgressItem
		{
			BackgroundColor = BackgroundColor,
			ProgressColor = ProgressColor,
			BorderColor = BorderColor,
			BorderThickness = BorderThickness
		};
		CopyTo(progressItem);
		return progressItem;
	}
}
