/*
 * Builds a sample form filled with one valve, one block arrow, one button and one text label
 * design view model, each with fixed colors, sizes and positions. The constructor runs InitForm,
 * which creates the four items, sets the form's own name, description, color, size and expanded
 * state, and then adds the items to Items.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Trainer.CustomEventArgs;
using Trainer.Model.Item.Library.BlockArrow.ViewModel.Design;
using Trainer.Model.Item.Library.Button.ViewModel.Design;
using Trainer.Model.Item.Library.TextLabel.ViewModel.Design;
using Trainer.Model.Item.Library.Valve.ViewModel.Design;

namespace Trainer.Model.Form.ViewModel.Design;

public sealed class FormViewModelDesign : BaseFormViewModel
{
	static FormViewModelDesign()
	{
	}

	public FormViewModelDesign() => InitForm();

	public void InitForm()
	{
		ValveViewModelDesign valve = new() { Name = "Valve", ItemColor = Colors.Fuchsia, ItemWidth = 50, ItemHeight = 50, X = 1, Y = 1, ZIndex = 0 };

		// The Y values stack the first three items in one column with a one-unit gap between them:
		// the valve starts at Y 1 with height 50 and ends at 51, the arrow starts at 52 and ends
		// at 102, and the button starts at 103.
		BlockArrowViewModelDesign blockArrow = new()
		{
			Name = "BlockArrow",
			ItemColor = Colors.DarkOrange,
			ItemWidth = 250,
			ItemHeight = 50,
			X = 1,
			Y = 52,
			ZIndex = 0,
			BodySize = 0.2,
			HeadAngle = 30
		};

		ButtonViewModelDesign button = new()
		{
			Name = "Button",
			ItemColor = Colors.SkyBlue,
			ItemWidth = 75,
			ItemHeight = 25,
			X = 1,
			Y = 103,
			ZIndex = 0,
			Text = "Button",
			FontFamilyName = new FontFamily("Segoe UI"),
			FontSize = 12,
			TextFontWeight = FontWeights.Normal,
			TextFontStyle = FontStyles.Normal,
			ButtonClickMode = ClickMode.Press,
			BorderColor = Colors.Black,
			BorderThickness = 1
		};

		TextLabelViewModelDesign textLabel = new()
		{
			Name = "TextLabel1",
			ItemColor = Colors.BlueViolet,
			ItemWidth = 50,
			ItemHeight = 15,
			X = 300,
			Y = 300,
			ZIndex = 0,
			Text = "TestText",
			FontFamilyName = new FontFamily("Times New Roman"),
			FontSize = 16,
			TextFontWeight = FontWeights.SemiBold,
			TextFontStyle = FontStyles.Italic
		};

		// Chained assignment gives Name and Description the same value.
		Name = Description = "Form1";
		FormColor = Colors.SkyBlue;
		FormWidth = 1920;
		FormHeight = 1021;
		Expanded = true;
		Items.Add(valve);
		Items.Add(blockArrow);
		Items.Add(button);
		Items.Add(textLabel);
	}

	private static void TransitionToFormEventHandler(object? sender, TransitionToFormEventArgs args) { }

	private static void FormCloseTabEventHandler(object? sender, EventArgs args) { }

	private static void OpenTabFormEventHandler(object? sender, EventArgs args) { }
}
