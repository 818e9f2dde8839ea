/*
 * Holds the persisted settings of a block-arrow form item, on top of the discrete-state data from
 * ModelFormDiscreteStateItem: outline color, thickness and dash lengths, body size, head angle and
 * orientation. The constructor gives every own property and the five inherited state colors a
 * default. The ViewModel property builds a BlockArrowViewModel around this instance on first read.
 * Copy clones the own properties and then hands the inherited state to CopyTo.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Microsoft.Expression.Media;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.BlockArrow.ViewModel;

namespace Trainer.Model.Item.Library.BlockArrow
{
    /// <summary>
    /// Представление элемента стрелка блочная.
    /// </summary>
    [Serializable]
    public sealed class BlockArrowItem : ModelFormDiscreteStateItem
    {
        #region - Properties -

        /// <summary>
        /// Stroke.
        /// </summary>
        [XLSheetColumn(39, Header = "Цвет рамки")]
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

        #region - View model and item name -

        /// <summary>
        /// Модель представления элемента стрелка блочная.
        /// </summary>
        [XmlIgnore]
        private IFormItemViewModel _viewModel;
        /// <summary>
        /// The view model is created on first read and cached, so repeated reads return the same
        /// one, bound to this item. The setter can replace it; assigning null means a new one is
        /// built on the next read. XmlIgnore keeps it out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            get => _viewModel ?? (_viewModel = new BlockArrowViewModel(this));
            set => _viewModel = value;
        }

        /// <summary>
        /// Имя элемента.
        /// </summary>
        [XmlIgnore]
        public override string ItemName => "BlockArrow";
        #endregion


        /// <summary>
        /// Конструктор модели элемента.
        /// </summary>
        public BlockArrowItem()
        {
            // The default size is 38 by 14. Name takes the fixed ItemName, "BlockArrow".
            ItemSize = new Size(38, 14);
            Name = ItemName;

            StrokeColor = Colors.Black;
            StrokeThickness = 0.9;
            BodySize = 0.43;
            HeadAngle = 45;
            StrokeDashCap = PenLineCap.Flat;

            Orientation = ArrowOrientation.Right;

            // The view model turns these two into the dash array {1, 0}: a dash one
            // stroke-thickness long with no gap. The outline therefore draws solid until
            // SpaceLength is raised.
            StrokeLength = 1;
            SpaceLength = 0;


            Color1 = Colors.Green;
            Color2 = Colors.Yellow;
            Color3 = Colors.White;
            Color4 = Colors.BlueViolet;
            Color5 = Colors.Transparent;
        }

        /// <summary>
        /// Копия элемента BlockArrow
        /// </summary>
        /// <returns>Копия элемента BlockArrow</returns>
        public override ModelFormItem Copy()
        {
            // The new instance's constructor has just set its defaults, and this initializer
            // overwrites them with this item's own property values.
            var copy = new BlockArrowItem
            {
                StrokeColor = StrokeColor,
                StrokeThickness = StrokeThickness,
                StrokeLength = StrokeLength,
                SpaceLength = SpaceLength,
                StrokeDashCap = StrokeDashCap,

                BodySize = BodySize,
                HeadAngle = HeadAngle,
                Orientation = Orientation
            };

            // CopyTo, defined in the base class, handles the inherited state. The own properties
            // were already set in the initializer above.
            CopyTo(copy);
            return copy;
        }
    }
}
