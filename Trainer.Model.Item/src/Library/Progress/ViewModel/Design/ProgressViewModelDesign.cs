/*
 * Supplies a progress view model filled with sample values instead of a ProgressItem. Its colors
 * and size match ProgressItem's defaults. MainBinding has an empty source, a clamped 0 to 100
 * percent scale, and a value seeded from RandomValue.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using DataAccess.CommonBinding.ViewModel;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.Progress.ViewModel.Design;

public sealed class ProgressViewModelDesign : BaseFormProgressItemViewModel
{
	public Color BackgroundColor { get; set; }

	public Color BorderColor { get; set; }

	public double BorderThickness { get; set; }

	public override ObservableCollection<CustomCommand> AvailableCommands
	{
		get
		{
			// A new collection is made on each read, holding None, Perform and SubViewAnimation in
			// that order, the same list as ProgressViewModel.
			ObservableCollection<CustomCommand> commands = new ObservableCollection<CustomCommand>
			{
				CustomCommand.None
			};
			commands.Add(CustomCommand.Perform);
			commands.Add(CustomCommand.SubViewAnimation);
			return commands;
		}
	}

	public ProgressViewModelDesign()
	{
		ItemWidth = 30.0;
		ItemHeight = 150.0;
		CustomCommandType = CustomCommand.SubViewAnimation;
		Name = "Progress";
		BackgroundColor = System.Windows.Media.Colors.White;
		ItemColor = (Color)ColorConverter.ConvertFromString("#008080");
		BorderColor = System.Windows.Media.Colors.LightGray;
		BorderThickness = 2.0;
		MainBinding = new TagBindingViewModel(string.Empty)
		{
			IsEnabledClampScale = true
		};
		// The F3 format shows three decimals, so 75 displays as 75.000, followed by the % unit.
		MainBinding.Scale.Format = "F3";
		MainBinding.Scale.MeasureUnit = "%";
		MainBinding.Scale.Maximum = 100.0;
		MainBinding.Scale.Minimum = 0.0;
		MainBinding.SetClampValue(RandomValue.GetValue());
	}

	public override BaseFormItemViewModel Copy()
	{
		// Calling the constructor first gives the copy a new MainBinding with its own random
		// value. Only the listed properties are copied over it; MainBinding is not.
		ProgressViewModelDesign progressViewModelDesign = new ProgressViewModelDesign();
		progressViewModelDesign.Name = Name;
		progressViewModelDesign.X = X;
		progressViewModelDesign.Y = Y;
		progressViewModelDesign.ItemWidth = ItemWidth;
		progressViewModelDesign.ItemHeight = ItemHeight;
		progressViewModelDesign.ItemColor = ItemColor;
		progressViewModelDesign.ItemColor1 = ItemColor1;
		progressViewModelDesign.ItemColor2 = ItemColor2;
		progressViewModelDesign.ZIndex = ZIndex;
		progressViewModelDesign.TransitionToFormName = TransitionToFormName;
		progressViewModelDesign.CustomCommandType = CustomCommandType;
		progressViewModelDesign.Value = Value;
		progressViewModelDesign.BackgroundColor = BackgroundColor;
		progressViewModelDesign.BorderColor = BorderColor;
		progressViewModelDesign.BorderThickness = BorderThickness;
		return progressViewModelDesign;
	}

	public override string ToString()
	{
		return "Progress";
	}
}
