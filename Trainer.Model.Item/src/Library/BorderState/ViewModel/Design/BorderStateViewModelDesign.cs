using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.BorderState.ViewModel.Design
{
    /// <summary>
    /// BorderState viewModel
    /// </summary>
    public sealed class BorderStateViewModelDesign : BaseFormDiscreteStateItemViewModel
    {
        /// <summary>
        /// Circle boundaries x radii.
        /// </summary>
        public double RadiusX { get; set; }

        /// <summary>
        /// Circle boundaries y radii.
        /// </summary>
        public double RadiusY { get; set; }

        /// <summary>
        /// Length of stroke.
        /// </summary>
        public double StrokeLength { get; set; }

        /// <summary>
        /// The length of the space between.
        /// </summary>
        public double SpaceLength { get; set; }

        /// <summary>
        /// Style of stroke.
        /// </summary>
        public PenLineCap StrokeDashCap { get; set; }

        /// <summary>
        /// Stroke thickness.
        /// </summary>
        public double StrokeThickness { get; set; }

        /// <summary>
        /// Create a new instance of BorderStateViewModelDesign
        /// </summary>
        public BorderStateViewModelDesign()
        {
            StrokeLength = 1;
            SpaceLength = 0;
            StrokeThickness = 3;
            Color1 = Colors.Red;
            Color2 = Colors.Transparent;
            Color3 = Colors.Transparent;
            Color4 = Colors.Transparent;
            Color5 = Colors.Transparent;
            ItemWidth = 42;
            ItemHeight = 53;
            ItemColor = DefaultColors.DefaultColor;
            ItemValue1 = 1;
            ItemValue2 = 0;
            ItemValue3 = 0;
            ItemValue4 = 0;
            ItemValue5 = 0;
        }
        
        /// <summary>
		/// To convert to string.
		/// </summary>
		/// <returns>BorderState item name.</returns>
		public override string ToString()
        {
            return "Border State";
        }
    }
}
