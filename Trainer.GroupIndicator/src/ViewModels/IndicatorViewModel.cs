/*
 * Represents one indicator cell whose text, colours and visibility raise change notifications
 * through SetValue. GroupIndicatorViewModel sets these values and attaches the current alarm
 * through SetAlarm. The two navigation commands can execute only while an alarm is attached, and
 * then they raise a transition event on the shared WeakEventsBus.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using Trainer.Alarm.Storage;
using Trainer.Helpers;

using Trainer.CustomEventArgs;
using Shared.MvvmHelpers;

namespace Trainer.GroupIndicator.ViewModels
{
    public sealed class IndicatorViewModel : ViewModelBase
    {
        #region Private fields
        private readonly WeakEventsBus _eventsBus;

        /// <summary>
        /// These palettes are used only to give a new cell its idle colours.
        /// </summary>
        private readonly ForegroundColorIndicators _foregroundColorIndicators;
		private readonly BackgroundColorIndicators _backgroundColorIndicators;

		/// <summary>
		/// This is null until SetAlarm gives it a value, and it is null again after SetAlarm(null).
		/// Both commands check it.
		/// </summary>
		private AlarmItem _alarm;

		private string _indicatorText;
		private Color _foregroundColor;
		private Color _backgroundColor;
		private bool _isVisible;
		#endregion


		#region Properties
		public string IndicatorText
		{
			get { return _indicatorText; }
			// Each setter goes through SetValue, which updates the field and notifies bindings
			// under the given property name.
			set { SetValue<string>(ref _indicatorText, value, nameof(IndicatorText)); }
		}
		public Color ForegroundColor
		{
			get { return _foregroundColor; }
			set { SetValue<Color>(ref _foregroundColor, value, nameof(ForegroundColor)); }
		}
		public Color BackgroundColor
		{
			get { return _backgroundColor; }
			set { SetValue<Color>(ref _backgroundColor, value, nameof(BackgroundColor)); }
		}
		public bool IsVisible
		{
			get { return _isVisible; }
			set { SetValue<bool>(ref _isVisible, value, nameof(IsVisible)); }
		}

		/// <summary>
		/// This exposes the attached alarm, or null when the cell is empty.
		/// </summary>
		public AlarmItem? Alarm { get { return _alarm; } }

		public ICommand? TransitionToItemCommand { get; private set; }
		public ICommand? TransitionToMessageCommand { get; private set; }
        #endregion


        #region Constructors
        public IndicatorViewModel(WeakEventsBus eventsBus)
        {
            _eventsBus = eventsBus;

			_foregroundColorIndicators = new ForegroundColorIndicators();
			_backgroundColorIndicators = new BackgroundColorIndicators();

			TransitionToItemCommand = new ViewCommand(TransitionToItem, CanTransitionToItem);
			TransitionToMessageCommand = new ViewCommand(TransitionToMessage, CanTransitionToMessage);

			// A new cell starts idle, with empty text, the idle colours and visible, to match the
			// state Reset gives a cell.
			_indicatorText = string.Empty;

			_foregroundColor = _foregroundColorIndicators.Get();
			_backgroundColor = _backgroundColorIndicators.Get();

			_isVisible = true;
		}
        #endregion


        #region Functions public
        /// <summary>
        /// Any value is accepted. Null detaches the alarm and makes both CanExecute methods return
        /// false.
        /// </summary>
        public void SetAlarm(AlarmItem alarm)
        {
            _alarm = alarm;
		}

		/// <summary>
		/// This raises a transition event carrying the alarm's ItemFullName, so listeners know
		/// which item to go to.
		/// </summary>
		private void TransitionToItem(object parameter)
		{
			if (_alarm != null)
				_eventsBus.OnTransitionToItemEvent(this, new TransitionToItemEventArgs(_alarm.ItemFullName));
		}
		private bool CanTransitionToItem(object parameter)
		{
			return _alarm != null;
		}

		/// <summary>
		/// This raises a transition event with empty arguments, so the attached alarm only decides
		/// whether the event is raised, not what it carries.
		/// </summary>
		private void TransitionToMessage(object parameter)
		{
			if (_alarm != null)
				_eventsBus.OnTransitionToAlarmsEvent(this, new TransitionToAlarmsEventArgs());
		}
		private bool CanTransitionToMessage(object parameter)
		{
			return _alarm != null;
			#endregion
		}
	}
}
