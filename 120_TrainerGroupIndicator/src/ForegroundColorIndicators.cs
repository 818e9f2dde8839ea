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
			None = Colors.Transparent;

			Alarm = Colors.White;
			Warning = Colors.Black;
			Tolerance = Colors.White;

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

		internal Color Get(ProcessIndicators indicator)
		{
			return indicator switch
			{
				ProcessIndicators.Error1 => Alarm,
				ProcessIndicators.Error2 => Alarm,
				ProcessIndicators.Error3 => Alarm,

				ProcessIndicators.Warning1 => Warning,
				ProcessIndicators.Warning2 => Warning,
				ProcessIndicators.Warning3 => Warning,

				ProcessIndicators.Limit1 => Tolerance,
				ProcessIndicators.Limit2 => Tolerance,
				ProcessIndicators.Limit3 => Tolerance,

				_ => None,
			};
		}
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
