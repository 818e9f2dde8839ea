/*
 * Exposes a BlockArrowItem's shape settings for binding. Each property reads from and writes to
 * the wrapped item, so the item stays the only store, and each setter raises PropertyChanged after
 * writing. StrokeDashArray is derived from StrokeLength and SpaceLength on every read, which is
 * why both length setters also announce it. The constructor requires a non-null item and then runs
 * viewer and/or editor initialization as the base flags decide. Copy and NewItem each produce a
 * fresh item rather than sharing this one.
 */
using System;
using System.Windows.Media;
using Microsoft.Expression.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.BlockArrow.ViewModel
{
    /// <summary>
    /// Модель представления BlockArrow.
    /// </summary>
    public sealed class BlockArrowViewModel : FormDiscreteStateItemViewModel
    {
        /// <summary>
        /// Блок стрелка
        /// </summary>
        private readonly BlockArrowItem _blockArrowItem;


        #region  - Properties -

        /// <summary>
        /// Stroke.
        /// </summary>
        public Color StrokeColor
        {
            get => _blockArrowItem.StrokeColor;
            set
            {
                // The item is written before the notification, so a handler that reads StrokeColor
                // back sees the new value. There is no equality check, so assigning the same color
                // still notifies.
                _blockArrowItem.StrokeColor = value;
                OnPropertyChanged("StrokeColor");
            }
        }

        /// <summary>
        /// StrokeThickness.
        /// </summary>
        public double StrokeThickness
        {
            get => _blockArrowItem.StrokeThickness;
            set
            {
                _blockArrowItem.StrokeThickness = value;
                OnPropertyChanged("StrokeThickness");
            }
        }

        /// <summary>
        /// StrokeDashArray.
        /// </summary>
        public double StrokeLength
        {
            get => _blockArrowItem.StrokeLength;
            set
            {
                _blockArrowItem.StrokeLength = value;
                OnPropertyChanged("StrokeLength");
                // StrokeDashArray has no setter or field, so bindings learn of the change only
                // through this extra notification. For example, StrokeLength 4 with SpaceLength 2
                // makes the next read return {4, 2}.
                OnPropertyChanged("StrokeDashArray");
            }
        }

        /// <summary>
        /// StrokeDashArray.
        /// </summary>
        public double SpaceLength
        {
            get => _blockArrowItem.SpaceLength;
            set
            {
                _blockArrowItem.SpaceLength = value;
                OnPropertyChanged("SpaceLength");
                OnPropertyChanged("StrokeDashArray");
            }
        }

        /// <summary>
        /// StrokeDashCap.
        /// </summary>
        public PenLineCap StrokeDashCap
        {
            get => _blockArrowItem.StrokeDashCap;
            set
            {
                _blockArrowItem.StrokeDashCap = value;
                OnPropertyChanged("StrokeDashCap");
            }
        }

        /// <summary>
        /// StrokeDashArray.
        /// </summary>
        public DoubleCollection StrokeDashArray => GetStrokeDashArray();

        /// <summary>
        /// BodySize.
        /// </summary>
        public double BodySize
        {
            get => _blockArrowItem.BodySize;
            set
            {
                // There is no range check: any double, including a negative one, is stored as
                // given.
                _blockArrowItem.BodySize = value;
                OnPropertyChanged("BodySize");
            }
        }

        /// <summary>
        /// HeadAngle.
        /// </summary>
        public double HeadAngle
        {
            get => _blockArrowItem.HeadAngle;
            set
            {
                _blockArrowItem.HeadAngle = value;
                OnPropertyChanged("HeadAngle");
            }
        }

        /// <summary>
        /// Orientation.
        /// </summary>
        public ArrowOrientation Orientation
        {
            get => _blockArrowItem.Orientation;
            set
            {
                _blockArrowItem.Orientation = value;
                OnPropertyChanged("Orientation");
            }
        }

        #endregion

        /// <summary>
        /// Конструктор создания новой модели представления BlockArrowViewModel.
        /// </summary>
        /// <param name="blockArrowItem">Модель элемента.</param>
        public BlockArrowViewModel(BlockArrowItem blockArrowItem) : base(blockArrowItem)

        {
            // Null is rejected here, so every property above can use _blockArrowItem without
            // checking it.
            _blockArrowItem = blockArrowItem ??
                              throw new ArgumentNullException($"{GetType().Name} argument " +
                              $"{nameof(blockArrowItem)} is null.");

            // The two flags are tested separately: both initializations run when both flags are
            // set, and neither runs when neither is set.
            if (UsedInViewer)
            {
                InitView();
            }

            if (UsedInEditor)
            {
                InitEdit();
            }
        }

        /// <summary>
        /// Копия BlockArrowViewModel.
        /// </summary>
        /// <returns>Копия BlockArrowViewModel</returns>
        public override BaseFormItemViewModel Copy()
        {
            // The model is cloned first and the new view model wraps the clone, so edits made
            // through the copy never reach this item.
            return new BlockArrowViewModel(_blockArrowItem.Copy() as BlockArrowItem);
        }

        #region public ModelFormItem NewItem

        /// <summary>
        /// Создает новый элемент BlockArrow.
        /// </summary>
        /// <param name="formFileName">Имя и путь к файлу Form.</param>
        /// <param name="itemName">Имя нового элемента</param>
        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            // New receives the directory of the form file, not the file path itself.
            return ModelFormItem.New<BlockArrowItem>(System.IO.Path.GetDirectoryName(formFileName), itemName);
        }

        #endregion

        /// <summary>
        /// Convert to string.
        /// </summary>
        /// <returns>BlockArrowItem name.</returns>
        public override string ToString()
        {
            // This returns the item's fixed type name, "BlockArrow", not the per-instance Name.
            return _blockArrowItem.ItemName;
        }

        #region - Methods -

        /// <summary>
        /// Возвращает коллекцию DoubleCollection для использования в качестве свойства StrokeDashArray
        /// </summary>
        public DoubleCollection GetStrokeDashArray()
        {
            // A new two-entry collection is built on each call. WPF reads dash entries as
            // multiples of the stroke thickness, so {1, 0} at thickness 0.9 gives 0.9-unit dashes
            // with no gaps.
            return new DoubleCollection(new[] { StrokeLength, SpaceLength });
        }

        #endregion
    }
}
