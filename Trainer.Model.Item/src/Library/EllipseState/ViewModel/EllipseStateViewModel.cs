/*
 * Wraps an EllipseStateItem so that bindings can edit its border, while the base class handles the
 * discrete state colors. Every border property reads from and writes to the item and raises a
 * change notification. StrokeDashArray is rebuilt from StrokeLength and SpaceLength on every read,
 * so changing either length also announces it. The constructor chooses its setup from the
 * BaseViewModel flags: InitView for the viewer and InitEdit for the editor.
 */
using System;
using System.Windows.Media;
using System.IO;

using Trainer.Model.ViewModel;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.Item.Library.EllipseState;

namespace Trainer.Model.Item.Library.EllipseState.ViewModel
{
    /// <summary>
    /// Модель представления элемента мнемосхемы EllipseStateItem.
    /// </summary>
    public sealed class EllipseStateViewModel : FormDiscreteStateItemViewModel
    {
        /// <summary>
        /// Typed reference to the same item given to the base, used for the border fields.
        /// </summary>
        readonly EllipseStateItem _ellipseStateItem;

        /// <summary>
        /// Цвет рамки эллипса.
        /// </summary>
        public Color StrokeColor
        {
            get { return _ellipseStateItem.StrokeColor; }
            set
            {
                _ellipseStateItem.StrokeColor = value;
                OnPropertyChanged("StrokeColor");
            }
        }

        /// <summary>
        /// Длина штриха рамки.
        /// </summary>
        public double StrokeLength
        {
            get { return _ellipseStateItem.StrokeLength; }
            set
            {
                _ellipseStateItem.StrokeLength = value;
                OnPropertyChanged("StrokeLength");
                // StrokeDashArray is derived from this length, so bindings must re-read it.
                OnPropertyChanged("StrokeDashArray");
            }
        }

        /// <summary>
        /// Длина пустого пространства между штрихами рамки.
        /// </summary>
        public double SpaceLength
        {
            get { return _ellipseStateItem.SpaceLength; }
            set
            {
                _ellipseStateItem.SpaceLength = value;
                OnPropertyChanged("SpaceLength");
                // The dash array also depends on the gap length, so it is announced here as well.
                OnPropertyChanged("StrokeDashArray");
            }
        }

        /// <summary>
        /// Стиль отображения начала и окончания штриха рамки.
        /// </summary>
        public PenLineCap StrokeDashCap
        {
            get { return _ellipseStateItem.StrokeDashCap; }
            set
            {
                _ellipseStateItem.StrokeDashCap = value;
                OnPropertyChanged("StrokeDashCap");
            }
        }

        /// <summary>
        /// Толщина рамки.
        /// </summary>
        public double StrokeThickness
        {
            get { return _ellipseStateItem.StrokeThickness; }
            set
            {
                _ellipseStateItem.StrokeThickness = value;
                OnPropertyChanged("StrokeThickness");
            }
        }

        /// <summary>
        /// Массив штрихов рамки.
        /// </summary>
        public DoubleCollection StrokeDashArray
        {
            // A new collection is built on each read; nothing is cached.
            get { return GetStrokeDashArray(); }
        }

        /// <summary>
        /// .ctor EllipseStateViewModel.
        /// </summary>
        public EllipseStateViewModel(EllipseStateItem ellipseStateItem)
            : base(ellipseStateItem)
        {
            // A null item throws here, before either init method can run.
            _ellipseStateItem = ellipseStateItem ?? throw new ArgumentNullException("EllipseStateViewModel argument ellipseStateItem is null.");

            // The two flags are checked separately: both init methods run if both flags are set,
            // and neither runs if neither is set.
            if (BaseViewModel.UsedInViewer)
            {
                InitView();
            }

            if (BaseViewModel.UsedInEditor)
            {
                InitEdit();
            }
        }

        /// <summary>
        /// Копирование модели представления элемента мнемосхемы.
        /// </summary>
        public override BaseFormItemViewModel Copy()
        {
            // The new view model wraps a copied item, so the two do not share state.
            return new EllipseStateViewModel(_ellipseStateItem.Copy() as EllipseStateItem);
        }

        /// <summary>
        /// Создать новый элемент.
        /// </summary>
        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            // Only the directory of the form file is passed on, together with the requested item
            // name.
            return ModelFormItem.New<EllipseStateItem>(Path.GetDirectoryName(formFileName), itemName);
        }

        /// <summary>
        /// Строковое описание элемента.
        /// </summary>
        public override string ToString()
        {
            // Returns the fixed class name "Ellipse State" rather than the item's editable Name.
            return _ellipseStateItem.ItemName;
        }

        public DoubleCollection GetStrokeDashArray()
        {
            // Builds a two-entry pattern of dash, then gap. For example, StrokeLength 3 and
            // SpaceLength 1 give {3, 1}.
            return new DoubleCollection(new[] { StrokeLength, SpaceLength });
        }
    }
}
