using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.EllipseState.ViewModel;

namespace Trainer.Model.Item.Library.EllipseState
{
    /// <summary>
    /// Элемент мнемосхемы EllipseState.
    /// </summary>
    [Serializable]
    public sealed class EllipseStateItem : ModelFormDiscreteStateItem
    {
        // IFormItemViewModel
        [XmlIgnore]
        IFormItemViewModel _viewModel;

        /// <summary>
        /// Цвет рамки.
        /// </summary>
        [XLSheetColumn(39, Header = "Цвет рамки")]
        public Color StrokeColor { get; set; }

        /// <summary>
        /// Длина штриха рамки.
        /// </summary>
        public double StrokeLength { get; set; }

        /// <summary>
        /// Длина пустого пространства между штрихами рамки.
        /// </summary>
        public double SpaceLength { get; set; }

        /// <summary>
        /// Стиль отображения начала и окончания штриха рамки.
        /// </summary>
        public PenLineCap StrokeDashCap { get; set; }

        /// <summary>
        /// Толщина рамки.
        /// </summary>
        public double StrokeThickness { get; set; }

        /// <summary>
        /// Инициализация элемента мнемосхемы.
        /// </summary>
        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = new EllipseStateViewModel(this)); }
            set { _viewModel = value; }
        }

        /// <summary>
        /// Название класса элемента мнемосхемы.
        /// </summary>
        [XmlIgnore]
        public override string ItemName => "Ellipse State";

        public EllipseStateItem()
        {
            Name = ItemName;

            StrokeColor = Colors.Black;
            StrokeLength = 1;
            SpaceLength = 1;
            StrokeThickness = 1;

            Color1 = Colors.Green;
            Color2 = Colors.Yellow;
            Color3 = Colors.White;
            Color4 = Colors.BlueViolet;
            Color5 = Colors.Transparent;
        }

        /// <summary>
        /// Копирование элемента мнемосхемы.
        /// </summary>
        public override ModelFormItem Copy()
        {
            var item = new EllipseStateItem
            {
                StrokeColor = StrokeColor,
                StrokeLength = StrokeLength,
                SpaceLength = SpaceLength,
                StrokeDashCap = StrokeDashCap,
                StrokeThickness = StrokeThickness
            };

            CopyTo(item);

            return item;
        }
    }
}
