/*
 * Supplies fixed sample values so a block arrow can be drawn in a designer without a model item: a
 * thin black border, an arrow pointing right with a 45-degree head, and a set of state colours.
 */
using Microsoft.Expression.Media;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.BlockArrowAnalog.ViewModel.Design
{
	public sealed class BlockArrowAnalogViewModelDesign : BaseFormStateItemViewModel
	{
		/// <summary>
		/// These are plain auto-properties with no change notice, named the same as the properties
		/// of the runtime view model.
		/// </summary>
		public Color StrokeColor { get; set; }

		public double StrokeThickness { get; set; }

		public double StrokeLength { get; set; }

		public double SpaceLength { get; set; }

		public PenLineCap StrokeDashCap { get; set; }

		public double BodySize { get; set; }

		public double HeadAngle { get; set; }

		public ArrowOrientation Orientation { get; set; }

		public BlockArrowAnalogViewModelDesign()
		{
			StrokeColor = Colors.Black;
			StrokeThickness = 0.9;
			StrokeLength = 1.0;
			SpaceLength = 0.0;
			BodySize = 0.43;
			HeadAngle = 45.0;
			StrokeDashCap = PenLineCap.Flat;
			Orientation = ArrowOrientation.Right;
			NormalColor = Colors.White;
			AlarmColor = Colors.Yellow;
			DangerColor = Colors.Green;
			FailureColor = DefaultColors.FailureColor;
			InvalidColor = DefaultColors.InvalidColor;
			ItemWidth = 38;
			ItemHeight = 14;
			ItemColor = DefaultColors.DefaultColor;

			// The state is assigned last, after the state colours are set, so the base ItemState
			// setter runs with those colours already in place.
			ItemState = State.Normal;
		}
		public override string ToString()
		{
			return "ArrowAnalog";
		}
	}
}
