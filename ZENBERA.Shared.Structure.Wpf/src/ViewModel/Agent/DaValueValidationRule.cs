/*
 * Checks a grid row by testing whether the row tag's SendValue can be parsed into the type of the
 * tag's current value.
 */
using System.Globalization;
using System.Windows.Controls;

namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Agent
{
    public sealed class DaValueValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Параметр TextBox в DataGrid для работы проверки не ValueString, а BindingGroup
            // BindingGroup привязан непосредственно к заданной модели, по этой причине требуется 
            // TwoWay-привязка.
            if (value is System.Windows.Data.BindingGroup bindingGroup)
            {
                // Only the first item of the binding group is checked. An item that is not a tag,
                // or a value that is not a BindingGroup, passes validation.
                if (bindingGroup.Items[0] is DaAgentItemViewModel item)
                {
                    if (!item.Model.Value.TryParseValue(item.SendValue))
                        return new ValidationResult(false, $"Невозможно преобразовать введенную величину к типу {item.Model.Value.GetValue().GetType()}");
                    else return ValidationResult.ValidResult;
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
