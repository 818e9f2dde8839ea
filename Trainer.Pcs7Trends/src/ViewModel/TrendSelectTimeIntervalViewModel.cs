/*
 * Edits a start and end time for trends, holding each instant both as a DateTime and as separate
 * date and time text in the current culture's short-date and long-time patterns. Setting either
 * form updates the other, and the equality guard at the top of each setter stops the
 * back-and-forth. The interval is Factor times a unit chosen from TimeSpanStrings. While
 * TimeRangeSelectionEnabled is true, every change of start, factor or unit recomputes EndDateTime
 * as start plus that span. IDataErrorInfo exposes a message per property and a combined list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Shared.MvvmHelpers;

namespace Trainer.Pcs7Trends.ViewModel
{
	public class TrendSelectTimeIntervalViewModel
		: ViewModelBase, IDataErrorInfo
	{
		/// <summary>
		/// These are the properties ValidateAll checks, in the order its messages appear. The names
		/// must match the cases in ValidateProperty.
		/// </summary>
		private static readonly string[] _validatedProperties =
		{
			"Factor",
			"StartDate",
			"EndDate",
			"StartTime",
			"EndTime"
		};

		private string _startDate = string.Empty;
		private string _endDate = string.Empty;
		private string _startTime = string.Empty;
		private string _endTime = string.Empty;
		private bool _timeRangeSelectionEnabled = true;

		/// <summary>
		/// These defaults give a five-minute span until the constructor derives the real one.
		/// </summary>
		private int _factor = 5;
		private string _selectedTimeSpanString = "1 minute";

		public TrendSelectTimeIntervalViewModel(DateTime startDateTime, DateTime endDateTime,
			IEnumerable<TrendViewModel> trends, TrendViewModel selectedItem = null)
		{
			Items = trends.ToList();
			if (selectedItem != null)
				SelectedItem = selectedItem;
			// The flag is already true by default, so this set returns at the guard and leaves
			// EndDateTime alone.
			TimeRangeSelectionEnabled = true;
			// Fills the text fields and sets a provisional end of start plus five minutes. If
			// startDateTime equals the current value, which is default DateTime on a new instance,
			// the guard returns early and the text fields stay empty.
			StartDateTime = startDateTime;
			// Replaces the provisional span with one derived from the requested end.
			UpdateInterval(startDateTime, endDateTime);
		}

		/// <summary>
		/// Picks the largest unit whose next-smaller component is zero and counts whole units. 3
		/// days gives Factor 3 in days. Exactly 1 day fails TotalDays &gt; 1 and gives 24 hours. 90
		/// minutes has Minutes 30, so it gives 90 minutes. 2 days 30 minutes gives 2 days, because
		/// only Hours is checked. Setting the unit and then the factor recomputes EndDateTime
		/// twice, the first time with the old factor.
		/// </summary>
		private void UpdateInterval(DateTime startDateTime, DateTime endDateTime)
		{
			var dt = endDateTime - startDateTime;
			if (dt.TotalDays > 1 && dt.Hours == 0)
			{
				SelectedTimeSpanString = TimeSpanStrings[3];
				Factor = (int)dt.TotalDays;
				return;
			}

			if (dt.TotalHours > 1 && dt.Minutes == 0)
			{
				SelectedTimeSpanString = TimeSpanStrings[2];
				Factor = (int)dt.TotalHours;
				return;
			}

			if (dt.TotalMinutes > 1 && dt.Seconds == 0)
			{
				SelectedTimeSpanString = TimeSpanStrings[1];
				Factor = (int)dt.TotalMinutes;
				return;
			}

			// The fallback counts seconds. A zero or negative interval yields Factor <= 0, which
			// validation flags.
			SelectedTimeSpanString = TimeSpanStrings[0];
			Factor = (int)dt.TotalSeconds;
		}

		public List<TrendViewModel> Items { get; }

		public List<string> TimeSpanStrings { get; } = new List<string>() { "1 second", "1 minute", "1 hour", "1 day"};

		public List<TimeSpan> TimeSpans { get; } = new List<TimeSpan>() { TimeSpan.FromSeconds(1), TimeSpan.FromMinutes(1), TimeSpan.FromHours(1), TimeSpan.FromDays(1)};

		private TrendViewModel _selectedItem;

		public TrendViewModel SelectedItem
		{
			get { return _selectedItem; }
			set { SetValue(ref _selectedItem, value, nameof(SelectedItem)); }
		}

		private DateTime _startDateTime;

		public DateTime StartDateTime
		{
			get { return _startDateTime; }
			set
			{
				// Setting StartDate and StartTime below parses them back into this setter, and
				// this guard returns once the value matches.
				if (_startDateTime == value)
					return;
				SetValue(ref _startDateTime, value, nameof(StartDateTime));
				StartDate = value.ToString("d");
				StartTime = value.ToString("T");
				if (TimeRangeSelectionEnabled)
					EndDateTime = value + SelectedTimeSpan;
			}
		}

		private DateTime _endDateTime;

		public DateTime EndDateTime
		{
			get { return _endDateTime; }
			set
			{
				if (_endDateTime == value)
					return;
				SetValue(ref _endDateTime, value, nameof(EndDateTime));
				EndDate = value.ToString("d");
				EndTime = value.ToString("T");
			}
		}

		public string StartDate
		{
			get { return _startDate; }
			set
			{
				if (_startDate == value)
					return;
				SetValue(ref _startDate, value, nameof(StartDate));
				// Text that fails to parse is kept for display and validation but leaves
				// StartDateTime unchanged. On success only the date part is replaced and the time
				// of day is kept.
				DateTime newDate;
				if (DateTime.TryParseExact(value, "d", null, System.Globalization.DateTimeStyles.None, out newDate))
				{
					var currentTime = StartDateTime.TimeOfDay;
					StartDateTime = newDate.Date + currentTime;
				}
			}
		}

		public string EndDate
		{
			get { return _endDate; }
			set
			{
				if (_endDate == value)
					return;
				SetValue(ref _endDate, value, nameof(EndDate));
				DateTime newDate;
				if (DateTime.TryParseExact(value, "d", null, System.Globalization.DateTimeStyles.None, out newDate))
				{
					var currentTime = EndDateTime.TimeOfDay;
					EndDateTime = newDate.Date + currentTime;
				}
			}
		}

		public string StartTime
		{
			get { return _startTime; }
			set
			{
				if (_startTime == value)
					return;
				SetValue(ref _startTime, value, nameof(StartTime));
				DateTime newTime;
				// The parsed text supplies only the time of day; the date part of StartDateTime is
				// kept.
				if (DateTime.TryParseExact(value, "T", null, System.Globalization.DateTimeStyles.None, out newTime))
				{
					var currentTime = newTime.TimeOfDay;
					StartDateTime = StartDateTime.Date + currentTime;
				}
			}
		}

		public string EndTime
		{
			get { return _endTime; }
			set
			{
				if (_endTime == value)
					return;
				SetValue(ref _endTime, value, nameof(EndTime));
				DateTime newTime;
				if (DateTime.TryParseExact(value, "T", null, System.Globalization.DateTimeStyles.None, out newTime))
				{
					var currentTime = newTime.TimeOfDay;
					EndDateTime = EndDateTime.Date + currentTime;
				}
			}
		}

		public bool TimeRangeSelectionEnabled
		{
			get { return _timeRangeSelectionEnabled; }
			set
			{
				if (_timeRangeSelectionEnabled == value)
					return;
				SetValue(ref _timeRangeSelectionEnabled, value, nameof(TimeRangeSelectionEnabled));
				// Turning selection on snaps the end to start plus span. Turning it off leaves the
				// end as it is, so it can be edited on its own.
				if (value)
					EndDateTime = StartDateTime + SelectedTimeSpan;
			}
		}

		public int Factor
		{
			get { return _factor; }
			set
			{
				if (_factor == value)
					return;
				SetValue(ref _factor, value, nameof(Factor));
				// SelectedTimeSpan is computed from Factor and the unit, so its change is raised
				// by hand.
				OnPropertyChanged(nameof(SelectedTimeSpan));
				if (TimeRangeSelectionEnabled)
					EndDateTime = StartDateTime + SelectedTimeSpan;
			}
		}

		public string SelectedTimeSpanString
		{
			get { return _selectedTimeSpanString; }
			set
			{
				if (_selectedTimeSpanString == value)
					return;
				SetValue(ref _selectedTimeSpanString, value, nameof(SelectedTimeSpanString));
				OnPropertyChanged(nameof(SelectedTimeSpan));
				if (TimeRangeSelectionEnabled)
					EndDateTime = StartDateTime + SelectedTimeSpan;
			}
		}

		public TimeSpan SelectedTimeSpan
		{
			get
			{
				// An unrecognised unit string falls back to index 1, minutes. For example, Factor
				// 5 with the hour unit gives 5 hours.
				var index = TimeSpanStrings.IndexOf(SelectedTimeSpanString);
				if (index < 0)
					index = 1;
				return Factor * TimeSpans[index];
			}
		}

		/// <summary>
		/// Lists each failing message on its own line; an empty string means every checked property
		/// is valid.
		/// </summary>
		public string Error
		{
			get { return ValidateAll(); }
		}

		public string this[string columnName]
		{
			get { return ValidateProperty(columnName); }
		}

		/// <summary>
		/// Unknown property names count as valid. The end date and end time checks also fail when
		/// EndDateTime is not after StartDateTime, so an inverted range marks both end fields.
		/// </summary>
		private string ValidateProperty(string property)
		{
			string result;
			switch (property)
			{
				case "Factor":
					result = Factor <= 0 ? "Factor must be > 0" : string.Empty;
					break;
				case "StartDate":
					DateTime startDateTime;
					result = DateTime.TryParseExact(StartDate, "d", null, System.Globalization.DateTimeStyles.None,
						out startDateTime)
						? string.Empty
						: "Wrong Start Date";
					break;
				case "EndDate":
					DateTime endDateTime;
					result = DateTime.TryParseExact(EndDate, "d", null, System.Globalization.DateTimeStyles.None, out endDateTime) && EndDateTime > StartDateTime ? string.Empty : "Wrong End Date";
					break;
				case "StartTime":
					DateTime startTime;
					result = DateTime.TryParseExact(StartTime, "T", null, System.Globalization.DateTimeStyles.None, out startTime)
						? string.Empty
						: "Wrong Start Time";
					break;
				case "EndTime":
					DateTime endTime;
					result = DateTime.TryParseExact(EndTime, "T", null, System.Globalization.DateTimeStyles.None, out endTime) && EndDateTime > StartDateTime ? string.Empty : "Wrong End Time";
					break;
				default:
					result = string.Empty;
					break;
			}
			return result;
		}

		public string ValidateAll()
		{
			var builder = new StringBuilder();
			foreach (var prop in _validatedProperties)
			{
				var message = ValidateProperty(prop);
				if (!string.IsNullOrEmpty(message))
					builder.AppendLine(message);
			}
			return builder.ToString();
		}
	}
}
