/*
 * Drives a group alarm indicator with two process cells (main and second) and signal, operator and
 * shutdown cells. Font and display settings live in the wrapped GroupIndicatorModel, so the
 * property setters write straight through to it and raise change notifications. SetGroupState
 * replaces the stored GroupIndicatorState, ChangeTo passes a new state into the stored one, and
 * both then call ApplyGroupState to repaint the two process cells. EachPulseAction runs on each
 * timer tick and uses the shared blink flag to flash process cells whose alarm is unacknowledged.
 * Reset returns both process cells to idle and drops the stored state.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Media;

using Trainer.Alarm.Storage;
using Trainer.Helpers;

using Shared.MvvmHelpers;
using Shared.FontOptions;

using Trainer.GroupIndicator.Interfaces;
using Trainer.Model.ViewModel;

namespace Trainer.GroupIndicator.ViewModels
{
    public sealed class GroupIndicatorViewModel : ViewModelBase, IGroupIndicatorViewModel
	{
		#region Private fields
		private readonly GroupIndicatorModel _groupIndicatorModel;

		/// <summary>
		/// The events bus is handed to every cell, which raises its navigation events on it.
		/// </summary>
		private readonly WeakEventsBus _eventsBus;

		private readonly ForegroundColorIndicators _foregroundColorIndicators;
		private readonly BackgroundColorIndicators _backgroundColorIndicators;

		/// <summary>
		/// This is null until SetGroupState or ChangeTo is called, and Reset sets it back to null.
		/// ApplyGroupState and EachPulseAction do nothing while it is null.
		/// </summary>
		private GroupIndicatorState _groupState;
		#endregion


		#region Properties
		public bool IsProcessIndicator
		{
			get { return _groupIndicatorModel.IsProcessIndicator; }
			set
			{
				_groupIndicatorModel.IsProcessIndicator = value;

				OnPropertyChanged(nameof(IsProcessIndicator));
			}
		}

		public FontFamily? FontFamilyName
		{
			// A new FontFamily is built from the stored name on each read.
			get { return new FontFamily(_groupIndicatorModel.FontFamilyName); }
			set
			{
				_groupIndicatorModel.FontFamilyName = value.ToString();

				OnPropertyChanged(nameof(FontFamilyName));
			}
		}
		public double FontSize
		{
			get { return _groupIndicatorModel.FontSize; }
			set
			{
				_groupIndicatorModel.FontSize = value;

				OnPropertyChanged(nameof(FontSize));
			}
		}
		public FontWeight TextFontWeight
		{
			// The stored text is turned back into a FontWeight by FontHelper on each read, and the
			// setter stores the value's text form.
			get { return FontHelper.GetFontWeight(_groupIndicatorModel.TextFontWeight); }
			set
			{
				_groupIndicatorModel.TextFontWeight = value.ToString();

				OnPropertyChanged(nameof(TextFontWeight));
			}
		}
		public FontStyle TextFontStyle
		{
			get { return FontHelper.GetFontStyle(_groupIndicatorModel.TextFontStyle); }
			set
			{
				_groupIndicatorModel.TextFontStyle = value.ToString();

				OnPropertyChanged(nameof(TextFontStyle));
			}
		}

		public IndicatorViewModel? MainProcessIndicator { get; private set; }
		public IndicatorViewModel? SecondProcessIndicator { get; private set; }

		public IndicatorViewModel? ProcessSignalIndicator { get; private set; }

		public IndicatorViewModel? OperatorIndicator { get; private set; }

		public IndicatorViewModel? ShutdownIndicator { get; private set; }

		/// <summary>
		/// This returns the stored instance itself, so callers also see any later changes that
		/// ChangeTo makes to it.
		/// </summary>
		public GroupIndicatorState? GroupState { get { return _groupState; } }
		#endregion


		#region Constructors
		public GroupIndicatorViewModel(GroupIndicatorModel groupIndicator, WeakEventsBus eventsBus)
		{
			// The model is required. The bus is not checked and is only passed on to the cells.
			_groupIndicatorModel = groupIndicator ?? throw new ArgumentNullException("GroupIndicatorViewModel argument groupIndicator is null.");

			_eventsBus = eventsBus;

			_foregroundColorIndicators = new ForegroundColorIndicators();
			_backgroundColorIndicators = new BackgroundColorIndicators();


			MainProcessIndicator = new IndicatorViewModel(_eventsBus);
			SecondProcessIndicator = new IndicatorViewModel(_eventsBus);

			ProcessSignalIndicator = new IndicatorViewModel(_eventsBus);

			OperatorIndicator = new IndicatorViewModel(_eventsBus);

			ShutdownIndicator = new IndicatorViewModel(_eventsBus);

			// In the editor all five cells show sample codes and colours. Otherwise every cell
			// starts idle until a state is applied, and nothing in this class later changes the
			// signal, operator or shutdown cells.
			if (BaseViewModel.UsedInEditor)
			{
				MainProcessIndicator.IndicatorText = Alarm.GroupState.ProcessIndicators.A.ToString();
				SecondProcessIndicator.IndicatorText = Alarm.GroupState.ProcessIndicators.W.ToString();
				ProcessSignalIndicator.IndicatorText = Alarm.GroupState.ProcessSignalIndicators.S.ToString();
				OperatorIndicator.IndicatorText = Alarm.GroupState.OperatorIndicators.O.ToString();
				ShutdownIndicator.IndicatorText = Alarm.GroupState.ShutdownIndicators.X.ToString();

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
		}
		#endregion


		#region Functions public

		public void SetGroupState(GroupIndicatorState groupState)
		{
			_groupState = groupState;

			ApplyGroupState();
		}
		/// <summary>
		/// This repaints only the main and second process cells from _groupState. Each cell with a
		/// code gets its text, colour pair and alarm. A cell without a code is cleared to idle, and
		/// its alarm is detached so its commands are disabled.
		/// </summary>
		private void ApplyGroupState()
		{
			// Do it only if something is assigned to _groupState variable.
			if (_groupState == null)
				return;

			// Main process indicator.
			if (_groupState.MainProcessIndicator.HasValue)
			{
				// With IsProcessIndicator set, the actual code is shown, such as AH. Otherwise the
				// text is always A, while the colours still follow the actual code. For example, a
				// main code of WH with the flag off shows A in black on yellow.
				if (IsProcessIndicator == true)
				{
					MainProcessIndicator.IndicatorText = _groupState.MainProcessIndicator.Value.ToString();
				}
				else
				{
					MainProcessIndicator.IndicatorText = Alarm.GroupState.ProcessIndicators.A.ToString();
				}

				MainProcessIndicator.ForegroundColor = _foregroundColorIndicators.Get(_groupState.MainProcessIndicator.Value);
				MainProcessIndicator.BackgroundColor = _backgroundColorIndicators.Get(_groupState.MainProcessIndicator.Value);

				// Attaching the alarm enables the cell's navigation commands, which use it as
				// their target.
				MainProcessIndicator.SetAlarm(_groupState.MainProcessAlarm);
			}
			else
			{
				MainProcessIndicator.IndicatorText = string.Empty;

				MainProcessIndicator.ForegroundColor = _foregroundColorIndicators.Get();
				MainProcessIndicator.BackgroundColor = _backgroundColorIndicators.Get();

				MainProcessIndicator.SetAlarm(null);
			}

			// Second process indicator.
			if (_groupState.SecondProcessIndicator.HasValue)
			{
				if (IsProcessIndicator == true)
				{
					SecondProcessIndicator.IndicatorText = _groupState.SecondProcessIndicator.Value.ToString();
				}
				else
				{
					// When the flag is off, the second cell shows the simplified code, and its
					// text is replaced only when the simplified code has a value.
					var indicator = _groupState.SimplifySecondProcessIndicator();
					if (indicator.HasValue == true)
					{
						SecondProcessIndicator.IndicatorText = indicator.Value.ToString();
					}
				}

				// The colours always come from the unsimplified code, so they match what a
				// process-mode indicator would show.
				SecondProcessIndicator.ForegroundColor = _foregroundColorIndicators.Get(_groupState.SecondProcessIndicator.Value);
				SecondProcessIndicator.BackgroundColor = _backgroundColorIndicators.Get(_groupState.SecondProcessIndicator.Value);

				SecondProcessIndicator.SetAlarm(_groupState.SecondProcessAlarm);
			}
			else
			{
				SecondProcessIndicator.IndicatorText = string.Empty;

				SecondProcessIndicator.ForegroundColor = _foregroundColorIndicators.Get();
				SecondProcessIndicator.BackgroundColor = _backgroundColorIndicators.Get();

				SecondProcessIndicator.SetAlarm(null);
			}
		}

		/// <summary>
		/// With no stored state, the incoming instance itself becomes the stored one and its own
		/// ChangeTo is called with itself. Otherwise the incoming state is handed to the stored
		/// instance's ChangeTo. In both cases the cells are then repainted.
		/// </summary>
		public void ChangeTo(GroupIndicatorState groupState)
		{
			if (_groupState == null)
			{
				_groupState = groupState;
			}

			_groupState.ChangeTo(groupState);

			ApplyGroupState();
		}

		/// <summary>
		/// This clears the same members that ApplyGroupState sets for a missing code. Because
		/// _groupState becomes null, later pulses leave IsVisible as it was.
		/// </summary>
		public void Reset()
		{
			// Main process indicator.
			MainProcessIndicator.IndicatorText = string.Empty;
			MainProcessIndicator.ForegroundColor = _foregroundColorIndicators.Get();
			MainProcessIndicator.BackgroundColor = _backgroundColorIndicators.Get();

			// Second process indicator.
			SecondProcessIndicator.IndicatorText = string.Empty;
			SecondProcessIndicator.ForegroundColor = _foregroundColorIndicators.Get();
			SecondProcessIndicator.BackgroundColor = _backgroundColorIndicators.Get();

			MainProcessIndicator.SetAlarm(null);
			SecondProcessIndicator.SetAlarm(null);

			_groupState = null;
		}

		/// <summary>
		/// For each process cell, an Unacknowledged state ties visibility to BaseViewModel.Blink,
		/// so the cell flashes as that flag changes between ticks. Any other state, or no state,
		/// keeps the cell shown.
		/// </summary>
		public void EachPulseAction(ElapsedEventArgs e)
		{
			if (_groupState != null)
			{
				// MainProcessIndicator
				if (_groupState.MainProcessIndicatorState.HasValue)
				{
					if (_groupState.MainProcessIndicatorState.Value == AlarmState.Unacknowledged)
					{
						MainProcessIndicator.IsVisible = BaseViewModel.Blink;
					}
					else
					{
						MainProcessIndicator.IsVisible = true;
					}
				}
				else
				{
					MainProcessIndicator.IsVisible = true;
				}
				// SecondProcessIndicator
				if (_groupState.SecondProcessIndicatorState.HasValue)
				{
					if (_groupState.SecondProcessIndicatorState.Value == AlarmState.Unacknowledged)
					{
						SecondProcessIndicator.IsVisible = BaseViewModel.Blink;
					}
					else
					{
						SecondProcessIndicator.IsVisible = true;
					}
				}
				else
				{
					SecondProcessIndicator.IsVisible = true;
				}
			}
		}
		#endregion
	}
}
