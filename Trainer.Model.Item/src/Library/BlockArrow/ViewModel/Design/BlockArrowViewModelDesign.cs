using System;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;
using Microsoft.Expression.Media;

namespace Trainer.Model.Item.Library.BlockArrow.ViewModel.Design
{
    /// <summary>
    /// ViewModel для представления дизайнера BlockArrow
    /// </summary>
    public sealed class BlockArrowViewModelDesign : BaseFormDiscreteStateItemViewModel
    {
        #region - Properties -

        /// <summary>
        /// Stroke.
        /// </summary>
        public Color StrokeColor { get; set; }

        /// <summary>
        /// StrokeThickness.
        /// </summary>
        public double StrokeThickness { get; set; }

        /// <summary>
        /// StrokeDashArray.
        /// </summary>
        public double StrokeLength { get; set; }

        /// <summary>
        /// StrokeDashArray.
        /// </summary>
        public double SpaceLength { get; set; }

        /// <summary>
        /// StrokeDashCap.
        /// </summary>
        public PenLineCap StrokeDashCap { get; set; }

        /// <summary>
        /// BodySize.
        /// </summary>
        public double BodySize { get; set; }

        /// <summary>
        /// HeadAngle.
        /// </summary>
        public double HeadAngle { get; set; }

        /// <summary>
        /// Orientation.
        /// </summary>
        public ArrowOrientation Orientation { get; set; }

        #endregion

        /// <summary>
        /// Конструктор создания нового примера модели для возможоности работы в дизайнере.
        /// </summary>
        public BlockArrowViewModelDesign()
        {
            StrokeColor = Colors.Black;
            StrokeThickness = 0.9;

            StrokeLength = 1;
            SpaceLength = 0;
            BodySize = 0.43;
            HeadAngle = 45;
            StrokeDashCap = PenLineCap.Flat;

            Orientation = ArrowOrientation.Right;

            Color1 = Colors.Red;
            Color2 = Colors.Transparent;
            Color3 = Colors.Transparent;
            Color4 = Colors.Transparent;
            Color5 = Colors.Transparent;
            ItemWidth = 38;
            ItemHeight = 14;
            ItemColor = DefaultColors.DefaultColor;
            ItemValue1 = 1;
            ItemValue2 = 0;
            ItemValue3 = 0;
            ItemValue4 = 0;
            ItemValue5 = 0;
        }

        /// <summary>
        /// Convert to string.
        /// </summary>
        /// <returns>BlockArrow item name.</returns>
        public override string ToString()
        {
            return "BlockArrow";
        }
    }
}
