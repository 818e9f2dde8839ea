/*
 * Supplies fixed sample content for the group indicator view in the designer and implements the
 * same interface as the runtime view model. The constructor puts one sample code into each of the
 * five cells. It takes their colours from the same foreground and background palettes that the
 * runtime uses, so the preview shows the live colour pairs. The state methods do nothing, and no
 * property is recomputed afterwards. GroupState therefore stays null, and the sample cells never
 * blink or change.
 */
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
		/// <summary>
		/// These palettes are used only in the constructor to colour the sample cells.
		/// </summary>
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

		/// <summary>
		/// This is never assigned here, so it stays null for the whole design session.
		/// </summary>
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

			// All five cells are filled, as the runtime view model does in editor mode. At
			// runtime, ApplyGroupState updates only the two process cells.
			MainProcessIndicator = new IndicatorViewModelDesign();
			SecondProcessIndicator = new IndicatorViewModelDesign();

			ProcessSignalIndicator = new IndicatorViewModelDesign();

			OperatorIndicator = new IndicatorViewModelDesign();

			ShutdownIndicator = new IndicatorViewModelDesign();

			// Labels are enum member names turned into text by ToString, so renaming an enum
			// member changes the label shown.
			MainProcessIndicator.IndicatorText = Alarm.GroupState.ProcessIndicators.A.ToString();
			SecondProcessIndicator.IndicatorText = Alarm.GroupState.ProcessIndicators.W.ToString();
			ProcessSignalIndicator.IndicatorText = Alarm.GroupState.ProcessSignalIndicators.S.ToString();
			OperatorIndicator.IndicatorText = Alarm.GroupState.OperatorIndicators.O.ToString();
			ShutdownIndicator.IndicatorText = Alarm.GroupState.ShutdownIndicators.X.ToString();

			// The sample codes A and W choose the alarm and warning colour pairs, so the preview
			// shows white on red and black on yellow.
			MainProcessIndicator.ForegroundColor = _foregroundColorIndicators.Get(Alarm.GroupState.ProcessIndicators.A);
			SecondProcessIndicator.ForegroundColor = _foregroundColorIndicators.Get(Alarm.GroupState.ProcessIndicators.W);
			ProcessSignalIndicator.ForegroundColor = _foregroundColorIndicators.Get(Alarm.GroupState.ProcessSignalIndicators.S);
			OperatorIndicator.ForegroundColor = _foregroundColorIndicators.Get(Alarm.GroupState.OperatorIndicators.O);
			ShutdownIndicator.ForegroundColor = _foregroundColorIndicators.Get(Alarm.GroupState.ShutdownIndicators.X);

			MainProcessIndicator.BackgroundColor = _backgroundColorIndicators.Get(Alarm.GroupState.ProcessIndicators.A);
			SecondProcessIndicator.BackgroundColor = _backgroundColorIndicators.Get(Alarm.GroupState.ProcessIndicators.W);
			ProcessSignalIndicator.BackgroundColor = _backgroundColorIndicators.Get(Alarm.GroupState.ProcessSignalIndicators.S);
			OperatorIndicator.BackgroundColor = _backgroundColorIndicators.Get(Alarm.GroupState.OperatorIndicators.O);
			ShutdownIndicator.BackgroundColor = _backgroundColorIndicators.Get(Alarm.GroupState.ShutdownIndicators.X);
		}
		#endregion


		#region Functions public

		/// <summary>
		/// Nothing happens here, so a designer binding never sees the sample values change.
		/// </summary>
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
