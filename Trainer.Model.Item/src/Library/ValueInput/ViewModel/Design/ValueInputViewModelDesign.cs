/*
 * Gives a view the same property names as the value input view model, filled with fixed sample
 * settings and a random value, so it can be rendered without a model item or data bindings.
 * Everything is set once in the constructor and nothing updates later.
 */
using System.Windows;
using System.Windows.Media;

using Trainer.Faceplates.MessageInfo.ViewModel.Design;
using Trainer.Model.ViewModel;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.ValueInput.ViewModel.Design
{
    public sealed class ValueInputViewModelDesign : BaseFormStateItemViewModel
    {
        public string ValueString { get; }
        
        public string InputValueString { get; set; }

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
        
        public FontWeight TextFontWeight { get; set; }

        public FontStyle TextFontStyle { get; set; }

        public bool LimitValueInCaseFailure { get; set; }

        public string Description { get; set; }

        public MessageViewInfoViewModelDesign SetValueMessage { get; }
        
        public ValueInputViewModelDesign():base()
        {
            ItemColor = Colors.Black;
            ValueColor = Colors.White;

            FontFamilyName = new FontFamily("Arial");
            FontSize = 15;
            TextFontWeight = FontWeights.Normal;
            TextFontStyle = FontStyles.Normal;

            // A random sample value, so each new instance may show a different number.
            Value = RandomValue.GetValue();

            Format = "F3";
            // Computed once from Value and the "F3" format. ValueString has no setter, so later
            // changes to Value or Format do not change this text.
            ValueString = Value.ToString(Format);
            InputValueString = string.Empty;
            FailureText = "*****";

            ValueNormalColor = Colors.Black;
            ValueAlarmColor = Colors.Black;
            ValueDangerColor = Colors.White;
            ValueFailureColor = Colors.White;
            ValueInvalidColor = Colors.White;

            Description = string.Empty;
            // The "{Value}" placeholder is the template that the runtime view model's
            // GetBindingByTemplate maps to its main binding.
            SetValueMessage = new MessageViewInfoViewModelDesign("Ввод величины", "Значение - {Value}");

            ItemWidth = 66;
            // The same 66 by 23 size that the value border label item uses as its default.
            ItemHeight = 23;
        }

        public override string ToString()
        {
            return "Value Input";
        }
    }
}
