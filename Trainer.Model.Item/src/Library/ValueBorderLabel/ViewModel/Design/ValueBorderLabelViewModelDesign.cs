/*
 * Supplies fixed sample values for showing an analog value label with a border at design time;
 * nothing here reads live data. The constructor fills every property once. The current border
 * colour and thickness start from the Off pair, matching the Off test switch.
 */
using System.Windows;
using System.Windows.Media;

using DataAccess.CommonBinding.ViewModel;

using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.ValueBorderLabel.ViewModel.Design
{
    /// <summary>
    /// Дизайн-вьюнмодель значения аналогового регулируемого параметра
    /// </summary>
    public sealed class ValueBorderLabelViewModelDesign : BaseFormStateItemViewModel
    {
        public bool ShowAlarmBorder { get; set; }

        /// <summary>
        /// Строка со значением аналогового регулируемого параметра
        /// </summary>
        public string ValueString { get; }

        public string MeasureUnit { get; }

        /// <summary>
        /// Вещественное значение аналогового регулируемого параметра
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Цвет значения
        /// </summary>
        public Color ValueColor { get; set; }

        /// <summary>
        /// Цвет фона
        /// </summary>
        public Color BackgroundColor { get; set; }

        public double BorderThickness { get; set; }

        /// <summary>
        /// Текст, выводимый при недостоверном значении 
        /// </summary>
        public string FailureText { get; set; }

        /// <summary>
        /// Наименование шрифта текста 
        /// </summary>
        public FontFamily FontFamilyName { get; set; }

        /// <summary>
        /// Размер шрифта
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// Плотность шрифта 
        /// </summary>
        public FontWeight TextFontWeight { get; set; }

        /// <summary>
        /// Стиль шрифта текста 
        /// </summary>
        public FontStyle TextFontStyle { get; set; }

        /// <summary>
        /// Показывать ли значения границ измерений с соответствующей сигнализацией, 
        /// если недостоверен аргумент 
        /// </summary>
        public bool LimitValueInCaseFailure { get; set; }

        /// <summary>
        /// Имя формы уставок
        /// </summary>
        public string SetpointsFormName { get; set; }

        public string DeviceSymbol { get; set; }

        public Color DeviceSymbolColor { get; set; }

        public double DeviceSymbolPartWidth { get; set; }

        public double ValuePartWidth { get; set; }

        public Color CurrentBorderColor { get; set; }

        public Color OffBorderColor { get; set; }

        public Color OnBorderColor { get; set; }

        public TagBindingViewModel BorderColorBinding { get; set; }

        public SwitchState BorderColorTestSwitch { get; set; }

        public double CurrentBorderThickness { get; set; }

        public double OnBorderThickness { get; set; }

        public double OffBorderThickness { get; set; }

        public ValueBorderLabelViewModelDesign()
        {
            FontFamilyName = new FontFamily("Times New Roman");
            FontSize = 15;
            TextFontWeight = FontWeights.Normal;
            TextFontStyle = FontStyles.Normal;

            // A random sample value. It is read only once, so ValueString is not refreshed when
            // Value is set later.
            Value = RandomValue.GetValue();
            // Format must be set before ValueString, which is formatted with it. F3 gives three
            // decimals, so 12.5 becomes 12.500, with the separator following the current culture.
            Format = "F3";
            // ValueString and MeasureUnit are get-only, so they can only be given values here in
            // the constructor.
            ValueString = Value.ToString(Format);
            FailureText = "*****";

            DeviceSymbol = "T";
            DeviceSymbolColor = Colors.Black;
            // Symbol and value both default to black on a gray background, the same gray used for
            // ItemColor.
            ValueColor = Colors.Black;
            BackgroundColor = Colors.Gray;
            // This BorderThickness of 2 is separate from the On/Off thickness pair set below.
            BorderThickness = 2;
            ItemWidth = 66;
            ItemHeight = 23;
            ItemColor = Colors.Gray;
            ShowAlarmBorder = true;
            DeviceSymbolPartWidth = 30;
            ValuePartWidth = 90;
            OffBorderColor = Colors.Black;
            OnBorderColor = Colors.Yellow;
            // The starting border matches BorderColorTestSwitch being Off: black colour and,
            // further down, thickness 1, rather than the On pair's yellow and 2.
            CurrentBorderColor = OffBorderColor;
            // A binding object is created here so the property does not start out null.
            BorderColorBinding = new TagBindingViewModel(string.Empty);
            BorderColorTestSwitch = SwitchState.Off;
            OnBorderThickness = 2;
            OffBorderThickness = 1;
            CurrentBorderThickness = OffBorderThickness;

            MeasureUnit = "EU";
        }

        public override string ToString()
        {
            // Fixed display name for this design-time item.
            return "Analog Value";
        }
    }
}
