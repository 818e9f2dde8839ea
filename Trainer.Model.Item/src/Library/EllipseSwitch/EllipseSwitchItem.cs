using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.EllipseSwitch.ViewModel;

namespace Trainer.Model.Item.Library.EllipseSwitch
{
    /// <summary>
    /// Элемент мнемосхемы EllipseSwitch.
    /// </summary>
    [Serializable]
    public sealed class EllipseSwitchItem : ModelFormSwitchItem
    {
        // IFormItemViewModel
        [XmlIgnore]
        IFormItemViewModel _viewModel;

        /// <summary>
        /// Цвет рамки.
        /// </summary>
        [XLSheetColumn(16, Header = "Цвет рамки")]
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
            get { return _viewModel ?? (_viewModel = new EllipseSwitchViewModel(this)); }
            set { _viewModel = value; }
        }

        /// <summary>
        /// Название класса элемента мнемосхемы.
        /// </summary>
        [XmlIgnore]
        public override string ItemName => "Ellipse Switch";

        public EllipseSwitchItem()
        {
            Name = ItemName;

            StrokeColor = Colors.Black;
            StrokeLength = 1;
            SpaceLength = 1;
            StrokeThickness = 1;

            OnColor = Colors.Green;
            OffColor = Colors.OrangeRed;
        }

        /// <summary>
        /// Копирование элемента мнемосхемы.
        /// </summary>
        public override ModelFormItem Copy()
        {
            var item = new EllipseSwitchItem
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
