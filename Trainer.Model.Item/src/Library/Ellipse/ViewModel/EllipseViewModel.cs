/*
 * Wraps an EllipseItem so that bindings can edit its fill and border. Every property reads from
 * and writes to the item, and each setter raises a change notification. ItemColor is overridden to
 * mean the item's BackgroundColor. The dash pattern is not stored anywhere: StrokeDashArray is
 * rebuilt from StrokeLength and SpaceLength on every read. For that reason, changing either length
 * also announces StrokeDashArray.
 */
using System;
using System.Windows.Media;
using System.IO;

using Trainer.Model.ViewModel;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.Item.Library.Ellipse;

namespace Trainer.Model.Item.Library.Ellipse.ViewModel
{
    /// <summary>
    /// Модель представления элемента мнемосхемы EllipseItem.
    /// </summary>
    public sealed class EllipseViewModel : FormItemViewModel
    {
        /// <summary>
        /// Typed reference to the same item given to the base, used for the ellipse-specific
        /// fields.
        /// </summary>
        readonly EllipseItem _ellipseItem;

        /// <summary>
        /// Цвет заливки эллипса.
        /// </summary>
        public override Color ItemColor
        {
            // Maps the base item color onto the fill color, so anything that sets ItemColor
            // changes the saved BackgroundColor.
            get { return _ellipseItem.BackgroundColor; }
            set
            {
                _ellipseItem.BackgroundColor = value;
                OnPropertyChanged("ItemColor");
            }
        }

        /// <summary>
        /// Цвет рамки эллипса.
        /// </summary>
        public Color StrokeColor
        {
            get { return _ellipseItem.StrokeColor; }
            set
            {
                _ellipseItem.StrokeColor = value;
                OnPropertyChanged("StrokeColor");
            }
        }

        /// <summary>
        /// Длина штриха рамки.
        /// </summary>
        public double StrokeLength
        {
            get { return _ellipseItem.StrokeLength; }
            set
            {
                _ellipseItem.StrokeLength = value;
                OnPropertyChanged("StrokeLength");
                // StrokeDashArray is computed from this length, so bindings must be told to fetch
                // a new array.
                OnPropertyChanged("StrokeDashArray");
            }
        }

        /// <summary>
        /// Длина пустого пространства между штрихами рамки.
        /// </summary>
        public double SpaceLength
        {
            get { return _ellipseItem.SpaceLength; }
            set
            {
                _ellipseItem.SpaceLength = value;
                OnPropertyChanged("SpaceLength");
                // Same reason as for StrokeLength: the dash array also depends on the gap length.
                OnPropertyChanged("StrokeDashArray");
            }
        }

        /// <summary>
        /// Стиль отображения начала и окончания штриха рамки.
        /// </summary>
        public PenLineCap StrokeDashCap
        {
            get { return _ellipseItem.StrokeDashCap; }
            set
            {
                _ellipseItem.StrokeDashCap = value;
                OnPropertyChanged("StrokeDashCap");
            }
        }

        /// <summary>
        /// Толщина рамки.
        /// </summary>
        public double StrokeThickness
        {
            get { return _ellipseItem.StrokeThickness; }
            set
            {
                _ellipseItem.StrokeThickness = value;
                OnPropertyChanged("StrokeThickness");
            }
        }

        /// <summary>
        /// Массив штрихов рамки.
        /// </summary>
        public DoubleCollection StrokeDashArray
        {
            // Returns a new collection on each read rather than a cached one.
            get { return GetStrokeDashArray(); }
        }

        /// <summary>
        /// .ctor EllipseViewModel.
        /// </summary>
        public EllipseViewModel(EllipseItem ellipseItem)
            : base(ellipseItem)
        {
            // A null item throws here, before any property can dereference it.
            _ellipseItem = ellipseItem ?? throw new ArgumentNullException("EllipseViewModel argument ellipseItem is null.");
        }

        /// <summary>
        /// Копирование модели представления элемента мнемосхемы.
        /// </summary>
        public override BaseFormItemViewModel Copy()
        {
            // The new view model wraps a copied item, so the two do not share state.
            return new EllipseViewModel(_ellipseItem.Copy() as EllipseItem);
        }

        /// <summary>
        /// Создать новый элемент.
        /// </summary>
        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            // Only the directory of the form file is passed on, together with the requested item
            // name.
            return ModelFormItem.New<EllipseItem>(Path.GetDirectoryName(formFileName), itemName);
        }

        /// <summary>
        /// Строковое описание элемента.
        /// </summary>
        public override string ToString()
        {
            // Returns the fixed class name "Ellipse" rather than the item's editable Name.
            return _ellipseItem.ItemName;
        }

        public DoubleCollection GetStrokeDashArray()
        {
            // Builds a two-entry pattern of dash, then gap. For example, StrokeLength 4 and
            // SpaceLength 2 give {4, 2}, while the defaults of 1 and 1 give {1, 1}.
            return new DoubleCollection(new[] { StrokeLength, SpaceLength });
        }
    }
}
