/*
 * Wraps one FuncKey and exposes its key, command type and target form name as notifying properties
 * that read from and write straight to that FuncKey. ExecuteCommand maps the stored command type
 * to one call on the shared WeakEventsBus. The exception is AckTheForm, which raises this
 * instance's own AckTheFormEvent instead. FuncKey.GetViewModel creates the instance and keeps it
 * as the key's ViewModel.
 */
using System;

using Shared.MvvmHelpers;
using Trainer.Helpers;
using Trainer.CustomEventArgs;
using System.Windows.Input;

namespace Trainer.Model.ViewModel
{
    /// <summary>
    /// Holds no copies of the key's values, so edits made through these properties change the
    /// FuncKey itself.
    /// </summary>
    public class FuncKeyViewModel : ViewModelBase
    {
        /// <summary>
        /// Хранит функциональную клавишу.
        /// </summary>
        protected readonly FuncKey _funcKey;


        /// <summary>
        /// Хранит события приложения.
        /// </summary>
        private WeakEventsBus _eventsBus;

        /// <summary>
        /// Свойство определяющее функциональную клавишу.
        /// </summary>
        public Key KeyValue
        {
            get => _funcKey.KeyValue;
            set
            {
                // The model is written before the notification, so listeners that read the
                // property on change get the new value.
                _funcKey.KeyValue = value;
                OnPropertyChanged(nameof(KeyValue));
            }
        }
        /// <summary> 
        /// Пользовательская команда.
        /// </summary>
        public CustomCommand CustomCommandType
        {
            get => _funcKey.CustomCommandType;
            set
            {
                _funcKey.CustomCommandType = value;
                OnPropertyChanged(nameof(CustomCommandType));
            }
        }
        /// <summary> 
        /// Имя формы вывода
        /// </summary>
        public string? TransitionToFormName
        {
            get => _funcKey.TransitionToFormName;
            set
            {
                _funcKey.TransitionToFormName = value;
                OnPropertyChanged(nameof(TransitionToFormName));
            }
        }
        
        /// <summary> 
        /// Exec.
        /// </summary>
        public ICommand ExecuteCommand { get; private set; }

        /// <summary>
        /// Raised only from Execute for AckTheForm; it bypasses the events bus, so only handlers
        /// attached to this instance receive it.
        /// </summary>
        public event EventHandler? AckTheFormEvent;

        /// <summary>
        /// Представление управляющей клавиши.
        /// </summary>
        /// <param name="funcKey">Функциональная клавиша</param>
        /// <param name="eventsBus">Обработчик событий  приложения</param>
        public FuncKeyViewModel(FuncKey funcKey, WeakEventsBus eventsBus)
        {
            // A null funcKey throws at once. eventsBus is not checked, so a null bus fails only
            // when Execute reaches a bus-routed command.
            _funcKey = funcKey ?? throw new ArgumentNullException("FuncKeyViewModel argument funcKey is null.");
            _eventsBus = eventsBus;
            // Execute ignores the command parameter; the outcome depends only on CustomCommandType
            // at the moment of the call.
            ExecuteCommand = new ViewCommand(Execute);
        }

        /// <summary> 
        /// Выполнить.
        /// </summary>
        private void Execute(object parameter)
        {
            // There is no default case, so command types without a case here, such as None or
            // ShowControlWindow, do nothing.
            switch (CustomCommandType)
            {
                case CustomCommand.TransitionToForm:
                    // A null or empty target name skips the event, so a TransitionToForm key with
                    // no form set has no effect.
                    if (!string.IsNullOrEmpty(TransitionToFormName))
                    {
                        _eventsBus.OnTransitionToFormEvent(this, new TransitionToFormEventArgs(TransitionToFormName));
                    }
                    break;

                case CustomCommand.AckTheForm:
                    // This is the only case that does not go through the events bus.
                    OnAckTheFormEvent();
                    break;

                case CustomCommand.BackwardToForm:
                    _eventsBus.OnBackwardToFormEvent(this, EventArgs.Empty);
                    break;

                case CustomCommand.ForwardToForm:
                    _eventsBus.OnForwardToFormEvent(this, EventArgs.Empty);
                    break;

                case CustomCommand.PreviousToForm:
                    _eventsBus.OnPreviousToFormEvent(this, EventArgs.Empty);
                    break;

                case CustomCommand.NextToForm:
                    _eventsBus.OnNextToFormEvent(this, EventArgs.Empty);
                    break;

                case CustomCommand.AcknowledgeAll:
                    _eventsBus.OnAcknowledgeAllEvent(this, EventArgs.Empty);
                    break;

                case CustomCommand.ToAssociatedForm:
                    _eventsBus.OnToAssociatedFormEvent(this, EventArgs.Empty);
                    break;

                case CustomCommand.ShowAlarms:
                    // A new TransitionToAlarmsEventArgs is created on each execution.
                    _eventsBus.OnTransitionToAlarmsEvent(this, new TransitionToAlarmsEventArgs());
                    break;
            }
        }

        /// <summary> Вызывает ивент, что пора удалить все тревоги </summary>
        private void OnAckTheFormEvent()
        {
            // The null-conditional invoke makes this a no-op when nothing is subscribed.
            AckTheFormEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
