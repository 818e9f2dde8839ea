/*
 * Holds the persisted settings of an analog-state block arrow. It has the same outline, dash,
 * body, head and orientation properties as BlockArrowItem, but it builds on ModelFormStateItem,
 * whose state colors are Normal, Alarm, Danger, Failure and Invalid. The constructor sets the
 * defaults. The ViewModel property builds a BlockArrowAnalogViewModel on first read and caches it.
 * Copy clones the own properties and then passes the inherited state to CopyTo.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Expression.Media;
using System.Windows;
using System.Windows.Media;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.BlockArrowAnalog.ViewModel;

namespace Trainer.Model.Item.Library.BlockArrowAnalog
{
    /// <summary>
    /// Представление элемента стрелка блочная AO.
    /// </summary>
    [Serializable]
    public sealed class BlockArrowAnalogItem : ModelFormStateItem
    {
        #region - Properties -

        /// <summary>
        /// Stroke.
        /// </summary>
        [XLSheetColumn(25, Header = "Цвет рамки")]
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
        /// Модель представления элемента стрелка блочная AO.
        /// </summary>
        [XmlIgnore]
        private IFormItemViewModel _viewModel;
        /// <summary>
        /// The view model is built on first read and kept, so every read returns the same one until
        /// the setter replaces it. Assigning null leads to a new one being built on the next read.
        /// </summary>
        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            get => _viewModel ?? (_viewModel = new BlockArrowAnalogViewModel(this));
            set => _viewModel = value;
        }

        /// <summary>
        /// Имя элемента.
        /// </summary>
        [XmlIgnore]
        public override string ItemName => "ArrowAnalog";
        #endregion


        /// <summary>
        /// Конструктор модели элемента.
        /// </summary>
        public BlockArrowAnalogItem()
        {
            ItemSize = new Size(30, 30);
            // Name takes ItemName, which is "ArrowAnalog" rather than the class name.
            Name = ItemName;

            StrokeColor = Colors.Black;
            // Thickness and body size start at 0, unlike BlockArrowItem's 0.9 and 0.43. With a
            // zero thickness the outline pen has no width, so no frame shows until the thickness
            // is raised.
            StrokeThickness = 0;

            BodySize = 0;
            HeadAngle = 45;
            StrokeDashCap = PenLineCap.Flat;

            Orientation = ArrowOrientation.Right;

            StrokeLength = 1;
            SpaceLength = 0;


            NormalColor = Colors.White;
            AlarmColor = Colors.Yellow;
            DangerColor = Colors.Green;
            // Failure and Invalid take shared defaults from DefaultColors, while the other three
            // state colors are fixed here.
            FailureColor = DefaultColors.FailureColor;
            InvalidColor = DefaultColors.InvalidColor;
        }

        /// <summary>
        /// Копия элемента BlockArrowAnalog
        /// </summary>
        /// <returns>Копия элемента BlockArrowAnalog</returns>
        public override ModelFormItem Copy()
        {
            // The initializer replaces the new instance's constructor defaults with this item's
            // values. The inherited state follows in CopyTo.
            var copy = new BlockArrowAnalogItem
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


            CopyTo(copy);
            return copy;
        }
    }
}
