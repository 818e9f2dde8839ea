/*
 * Maps alarm group-state indicator kinds to the background colours of indicator cells. Each
 * instance builds its own palette in the constructor, and the Get overloads choose from it by the
 * type of indicator passed. The overload with no argument gives the idle colour used for empty
 * cells.
 */
using System.Windows.Media;
using Trainer.Alarm.GroupState;

namespace Trainer.GroupIndicator
{
	internal sealed class BackgroundColorIndicators
	{
		#region Properties
		private Color None { get; set; }

		private Color Alarm { get; set; }
		private Color Warning { get; set; }
		private Color Tolerance { get; set; }

		private Color ProcessSignal { get; set; }

		private Color Operator { get; set; }

		private Color Shutdown { get; set; }
		#endregion


		#region Constructors
		/// <summary>
		/// The properties have private setters and are assigned only here, so a palette never
		/// changes after construction.
		/// </summary>
		internal BackgroundColorIndicators()
		{
			None = (Color)ColorConverter.ConvertFromString("#c6c6c6");

			Alarm = Colors.Red;
			Warning = Colors.Yellow;
			Tolerance = Colors.DodgerBlue;

			ProcessSignal = Colors.Black;

			Operator = Colors.Purple;

			// Shutdown uses the same colour string as None, so a shutdown cell's background
			// matches an idle cell's.
			Shutdown = (Color)ColorConverter.ConvertFromString("#c6c6c6");
		}
		#endregion


		#region Functions public
		internal Color Get()
		{
			return None;
		}

		/// <summary>
		/// Each family shares one colour across its plain, high and low codes. For example, WH and
		/// WL both give Warning. Any value not listed falls back to None.
		/// </summary>
		internal Color Get(ProcessIndicators indicator)
		{
			return indicator switch
			{
				ProcessIndicators.A => Alarm,
				ProcessIndicators.AH => Alarm,
				ProcessIndicators.AL => Alarm,

				ProcessIndicators.W => Warning,
				ProcessIndicators.WH => Warning,
				ProcessIndicators.WL => Warning,

				ProcessIndicators.T => Tolerance,
				ProcessIndicators.TH => Tolerance,
				ProcessIndicators.TL => Tolerance,

				_ => None,
			};
		}
		/// <summary>
		/// The indicator value is not inspected, so every process-signal code gets the same colour;
		/// the operator and shutdown overloads below work the same way.
		/// </summary>
		internal Color Get(ProcessSignalIndicators indicator)
		{
			return ProcessSignal;
		}
		internal Color Get(OperatorIndicators indicator)
		{
			return Operator;
		}
		internal Color Get(ShutdownIndicators indicator)
		{
			return Shutdown;
		}
		#endregion
	}
}
