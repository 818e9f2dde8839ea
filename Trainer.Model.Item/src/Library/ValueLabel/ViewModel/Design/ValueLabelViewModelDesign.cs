/*
 * Gives the designer a placeholder value-label view model with fixed colours, fonts and size and a
 * sample value. It exposes the same property names as the runtime view model, but nothing here
 * changes when a property is set.
 */
using System.Windows.Media;

namespace Trainer.Model.Item.Library.ValueLabel.ViewModel.Design;

public sealed class ValueLabelViewModelDesign : Trainer.Model.Item.ViewModel.BaseFormStateItemViewModel
{
    public string ValueString { get; }

    public double Value { get; set; }

    public Color ValueColor { get; set; }

    public Color ValueNormalColor { get; set; }

    public Color ValueAlarmColor { get; set; }

    public Color ValueDangerColor { get; set; }

    public Color ValueFailureColor { get; set; }

    public Color ValueInvalidColor { get; set; }

    public string FailureText { get; set; }

    public FontFamily FontFamilyName { get; set; }

    public double FontSize { get; set; }

    public System.Windows.FontWeight TextFontWeight { get; set; }

    public System.Windows.FontStyle TextFontStyle { get; set; }

    public bool LimitValueInCaseFailure { get; set; }

    public ValueLabelViewModelDesign()
    {
        ItemColor = Colors.Black;
        ValueColor = Colors.White;
        FontFamilyName = new FontFamily("Times New Roman");
        FontSize = 15;
        TextFontWeight = System.Windows.FontWeights.Normal;
        TextFontStyle = System.Windows.FontStyles.Normal;
        // The sample value comes from RandomValue.GetValue, so each design instance may show a
        // different number.
        Value = RandomValue.GetValue();
        // Format must be set before ValueString below, because it is used to build the text. With
        // "F3", a value of 12.5 shows as "12.500".
        Format = "F3";
        // Computed once. ValueString is get-only, so later changes to Value or Format do not
        // change the text.
        ValueString = Value.ToString(Format);
        FailureText = "*****";
        ValueNormalColor = Colors.Black;
        ValueAlarmColor = Colors.Black;
        ValueDangerColor = Colors.White;
        ValueFailureColor = Colors.White;
        ValueInvalidColor = Colors.White;
        ItemWidth = 66;
        ItemHeight = 23;
    }

    public override string ToString() => "Value Label";
}
