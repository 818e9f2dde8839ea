using System;
using System.Windows.Media;

using Shared.Utils;

using Trainer.Model.Item.ViewModel;
using Trainer.Model.Valves;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Valves.ViewModel
{
    public abstract class ValveStateItemViewModel : FormItemViewModel
    {
        private readonly ValveStateItem _model;

        /// <summary>
        /// цвет закрытого клапана.
        /// </summary>
        public Color ClosedColor
        {
            get => _model.ClosedColor;
            set
            {
                _model.ClosedColor = value;
                OnPropertyChanged(nameof(ClosedColor));
            }
        }

        /// <summary>
        /// цвет состояния клапана между открыто и закрыто.
        /// </summary>
        public Color IntermediateColor
        {
            get => _model.IntermediateColor;
            set
            {
                _model.IntermediateColor = value;
                OnPropertyChanged(nameof(IntermediateColor));
            }
        }

        /// <summary>
        /// цвет открытого клапана.
        /// </summary>
        public Color OpenedColor
        {
            get => _model.OpenedColor;
            set
            {
                _model.OpenedColor = value;
                OnPropertyChanged(nameof(OpenedColor));
            }
        }

        /// <summary>
        /// процент открытия клапана после которого считается что он закрыт.
        /// </summary>
        public double CloseLimit
        {
            get => _model.CloseLimit;
            set
            {
                _model.CloseLimit = value;
                OnPropertyChanged(nameof(CloseLimit));
            }
        }

        /// <summary>
        /// процент открытия клапана после которого считается что он открыт.
        /// </summary>
        public double OpenLimit
        {
            get => _model.OpenLimit;
            set
            {
                _model.OpenLimit = value;
                OnPropertyChanged(nameof(OpenLimit));
            }
        }

        public bool IsEnabledCloseLimit
        {
            get => _model.IsEnabledCloseLimit;
            set
            {
                _model.IsEnabledCloseLimit = value;
                OnPropertyChanged(nameof(IsEnabledCloseLimit));
            }
        }

        public bool IsEnabledOpenLimit
        {
            get => _model.IsEnabledOpenLimit;
            set
            {
                _model.IsEnabledOpenLimit = value;
                OnPropertyChanged(nameof(IsEnabledOpenLimit));
            }
        }

        //это нельзя убибать, хотя герерик-класс-вьюмодель кеширует последний значение и при установке сравнивает их, дополнительная проверка орпеделена спецификой работы привязки с источником событий
        /// <summary>
        /// текущее состояние клапана.
        /// </summary>
        public virtual ValveStates CurrentState
        {
            get => _currentState;
            set
            {
                if (_currentState != value)
                {
                    SwitchValveState(value);
                }
            }
        }
        protected ValveStates _currentState = ValveStates.Intermediate;

        /// <summary>
        /// текущий цвет состояния клапана.
        /// </summary>
        public Color CurrentStateColor
        {
            get => _currentStateColor;
            protected set
            {
                _currentStateColor = value;
                OnPropertyChanged(nameof(CurrentStateColor));
            }
        }
        private Color _currentStateColor = Colors.Transparent;

        /// <summary>
        /// конструктор истории параметра - цвета заливки с состоянием клапана.
        /// </summary>
        /// <param name="model">модель параметра истории - цвета заливки с состоянием клапана.</param>
        public ValveStateItemViewModel(ValveStateItem model) : base(model)
        {
            _model = model ?? throw new ArgumentNullException($"{nameof(ValveStateItemViewModel)} argument {nameof(model)} is null.");
            if (MainBinding != null)
            {
                MainBinding.IsEnabledClampScale = true;
            }
            //выполняется для инициации клапана без связи
            if (UsedInEditor)
            {
                //устанавливаем слово состояния в значение по умолчанию
                _currentState = ValveStates.Closed;
                CurrentStateColor = ClosedColor;
            }
        }

        /// <summary>
        /// обработчик получения значения процентов открытия клапана и определения его состояния.
        /// </summary>
        /// <param name="pv">процент открытия клапана.</param>
        protected virtual ValveStates StateProcessing(double pv)
        {
            if (IsEnabledOpenLimit)
            {
                if (pv >= OpenLimit)
                {
                    return ValveStates.Opened;
                }
            }
            else if (pv > (((OpenLimit - CloseLimit) / 2) + CloseLimit)
                && DoubleUtil.AreClose(pv, MainBinding.Scale.Maximum))
            {
                return ValveStates.Opened;
            }
            if (IsEnabledCloseLimit)
            {
                if (pv <= CloseLimit)
                {
                    return ValveStates.Closed;
                }
            }
            else if (pv < (((OpenLimit - CloseLimit) / 2) + CloseLimit)
                && DoubleUtil.AreClose(pv, MainBinding.Scale.Minimum))
            {
                return ValveStates.Closed;
            }
            return ValveStates.Intermediate;
        }

        public override void ResetState()
        {
            _currentState = ValveStates.Closed;
            OnPropertyChanged(nameof(CurrentState));
            CurrentStateColor = ClosedColor;
        }

        protected virtual void InitState()
        {
            if (UsedInViewer && MainBinding.IsSet)
            {
                try
                {
                    var pv = MainBinding.ToDouble();
                    var state = StateProcessing(pv);
                    SwitchValveState(state);
                }
                catch { }
            }
        }

        protected virtual void SwitchValveState(ValveStates processingState)
        {
            SetValue(ref _currentState, processingState, nameof(CurrentState));
            switch (processingState)
            {
                case ValveStates.Closed:
                    CurrentStateColor = ClosedColor;
                    break;
                case ValveStates.Opened:
                    CurrentStateColor = OpenedColor;
                    break;
                case ValveStates.Intermediate:
                case ValveStates.Undefined:
                default:
                    CurrentStateColor = IntermediateColor;
                    break;
            }
        }

        /// <summary>
        /// обработчик считывания значения процентов открытия клапана.
        /// </summary>
        /// <param name="sender">отправитель.</param>
        /// <param name="args">аргументы.</param>
        protected override void MainBindingReadedHandler(object sender, Trainer.CustomEventArgs.ValueReadedEventArgs args)
        {
            try
            {
                var pv = args.ToDouble();
                CurrentState = StateProcessing(pv);
            }
            catch { }
        }
    }
}
