using System;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.BorderState.ViewModel
{
    /// <summary>
    /// BorderState view model
    /// </summary>
    public sealed class BorderStateViewModel : FormDiscreteStateItemViewModel
    {
        /// <summary>
        /// BorderState item.
        /// </summary>
        private readonly BorderStateItem _borderStateItem;

        /// <summary>
        /// Circle boundaries x radii.
        /// </summary>
        public double RadiusX
        {
            get => _borderStateItem.RadiusX;
            set
            {
	            _borderStateItem.RadiusX = value;
	            OnPropertyChanged(nameof(RadiusX));
            }
        }

        /// <summary>
        /// Circle boundaries y radii.
        /// </summary>
        public double RadiusY
        {
            get => _borderStateItem.RadiusY;
            set
            {
	            _borderStateItem.RadiusY = value;
	            OnPropertyChanged(nameof(RadiusY));
            }
        }

        /// <summary>
        /// Length of stroke.
        /// </summary>
        public double StrokeLength
        {
            get => _borderStateItem.StrokeLength;
            set
            {
	            _borderStateItem.StrokeLength = value;
	            OnPropertyChanged(nameof(StrokeLength));
	            OnPropertyChanged(nameof(StrokeDashArray));
            }
        }

        /// <summary>
        /// The length of the space between.
        /// </summary>
        public double SpaceLength
        {
            get => _borderStateItem.SpaceLength;
            set
            {
	            _borderStateItem.SpaceLength = value;
	            OnPropertyChanged(nameof(SpaceLength));
	            OnPropertyChanged(nameof(StrokeDashArray));
            }
        }

        /// <summary>
        /// Style of stroke.
        /// </summary>
        public PenLineCap StrokeDashCap
        {
            get => _borderStateItem.StrokeDashCap;
            set
            {
	            _borderStateItem.StrokeDashCap = value;
	            OnPropertyChanged(nameof(StrokeDashCap));
            }
        }

        /// <summary>
        /// Stroke thickness.
        /// </summary>
        public double StrokeThickness
        {
            get => _borderStateItem.StrokeThickness;
            set
            {
	            _borderStateItem.StrokeThickness = value;
	            OnPropertyChanged(nameof(StrokeThickness));
            }
        }

        public DoubleCollection StrokeDashArray => GetStrokeDashArray();

        /// <summary>
        /// Create a new instance of BorderStateViewModel.
        /// </summary>
        /// <param name="borderStateItem">A model borderState item.</param>
        public BorderStateViewModel(BorderStateItem borderStateItem) : base(borderStateItem)
        {
	        _borderStateItem = borderStateItem ??
                              throw new ArgumentNullException($"{GetType().Name} argument " +
                                                              $"{nameof(borderStateItem)} is null.");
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
        /// Copy of BorderState.
        /// </summary>
        /// <returns>A copy of BorderState</returns>
        public override BaseFormItemViewModel Copy()
        {
	        return new BorderStateViewModel(_borderStateItem.Copy() as BorderStateItem);
        }

        #region public ModelFormItem NewItem

        /// <summary>
        /// Create a new item.
        /// </summary>
        /// <param name="formFileName">Name and Path form file item</param>
        /// <param name="itemName">Name new item</param>
        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            return ModelFormItem.New<BorderStateItem>(System.IO.Path.GetDirectoryName(formFileName), itemName);
        }

        #endregion

        /// <summary>
        /// Convert to string.
        /// </summary>
        /// <returns>BorderState item name.</returns>
        public override string ToString()
        {
            return _borderStateItem.ItemName;
        }

        public DoubleCollection GetStrokeDashArray()
        {
	        return new DoubleCollection(new double[] {StrokeLength, SpaceLength });
        }
    }
}
