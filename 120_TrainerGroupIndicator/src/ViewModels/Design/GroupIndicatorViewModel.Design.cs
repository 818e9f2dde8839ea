using System.Timers;
using System.Windows;
using System.Windows.Media;

using Trainer.Alarm.Storage;

using Trainer.Alarm.GroupState;

using Trainer.GroupIndicator.Interfaces;

namespace Trainer.GroupIndicator.ViewModels.Design
{
    public sealed class GroupIndicatorViewModelDesign : IGroupIndicatorViewModel
	{
		#region Private fields
		private readonly ForegroundColorIndicators _foregroundColorIndicators;
		private readonly BackgroundColorIndicators _backgroundColorIndicators;
		#endregion


		#region Properties
		public bool IsProcessIndicator { get; set; }

		public FontFamily? FontFamilyName { get; set; }
		public double FontSize { get; set; }
		public FontWeight TextFontWeight { get; set; }
		public FontStyle TextFontStyle { get; set; }

		public IndicatorViewModelDesign? MainProcessIndicator { get; set; }
		public IndicatorViewModelDesign? SecondProcessIndicator { get; set; }

		public IndicatorViewModelDesign? ProcessSignalIndicator { get; set; }

		public IndicatorViewModelDesign? OperatorIndicator { get; set; }

		public IndicatorViewModelDesign? ShutdownIndicator { get; set; }

		public GroupIndicatorState? GroupState { get; set; }
		#endregion


		#region Constructors
		public GroupIndicatorViewModelDesign()
		{
			_foregroundColorIndicators = new ForegroundColorIndicators();
			_backgroundColorIndicators = new BackgroundColorIndicators();


			// GroupIndicatorModel properties.
			FontFamilyName = new FontFamily("Segoe UI");
			FontSize = 12;

			TextFontWeight = FontWeights.SemiBold;
			TextFontStyle = FontStyles.Normal;

			IsProcessIndicator = false;

			MainProcessIndicator = new IndicatorViewModelDesign();
			SecondProcessIndicator = new IndicatorViewModelDesign();

			ProcessSignalIndicator = new IndicatorViewModelDesign();

			OperatorIndicator = new IndicatorViewModelDesign();

			ShutdownIndicator = new IndicatorViewModelDesign();

			MainProcessIndicator.IndicatorText = Alarm.GroupState.ProcessIndicators.Error1.ToString();
			SecondProcessIndicator.IndicatorText = Alarm.GroupState.ProcessIndicators.Warning1.ToString();
			ProcessSignalIndicator.IndicatorText = Alarm.GroupState.ProcessSignalIndicators.External.ToString();
			OperatorIndicator.IndicatorText = Alarm.GroupState.OperatorIndicators.Altert.ToString();
			ShutdownIndicator.IndicatorText = Alarm.GroupState.ShutdownIndicators.Emergency.ToString();

			MainProcessIndicator.ForegroundColor = _foregroundColorIndicators.Get(Alarm.GroupState.ProcessIndicators.Error1);
			SecondProcessIndicator.ForegroundColor = _foregroundColorIndicators.Get(Alarm.GroupState.ProcessIndicators.Warning1);
			ProcessSignalIndicator.ForegroundColor = _foregroundColorIndicators.Get(Alarm.GroupState.ProcessSignalIndicators.External);
			OperatorIndicator.ForegroundColor = _foregroundColorIndicators.Get(Alarm.GroupState.OperatorIndicators.Altert);
			ShutdownIndicator.ForegroundColor = _foregroundColorIndicators.Get(Alarm.GroupState.ShutdownIndicators.Emergency);

			MainProcessIndicator.BackgroundColor = _backgroundColorIndicators.Get(Alarm.GroupState.ProcessIndicators.Error1);
			SecondProcessIndicator.BackgroundColor = _backgroundColorIndicators.Get(Alarm.GroupState.ProcessIndicators.Warning1);
			ProcessSignalIndicator.BackgroundColor = _backgroundColorIndicators.Get(Alarm.GroupState.ProcessSignalIndicators.External);
			OperatorIndicator.BackgroundColor = _backgroundColorIndicators.Get(Alarm.GroupState.OperatorIndicators.Altert);
			ShutdownIndicator.BackgroundColor = _backgroundColorIndicators.Get(Alarm.GroupState.ShutdownIndicators.Emergency);
		}
		#endregion


		#region Functions public

		public void SetGroupState(GroupIndicatorState groupState)
		{
			// Nothing to do here.
		}

		public void Reset()
		{
			// Nothing to do here.
		}

		public void EachPulseAction(ElapsedEventArgs e)
		{
			// Nothing to do here.
		}
		#endregion
	}
}
