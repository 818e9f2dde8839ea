/*
 * Wraps a Pcs7Trend for display. It reads the live value and timestamp from the trend's binding,
 * gives scale and format details with fallbacks, and keeps a history of samples from the ambient
 * trend storage. The live value is refreshed at construction, by DisplayCurrentValue, and on each
 * OnTimerTick unless _isValueFreezed is set. LoadPointsAsync fills the history for a date range,
 * and GetValue interpolates within that history at a given time.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using DataAccess.CommonBinding;
using Shared.MvvmHelpers;
using Trainer.Trend.Storage;
using AmbientContext = Trainer.Trend.Storage.AmbientContext;

namespace Trainer.Pcs7Trends.ViewModel
{
	public class TrendViewModel
		: ViewModelBase
	{
		private ImmutableList<TrendSampleItem> _rawTrendPoints = new List<TrendSampleItem>().ToImmutableList();
		private IEnumerable<TrendSampleItem> _points = new TrendSampleItem[] { };
		private bool _isDisplayedOnPlot = true;
		private Color _color;
		private double? _value;
		private DateTime? _valueTimestamp;
		private bool _isValueFreezed;
		private bool _isPointsLoadingInProgress;

		public IEnumerable<TrendSampleItem> Points
		{
			get => _points;

			// ToArray materialises the sequence, so bound views never enumerate a lazy sequence.
			protected set => SetValue(ref _points, value.ToArray(), nameof(Points));
		}

		public Pcs7Trend TrendSource { get; private set; }

		public bool IsDisplayedOnPlot
		{
			get { return _isDisplayedOnPlot; }

			set { SetValue(ref _isDisplayedOnPlot, value, nameof(IsDisplayedOnPlot)); }
		}

		public double? Value
		{
			get { return _value; }

			private set { SetValue(ref _value, value, nameof(Value)); }
		}

		/// <summary>
		/// Value format from PCS7
		/// </summary>
		public string ValueFormat
		{
			get
			{
				return TrendSource.Binding.Scale?.Format ?? string.Empty;
			}
		}

		/// <summary>
		/// UTC timestamp of value
		/// </summary>
		public DateTime? ValueTimestamp
		{
			get { return _valueTimestamp; }

			private set { SetValue(ref _valueTimestamp, value, nameof(ValueTimestamp)); }
		}

		public Color Color
		{
			get { return _color; }
			set
			{
				SetValue(ref _color, value, nameof(Color));
			}
		}

		public string HdaIdToDisplay => TrendSource.Binding.GetParameter();

		public string TagConnection => TrendSource.Binding.Source;

		public string Description => TrendSource.Description;

		public string EngUnit => TrendSource.Binding.Scale?.MeasureUnit ?? string.Empty;

		/// <summary>
		/// The scale falls back to 0 to 100 when the binding has no scale.
		/// </summary>
		public double MinScale => TrendSource.Binding.Scale?.Minimum ?? 0;

		public double MaxScale => TrendSource.Binding.Scale?.Maximum ?? 100;

		public async Task LoadPointsAsync(DateRange range)
		{
			// A call made while a load is running returns at once, so its range is not loaded.
			if (_isPointsLoadingInProgress)
				return;
			_isPointsLoadingInProgress = true;
			try
			{
			// The storage query runs on a worker task. The results are sorted by time because
			// GetValue relies on ascending order.
			_rawTrendPoints = await Task.Factory.StartNew(() =>
				AmbientContext.TrendStorageContext.Storage.Get(
					TagConnection,
					range.Minimum,
					range.Maximum,
					2).OrderBy(point => point.Time).ToImmutableList()
			);
			Points = _rawTrendPoints;
			}
			finally
			{
			// The flag is cleared in finally so a failed query does not block later loads; the
			// exception still reaches the awaiting caller.
			_isPointsLoadingInProgress = false;
			}
		}

		public TrendViewModel(Pcs7Trend trend)
		{
			TrendSource = trend;
			Color = trend.SeriesColor;
			DisplayCurrentValue();
		}

		public virtual void OnTimerTick()
		{
			if (!_isValueFreezed)
			{
				UpdateCurrentValueAndTimestamp();
			}
		}

		public void DisplayCurrentValue()
		{
			_isValueFreezed = false;
			UpdateCurrentValueAndTimestamp();
			
		}

		private void UpdateCurrentValueAndTimestamp()
		{
			if (TrendSource.Binding.Value != null)
			{
				Value = TagBinding.ToDouble(TrendSource.Binding.Value);
			}
			else Value = null;
			// Ticks become a DateTime directly; null ticks clear the timestamp.
			if (TrendSource.Binding.Ticks != null)
				ValueTimestamp = new DateTime(TrendSource.Binding.Ticks.Value);
			else
				ValueTimestamp = null;
		}

		public double? GetValue(DateTime time)
		{
			// Takes a single reference to the immutable list, so a reload that replaces the field
			// cannot change the list during the search.
			var localPoints = _rawTrendPoints;
			if (localPoints.Count == 0)
				return null;

			// Times outside the loaded samples give null. A time that exactly matches the first or
			// last sample returns that sample's stored value.
			if (time < localPoints[0].Time) return null;
			if (time > localPoints[localPoints.Count - 1].Time) return null;
			if (time == localPoints[localPoints.Count - 1].Time) return TagBinding.ToDouble(localPoints[localPoints.Count - 1].ComparableValue);
			if (time == localPoints[0].Time) return TagBinding.ToDouble(localPoints[0].ComparableValue);

			// Finds the first sample later than the time and interpolates linearly from the sample
			// before it. For example, 2 at 10:00 and 6 at 10:10 give k = 0.5 and a value of 4 at
			// 10:05. A time equal to an interior sample gives k = 0 and that sample's value.
			for (var i = 1; i < localPoints.Count; ++i)
			{
				if (localPoints[i].Time > time)
				{
					var time0 = localPoints[i - 1].Time;
					var time1 = localPoints[i].Time;
					var val0 = TagBinding.ToDouble(localPoints[i - 1].ComparableValue);
					var val1 = TagBinding.ToDouble(localPoints[i].ComparableValue);
					var k = (double)(time - time0).Ticks / (time1 - time0).Ticks;
					return val0 + (val1 - val0) * k;
				}
			}
			return null;
		}
	}
}
