using System;

namespace Trainer.Pcs7Trends.ViewModel
{
	/// <summary>
	/// A time span between Minimum and Maximum.
	/// </summary>
	public readonly struct DateRange
	{
		public DateTime Minimum { get; }

		public DateTime Maximum { get; }

		public TimeSpan Range => Maximum - Minimum;

		public DateTime Center => Minimum + Range / 2;

		public DateRange(DateTime visibleRangeMinimum, DateTime visibleRangeMaximum)
		{
			Minimum = visibleRangeMinimum;
			Maximum = visibleRangeMaximum;
		}

		/// <summary>
		/// A range of the given length placed so that the share <paramref name="partBefore"/> of it
		/// lies before <paramref name="time"/>: 1 ends the range at the time, 0.5 centres it there.
		/// </summary>
		public DateRange(DateTime time, TimeSpan range, double partBefore = 1)
			: this(time - partBefore * range, time + (1 - partBefore) * range)
		{
		}

		public DateRange Pan(TimeSpan offset)
		{
			return new DateRange(Minimum + offset, Maximum + offset);
		}

		public DateRange AddPadding(TimeSpan padding)
		{
			return new DateRange(Minimum - padding, Maximum + padding);
		}

		/// <summary>
		/// Moves the given range inside this one, keeping its length; a range longer than this one
		/// becomes this one.
		/// </summary>
		public DateRange Clamp(DateRange range)
		{
			if (range.Range >= Range)
			{
				return this;
			}

			if (range.Minimum < Minimum)
			{
				return range.Pan(Minimum - range.Minimum);
			}

			if (range.Maximum > Maximum)
			{
				return range.Pan(Maximum - range.Maximum);
			}

			return range;
		}
	}
}
