/*
 * Defines a valve item that adds four per-state text colors and a display variant to the inherited
 * valve fill colors and limits. It hands itself to an ElectroValve02ViewModel, which reads and
 * writes these properties on the item directly. The constructor sets the defaults for a new item:
 * black, yellow and lime fills for closed, intermediate and opened, matching text colors, limits 2
 * and 98, a 75 by 85 size, variant 1, and the class name as Name. The view model is excluded from
 * XML serialization and is built on the first read of ViewModel. It therefore sees whatever
 * property values the item holds at that moment.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Valves;
using Trainer.Model.Item.Library.ElectroValve02.ViewModel;

namespace Trainer.Model.Item.Library.ElectroValve02
{
    /// <summary>
    /// Элемент мнемосхемы ElectroValve02.
    /// </summary>
    [Serializable]
    public sealed class ElectroValve02Item : ValveCmdStateItem
    {
        public const string DESCRIPTION = "Electro Valve 02";

        // IFormItemViewModel
        [XmlIgnore]
        IFormItemViewModel _viewModel;

        /// <summary>
        /// Цвет текста для состояния Закрыт.
        /// </summary>
        [XLSheetColumn(43, Header = "Цвет текста Закрыт")]
        public Color ClosedTextColor { get; set; }

        /// <summary>
        /// Цвет текста для состояния Промежуточное.
        /// </summary>
        [XLSheetColumn(44, Header = "Цвет текста Промежуточное")]
        public Color IntermediateTextColor { get; set; }

        /// <summary>
        /// Цвет текста для состояния Открыт.
        /// </summary>
        [XLSheetColumn(45, Header = "Цвет текста Открыт")]
        public Color OpenedTextColor { get; set; }

        /// <summary>
        /// Цвет текста для состояния Отключен.
        /// </summary>
        [XLSheetColumn(46, Header = "Цвет текста Отключен")]
        public Color DetachedTextColor { get; set; }

        /// <summary>
        /// Вариант отображения.
        /// </summary>
        public int Variant { get; set; }

        /// <summary>
        /// Инициализация элемента мнемосхемы.
        /// </summary>
        [XmlIgnore]
        public override IFormItemViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = new ElectroValve02ViewModel(this)); }
            set { _viewModel = value; }
        }

        /// <summary>
        /// Название класса элемента мнемосхемы.
        /// </summary>
        [XmlIgnore]
        public override string ItemName => "Electro Valve 02";

        public ElectroValve02Item()
        {
            ClosedColor = Colors.Black;
            IntermediateColor = Colors.Yellow;
            OpenedColor = Colors.Lime;

            ClosedTextColor = Colors.Yellow;
            IntermediateTextColor = Colors.Black;
            OpenedTextColor = Colors.Black;
            DetachedTextColor = Colors.Black;

            CloseLimit = 2;
            OpenLimit = 98;

            ItemSize = new Size(75, 85);

            Name = ItemName;
            // The view model's constructor looks up the entry with this Variant in its variant
            // list, so a value that has no entry leaves SelectedVariant null.
            Variant = 1;
        }

        /// <summary>
        /// Копирование элемента мнемосхемы.
        /// </summary>
        public override ModelFormItem Copy()
        {
            var item = new ElectroValve02Item
            {
                ClosedTextColor = ClosedTextColor,
                IntermediateTextColor = IntermediateTextColor,
                OpenedTextColor = OpenedTextColor,
                DetachedTextColor = DetachedTextColor,

                Variant = Variant
            };

            // The initializer copies only this class's own fields. Passing the new item to the
            // inherited CopyTo comes after it, so the copy does not keep the constructor defaults
            // for the inherited properties that CopyTo handles.
            CopyTo(item);

            return item;
        }
    }
}
