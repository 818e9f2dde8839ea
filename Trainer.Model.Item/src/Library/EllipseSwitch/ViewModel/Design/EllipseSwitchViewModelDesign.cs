/*
 * Holds fixed sample values for an ellipse switch view with no item behind it: a 150 by 150 shape
 * with a black border of thickness 1 and a 1 by 1 dash pattern. The border properties are plain
 * auto-properties without notifications.
 */
using System.Windows.Media;

using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.EllipseSwitch.ViewModel.Design
{
    /// <summary>
    /// Design model представления элемента мнемосхемы EllipseSwitchItem.
    /// </summary>
    public sealed class EllipseSwitchViewModelDesign : BaseFormSwitchItemViewModel
    {
        public Color StrokeColor { get; set; }

        public double StrokeLength { get; set; }

        public double SpaceLength { get; set; }

        public PenLineCap StrokeDashCap { get; set; }

        public double StrokeThickness { get; set; }

        public EllipseSwitchViewModelDesign()
        {
            ItemColor = Colors.OrangeRed;
            StrokeColor = Colors.Black;
            StrokeLength = 1;
            SpaceLength = 1;
            StrokeThickness = 1;
            ItemWidth = 150;
            ItemHeight = 150;

            // ItemColor was already set to OrangeRed above; this later assignment is the value
            // that remains after construction.
            ItemColor = DefaultColors.DefaultColor;
        }

        public override string ToString()
        {
            return "Ellipse Switch";
        }
    }
}
