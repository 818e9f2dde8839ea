/*
 * Wraps an EllipseSwitchItem so that bindings can edit its border, while the base class handles
 * the on and off state. Every border property reads from and writes to the item and raises a
 * change notification. StrokeDashArray is rebuilt from StrokeLength and SpaceLength on every read,
 * so changing either length also announces it. The constructor runs Init in the viewer and forces
 * the switch to On in the editor.
 */
using System;
using System.Windows.Media;
using System.IO;

using Trainer.Model.ViewModel;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.Item.Library.EllipseSwitch;

namespace Trainer.Model.Item.Library.EllipseSwitch.ViewModel
{
    /// <summary>
    /// Модель представления элемента мнемосхемы EllipseSwitchItem.
    /// </summary>
    public sealed class EllipseSwitchViewModel : FormSwitchItemViewModel
    {
        /// <summary>
        /// Typed reference to the same item given to the base, used for the border fields.
        /// </summary>
        readonly EllipseSwitchItem _ellipseSwitchItem;

        /// <summary>
        /// Цвет рамки эллипса.
        /// </summary>
        public Color StrokeColor
        {
            get { return _ellipseSwitchItem.StrokeColor; }
            set
            {
                _ellipseSwitchItem.StrokeColor = value;
                OnPropertyChanged("StrokeColor");
            }
        }

        /// <summary>
        /// Длина штриха рамки.
        /// </summary>
        public double StrokeLength
        {
            get { return _ellipseSwitchItem.StrokeLength; }
            set
            {
                _ellipseSwitchItem.StrokeLength = value;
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
            get { return _ellipseSwitchItem.SpaceLength; }
            set
            {
                _ellipseSwitchItem.SpaceLength = value;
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
            get { return _ellipseSwitchItem.StrokeDashCap; }
            set
            {
                _ellipseSwitchItem.StrokeDashCap = value;
                OnPropertyChanged("StrokeDashCap");
            }
        }

        /// <summary>
        /// Толщина рамки.
        /// </summary>
        public double StrokeThickness
        {
            get { return _ellipseSwitchItem.StrokeThickness; }
            set
            {
                _ellipseSwitchItem.StrokeThickness = value;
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
        /// .ctor EllipseSwitchViewModel.
        /// </summary>
        public EllipseSwitchViewModel(EllipseSwitchItem ellipseSwitchItem)
            : base(ellipseSwitchItem)
        {
            // A null item throws here, before Init or the state assignment can run.
            _ellipseSwitchItem = ellipseSwitchItem ?? throw new ArgumentNullException("EllipseSwitchViewModel argument ellipseSwitchItem is null.");

            // The two flags are checked separately: both blocks run if both flags are set, and
            // neither runs if neither is set.
            if (BaseViewModel.UsedInViewer)
            {
                Init();
            }

            if (BaseViewModel.UsedInEditor)
            {
                // In the editor the switch always starts in the On state, whatever the item holds.
                CurrentSwitchState = SwitchState.On;
            }
        }

        /// <summary>
        /// Копирование модели представления элемента мнемосхемы.
        /// </summary>
        public override BaseFormItemViewModel Copy()
        {
            // The new view model wraps a copied item, so the two do not share state.
            return new EllipseSwitchViewModel(_ellipseSwitchItem.Copy() as EllipseSwitchItem);
        }

        /// <summary>
        /// Создать новый элемент.
        /// </summary>
        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            // Only the directory of the form file is passed on, together with the requested item
            // name.
            return ModelFormItem.New<EllipseSwitchItem>(Path.GetDirectoryName(formFileName), itemName);
        }

        /// <summary>
        /// Строковое описание элемента.
        /// </summary>
        public override string ToString()
        {
            // Returns the fixed class name "Ellipse Switch" rather than the item's editable Name.
            return _ellipseSwitchItem.ItemName;
        }

        public DoubleCollection GetStrokeDashArray()
        {
            // Builds a two-entry pattern of dash, then gap. For example, StrokeLength 2 and
            // SpaceLength 5 give {2, 5}.
            return new DoubleCollection(new[] { StrokeLength, SpaceLength });
        }
    }
}
