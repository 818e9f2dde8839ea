/*
 * Adds a tracker to a trend: setting a timestamp looks up the value interpolated there and exposes
 * it both raw and formatted.
 */
using System;

namespace Trainer.Pcs7Trends.ViewModel
{
	public class Pcs7TrendViewModel
		: TrendViewModel
	{
		private System.Nullable<double> _valueAtTracker;
		private DateTime _trackerTimeStamp;

		/// <summary>
		/// Value interpolated at TrackerTimeStamp
		/// </summary>
		public System.Nullable<double> ValueAtTracker
		{
			get => _valueAtTracker;

			set
			{
				SetValue(ref _valueAtTracker, value, nameof(ValueAtTracker));
				// FormattedValueAtTracker is derived from this value, so its change is raised
				// here.
				OnPropertyChanged(nameof(FormattedValueAtTracker));
			}
		}

		/// <summary>
		/// Empty when there is no value at the tracker; otherwise the value is formatted with the
		/// trend's format string.
		/// </summary>
		public string FormattedValueAtTracker => ValueAtTracker == null ? string.Empty : ValueAtTracker.Value.ToString(ValueFormat);

		/// <summary>
		/// User timestamp for retieving values by timestamps
		/// </summary>
		public DateTime TrackerTimeStamp
		{
			get => _trackerTimeStamp;

			set
			{
				SetValue(ref _trackerTimeStamp, value, nameof(TrackerTimeStamp));
				// Recomputed on every set, even when the timestamp is unchanged, so setting it
				// again picks up newly loaded points.
				ValueAtTracker = GetValue(value);
			}
		}

		public Pcs7TrendViewModel(Pcs7Trend trend)
			: base(trend)
		{
		}
	}
}
