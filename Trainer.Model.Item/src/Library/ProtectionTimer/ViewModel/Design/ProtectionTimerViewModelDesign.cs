/*
 * Provides a protection timer view model with sample values and no item behind it. It holds input
 * and output bindings with empty sources, true and false codes of 1 and 0, and a 15-second
 * Duration. It also holds font, color and border settings for the display.
 */
using System.Windows.Media;
using DataAccess.CommonBinding.ViewModel.Design;
using Shared.FontOptions;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.ProtectionTimer.ViewModel.Design;

public sealed class ProtectionTimerViewModelDesign : BaseFormItemViewModel
{
	/// <summary>
	/// Not set by the constructor, so it stays 0, whereas the live view model starts Seconds at
	/// Duration.
	/// </summary>
	public int Seconds { get; set; }

	/// <summary>
	/// Getter-only, assigned once in the constructor.
	/// </summary>
	public TagBindingViewModelDesign InputBinding { get; }

	public int InputTrueValue { get; set; }

	public int InputFalseValue { get; set; }

	public TagBindingViewModelDesign OutputBinding { get; }

	public int OutputTrueValue { get; set; }

	public int OutputFalseValue { get; set; }

	public bool CanWriteOutputFalseValue { get; set; }

	public int Duration { get; set; }

	public Color SecondsColor { get; set; }

	public Color BackgroundColor { get; set; }

	public Color BorderColor { get; set; }

	public double BorderThickness { get; set; }

	public FontFamily FontFamilyName { get; set; }

	public double FontSize { get; set; }

	public System.Windows.FontWeight TextFontWeight { get; set; }

	public System.Windows.FontStyle TextFontStyle { get; set; }

	public ProtectionTimerViewModelDesign()
	{
		ItemWidth = 66.0;
		ItemHeight = 23.0;
		BorderThickness = 1.0;
		FontFamilyName = new FontFamily("Times New Roman");
		FontSize = 15.0;
		TextFontWeight = System.Windows.FontWeights.Normal;
		TextFontStyle = System.Windows.FontStyles.Normal;
		SecondsColor = System.Windows.Media.Colors.Goldenrod;
		BackgroundColor = System.Windows.Media.Colors.Black;
		BorderColor = System.Windows.Media.Colors.Goldenrod;
		InputBinding = new TagBindingViewModelDesign(string.Empty);
		InputTrueValue = 1;
		InputFalseValue = 0;
		OutputBinding = new TagBindingViewModelDesign(string.Empty);
		OutputTrueValue = 1;
		OutputFalseValue = 0;
		// Mirrors the live view model's flag that allows writing OutputFalseValue when the input
		// drops.
		CanWriteOutputFalseValue = true;
		Duration = 15;
	}

	public override string ToString()
	{
		return "Protection Timer";
	}
}
