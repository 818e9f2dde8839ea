using System;
using System.Xml.Serialization;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.BorderState.ViewModel;
using System.Windows;
using System.Windows.Media;

namespace Trainer.Model.Item.Library.BorderState
{
	/// <summary>
	/// Representation of border-state item.
	/// </summary>
	[Serializable]
    public sealed class BorderStateItem : ModelFormDiscreteStateItem
    {
        /// <summary>
        /// Circle boundaries x radii.
        /// </summary>
        public double RadiusX { get; set; }

        /// <summary>
        /// Circle boundaries y radii.
        /// </summary>
        public double RadiusY { get; set; }

        /// <summary>
        /// Length of stroke.
        /// </summary>
        public double StrokeLength { get; set; }

        /// <summary>
        /// The length of the space between.
        /// </summary>
        public double SpaceLength { get; set; }

        /// <summary>
        /// Style of stroke.
        /// </summary>
        public PenLineCap StrokeDashCap { get; set; }

        /// <summary>
        /// Stroke thickness.
        /// </summary>
        public double StrokeThickness { get; set; }

        /// <summary>
        /// View model of border-state item.
        /// </summary>
        [XmlIgnore]
        private IFormItemViewModel _viewModel;
        [XmlIgnore]
        public override IFormItemViewModel ViewModel 
        { 
            get => _viewModel ?? (_viewModel = new BorderStateViewModel(this)); 
            set => _viewModel = value; 
        }

        /// <summary>
        /// Name of border-state item.
        /// </summary>
        [XmlIgnore]
        public override string ItemName => "Border State";
        
        /// <summary>
        /// Create a new instance of BorderStateItem.
        /// </summary>
        public BorderStateItem()
        {
            ItemSize = new Size(42, 53);
            Name = ItemName;
            StrokeLength = 1;
            SpaceLength = 0;
            StrokeThickness = 3;
            Color1 = Colors.Red;
            Color2 = Colors.Transparent;
            Color3 = Colors.Transparent;
            Color4 = Colors.Transparent;
            Color5 = Colors.Transparent;
        }

        /// <summary>
		/// Copy of BorderStateItem.
		/// </summary>
		/// <returns>Copy of the BorderStateItem.</returns>
		public override ModelFormItem Copy()
        {
            var copy = new BorderStateItem
            {
                RadiusX = RadiusX,
                RadiusY = RadiusY,
                StrokeLength = StrokeLength,
                SpaceLength = SpaceLength,
                StrokeDashCap = StrokeDashCap,
                StrokeThickness = StrokeThickness
            };
            CopyTo(copy);
            return copy;
        }
    }
}
