/*
 * Maps alarm group-state indicator kinds to the text colours of indicator cells, using the same
 * grouping of codes as BackgroundColorIndicators so that text and background pairs line up. Each
 * instance fixes its palette in the constructor. The no-argument Get returns the idle colour.
 */
using System.Windows.Media;
using Trainer.Alarm.GroupState;

namespace Trainer.GroupIndicator
{
	internal sealed class ForegroundColorIndicators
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
		internal ForegroundColorIndicators()
		{
			// Idle cells carry empty text, and a transparent foreground draws nothing over their
			// background either way.
			None = Colors.Transparent;

			Alarm = Colors.White;
			// Warning text is black on the yellow warning background, while the other filled
			// backgrounds get white text.
			Warning = Colors.Black;
			Tolerance = Colors.White;

			// Process-signal cells get yellow text on the black process-signal background.
			ProcessSignal = Colors.Yellow;
			Operator = Colors.White;
			Shutdown = Colors.White;
		}
		#endregion


		#region Functions public
		internal Color Get()
		{
			return None;
		}

		/// <summary>
		/// Codes in a family share one colour, so A, AH and AL all give white text on red; unlisted
		/// values get the transparent None.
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
		/// Like the operator and shutdown overloads below, this ignores the code it is given and
		/// returns one fixed colour.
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
