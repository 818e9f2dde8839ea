/*
 * Passes a block arrow's shape, border and dash settings to WPF bindings. Each property reads and
 * writes the wrapped BlockArrowAnalogItem directly and raises a change notice. A value read from
 * the main binding is turned into a State by Processing, and assigning ItemState picks the fill
 * colour for that state. The dash pattern is not stored; it is rebuilt from StrokeLength and
 * SpaceLength each time it is read.
 */
using Microsoft.Expression.Media;
using System;
using System.Windows.Media;
using Trainer.CustomEventArgs;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.BlockArrowAnalog.ViewModel
{
	public sealed class BlockArrowAnalogViewModel : FormStateItemViewModel
	{
		/// <summary>
		/// The shape properties store nothing in the view model; every value lives in this item, so
		/// a change is written to the model item at once.
		/// </summary>
		private readonly BlockArrowAnalogItem _blockArrowAnalogItem;

		/// <summary>
		/// Цвет рамки (у них {Binding Stroke, RelativeSource={RelativeSource TemplatedParent}}),
		/// поэтому их нужно указать явно
		/// </summary>
		public Color StrokeColor
		{
			get { return _blockArrowAnalogItem.StrokeColor; }
			set { _blockArrowAnalogItem.StrokeColor = value; OnPropertyChanged(nameof(StrokeColor)); }
		}
		public double StrokeThickness
		{
			get {	return _blockArrowAnalogItem.StrokeThickness; }
			set	{ _blockArrowAnalogItem.StrokeThickness = value; OnPropertyChanged(nameof(StrokeThickness)); }
		}
		public double StrokeLength
		{
			get { return _blockArrowAnalogItem.StrokeLength; }
			// StrokeDashArray is derived from this value, so it is notified as well. Without that
			// notice, a bound dash pattern would keep the old lengths.
			set { _blockArrowAnalogItem.StrokeLength = value; OnPropertyChanged(nameof(StrokeLength)); OnPropertyChanged(nameof(StrokeDashArray)); }
		}
		public double SpaceLength
		{
			get { return _blockArrowAnalogItem.SpaceLength; }
			set { _blockArrowAnalogItem.SpaceLength = value; OnPropertyChanged(nameof(SpaceLength)); OnPropertyChanged(nameof(StrokeDashArray)); }
		}
		public PenLineCap StrokeDashCap
		{
			get { return _blockArrowAnalogItem.StrokeDashCap; }
			set { _blockArrowAnalogItem.StrokeDashCap = value; OnPropertyChanged(nameof(StrokeDashCap)); }
		}
		/// <summary>
		/// There is no setter; the pattern can change only through StrokeLength and SpaceLength.
		/// </summary>
		public DoubleCollection StrokeDashArray
		{
			get { return GetStrokeDashArray(); }
		}
		public double BodySize
		{
			get { return _blockArrowAnalogItem.BodySize; }
			set { _blockArrowAnalogItem.BodySize = value; OnPropertyChanged(nameof(BodySize)); }
		}
		public double HeadAngle
		{
			get { return _blockArrowAnalogItem.HeadAngle; }
			set { _blockArrowAnalogItem.HeadAngle = value; OnPropertyChanged(nameof(HeadAngle)); }
		}
		public ArrowOrientation Orientation
		{
			get { return _blockArrowAnalogItem.Orientation; }
			set { _blockArrowAnalogItem.Orientation = value; OnPropertyChanged(nameof(Orientation)); }
		}
		/// <summary>
		/// Состояние блока
		/// </summary>
		public override State ItemState
		{
			get { return _itemState; }
			set
			{
				// The switch below runs on every assignment, after SetValue, whatever SetValue
				// decided.
				SetValue(ref _itemState, value);

				switch (_itemState)
				{
					case State.Normal:
						ItemColor = NormalColor;
						break;
					// High alarms share AlarmColor and low alarms share DangerColor, so Hi and
					// HiHi look alike. Any state not listed falls through to gray.
					case State.HiHi:
					case State.Hi:
						ItemColor = AlarmColor;
						break;
					case State.Lo:
					case State.LoLo:
						ItemColor = DangerColor;
						break;
					case State.Failure:
						ItemColor = FailureColor;
						break;
					case State.Invalid:
						ItemColor = InvalidColor;
						break;
					default:
						ItemColor = Colors.Gray;
						break;
				}
			}
		}
		public BlockArrowAnalogViewModel(BlockArrowAnalogItem blockArrowAnalogItem) : base(blockArrowAnalogItem)
		{
			// A null item causes an ArgumentNullException, but only after the base constructor has
			// already received it.
			_blockArrowAnalogItem =
				blockArrowAnalogItem ?? throw new ArgumentNullException("BlockArrowAnalogViewModel argument blockArrowAnalogItem is null.");
		}
		public override BaseFormItemViewModel Copy()
		{
			// Clones the model item and wraps the clone in a new view model.
			return new BlockArrowAnalogViewModel(_blockArrowAnalogItem.Copy() as BlockArrowAnalogItem);
		}
		public override ModelFormItem NewItem(string formFileName, string itemName)
		{
			return ModelFormItem.New<BlockArrowAnalogItem>(System.IO.Path.GetDirectoryName(formFileName), itemName);
		}
		public override string ToString()
		{
			return _blockArrowAnalogItem.ItemName;
		}
		/// <summary>
		/// The new state is assigned through the ItemState setter rather than the field, because
		/// that setter is what recolours the element.
		/// </summary>
		protected override void MainBindingReadedHandler(object sender, ValueReadedEventArgs args)
		{
			//Пересчет состояния
			ItemState = Processing(args.ToDouble());
		}

		// Получение значения DoubleCollection
		public DoubleCollection GetStrokeDashArray()
		{
			// Each call returns a new two-entry collection, dash then gap, which WPF measures in
			// units of StrokeThickness. With 1.0 and 0.0 the line has no gaps.
			return new DoubleCollection(new double[] { StrokeLength, SpaceLength });
		}
	}
}
