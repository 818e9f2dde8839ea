/*
 * Wraps a ValveCmdStateItem so the valve's command colours, binding sources and two mode
 * selections can be bound in the UI; every settings property writes straight through to the model
 * and raises a change notification. In the viewer, three read bindings are registered: actuator
 * position, MAN/AUTO mode and Remote/Local/Detach mode. Their handlers turn incoming values into a
 * command (CommandProcessing, then SwitchValveCommand, which sets the command colour) or into a
 * selected mode instance. Choosing the detach mode paints both the state colour and the command
 * colour with DetachCommandColor. Leaving it rebuilds state and command from the live bindings
 * through InitState and InitCommand. In the editor and on ResetState, fixed defaults are applied
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

using DataAccess.CommonBinding.ViewModel;

using Shared.Utils;

using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Model.Valves;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Valves.ViewModel
{
    public abstract class ValveCmdStateItemViewModel : ValveStateItemViewModel
    {
        /// <summary>
        /// The same instance is handed to the base constructor, so the settings properties here and
        /// in the base read and write one shared model object.
        /// </summary>
        private readonly ValveCmdStateItem _model;
        /// <summary>
        /// These fields are protected so that the editor defaults and ResetState can set the
        /// command without going through SwitchValveCommand; in those paths the colour is assigned
        /// separately.
        /// </summary>
        protected ValveCommands _currentCommand;
        protected TextDiscreteStateViewModel _selectedMode;
        protected TextDiscreteStateViewModel _selectedRMode;

        /// <summary>
        /// привязка считывания позиции выполнительного механизма клапана.
        /// </summary>
        public TagBindingViewModel MVBinding { get; set; }

        /// <summary>
        /// источник для привязки считывания позиции выполнительного механизма клапана.
        /// </summary>
        public string MVSource
        {
            get => _model.MVSource;
            set
            {
                // The Subscribe callback on MVBinding also writes here, so a source edited in the
                // binding ends up in the model.
                _model.MVSource = value;
                OnPropertyChanged(nameof(MVSource));
            }
        }

        /// <summary>
        /// цвет команды открыть полностью.
        /// </summary>
        public Color OpenCommandColor
        {
            get => _model.OpenCommandColor;
            set
            {
                _model.OpenCommandColor = value;
                OnPropertyChanged(nameof(OpenCommandColor));
            }
        }

        /// <summary>
        /// цвет команды закрыть полностью.
        /// </summary>
        public Color CloseCommandColor
        {
            get => _model.CloseCommandColor;
            set
            {
                _model.CloseCommandColor = value;
                OnPropertyChanged(nameof(CloseCommandColor));
            }
        }

        /// <summary>
        /// цвет команды стоп.
        /// </summary>
        public Color StopCommandColor
        {
            get => _model.StopCommandColor;
            set
            {
                _model.StopCommandColor = value;
                OnPropertyChanged(nameof(StopCommandColor));
            }
        }

        /// <summary>
        /// цвет команды отключен из тех. процесса.
        /// </summary>
        public Color DetachCommandColor
        {
            get => _model.DetachCommandColor;
            set
            {
                _model.DetachCommandColor = value;
                OnPropertyChanged(nameof(DetachCommandColor));
            }
        }

        /// <summary>
        /// Привязка считывания режима работы задвижки МАНУАЛ/АУТО.
        /// </summary>
        public TagBindingViewModel ModeBinding { get; set; }

        /// <summary>
        /// источник для привязки считывания режима работы задвижки МАНУАЛ/АУТО.
        /// </summary>
        public string ModeSource
        {
            get => _model.ModeSource;
            set
            {
                _model.ModeSource = value;
                OnPropertyChanged(nameof(ModeSource));
            }
        }

        /// <summary>
        /// иннициализированный режим - ручной.
        /// </summary>
        public TextDiscreteStateViewModel MANMode => _model.MANMode.ViewModel;

        /// <summary>
        /// иннициализированный режим - автомат.
        /// </summary>
        public TextDiscreteStateViewModel AUTOMode => _model.AUTOMode.ViewModel;

        /// <summary>
        /// выбранное значение режима участка из списка.
        /// </summary>
        public virtual TextDiscreteStateViewModel SelectedMode
        {
            get => _selectedMode;
            set
            {
                // The guard compares references, not codes, so only the exact MANMode and AUTOMode
                // instances from the model make IsManModeSelected or IsAutoModeSelected true;
                // reassigning the current instance raises nothing.
                if (!ReferenceEquals(value, _selectedMode))
                {
                    SetValue(ref _selectedMode, value, nameof(SelectedMode));
                    // The two flags are computed properties, so they must be notified by hand
                    // whenever the selection changes.
                    OnPropertyChanged(nameof(IsManModeSelected));
                    OnPropertyChanged(nameof(IsAutoModeSelected));
                }
            }
        }

        /// <summary>
        /// выбрано ручное управление.
        /// </summary>
        public bool IsManModeSelected => ReferenceEquals(SelectedMode, MANMode);

        /// <summary>
        /// выбрано автоматическое управление.
        /// </summary>
        public bool IsAutoModeSelected => ReferenceEquals(SelectedMode, AUTOMode);

        /// <summary>
        /// список доступных режимов управления.
        /// </summary>
        public List<TextDiscreteStateViewModel> ModeItems { get; private set; }

        /// <summary>
        /// привязка считывания режима Дист/Местн/Откл.из техпроц.
        /// </summary>
        public TagBindingViewModel RModeBinding { get; set; }

        /// <summary>
        /// источник для привязки считывания режима Дист/Местн/Откл.из техпроц.
        /// </summary>
        public string RModeSource
        {
            get => _model.RModeSource;
            set
            {
                _model.RModeSource = value;
                OnPropertyChanged(nameof(RModeSource));
            }
        }

        /// <summary>
        /// иннициализированный режим - дистанционный.
        /// </summary>
        public TextDiscreteStateViewModel RemoteMode => _model.RemoteMode.ViewModel;

        /// <summary>
        /// иннициализированный режим - местный.
        /// </summary>
        public TextDiscreteStateViewModel LocalMode => _model.LocalMode.ViewModel;

        /// <summary>
        /// иннициализированный режим - отключен из тех. процесса.
        /// </summary>
        public TextDiscreteStateViewModel DetachMode => _model.DetachMode.ViewModel;

        /// <summary>
        /// выбранное значение Дист/Местн/Откл.из техпроц.
        /// </summary>
        public virtual TextDiscreteStateViewModel SelectedRMode
        {
            get => _selectedRMode;
            set
            {
                if (!ReferenceEquals(value, _selectedRMode))
                {
                    SetValue(ref _selectedRMode, value, nameof(SelectedRMode));
                    OnPropertyChanged(nameof(IsRemoteModeSelected));
                    OnPropertyChanged(nameof(IsLocalModeSelected));
                    OnPropertyChanged(nameof(IsDetachModeSelected));
                    // While detached, SwitchValveState and SwitchValveCommand still store the
                    // state and command but skip their colour updates, so the detach colour set
                    // here stays visible.
                    if (IsDetachModeSelected)
                    {
                        CurrentStateColor = DetachCommandColor;
                        CurrentCommandColor = DetachCommandColor;
                    }
                    else
                    {
                        //иньициализируем состояние и команду
                        InitState();
                        // Both calls act only in the viewer with their binding set; otherwise the
                        // colours keep whatever they had before, including the detach colour.
                        InitCommand();
                    }
                }
            }
        }
        /// <summary>
        /// выбран дистанционный режим.
        /// </summary>
        public bool IsRemoteModeSelected => ReferenceEquals(SelectedRMode, RemoteMode);

        /// <summary>
        /// выбран местный режим.
        /// </summary>
        public bool IsLocalModeSelected => ReferenceEquals(SelectedRMode, LocalMode);

        /// <summary>
        /// выбрано отключен из тех. процесса режим.
        /// </summary>
        public bool IsDetachModeSelected => ReferenceEquals(SelectedRMode, DetachMode);

        /// <summary>
        /// список доступных режимов управления.
        /// </summary>
        public List<TextDiscreteStateViewModel> RModeItems { get; private set; }

        /// <summary>
        /// текущая команда для клапана.
        /// </summary>
        public ValveCommands CurrentCommand
        {
            get => _currentCommand;
            set
            {
                // An unchanged command is not reprocessed here, so its colour is not refreshed;
                // InitCommand calls SwitchValveCommand directly to force a refresh, for example
                // after leaving the detach mode.
                if (_currentCommand != value)
                {
                    SwitchValveCommand(value);
                }
            }
        }

        /// <summary>
        /// текущий цвет команды для клапана.
        /// </summary>
        public Color CurrentCommandColor
        {
            get => _currentCommandColor;
            protected set
            {
                _currentCommandColor = value;
                OnPropertyChanged(nameof(CurrentCommandColor));
            }
        }
        /// <summary>
        /// Stays transparent until a command is processed or the editor defaults assign the stop
        /// colour.
        /// </summary>
        protected Color _currentCommandColor = Colors.Transparent;

        /// <summary>
        /// конструктор истории параметра - цвета заливки с состоянием клапана.
        /// </summary>
        /// <param name="model">модель параметра истории - цвета заливки с состоянием клапана.</param>
        public ValveCmdStateItemViewModel(ValveCmdStateItem model) : base(model)
        {
            _model = model ?? throw new ArgumentNullException($"{nameof(ValveCmdStateItemViewModel)} argument {nameof(model)} is null.");
            // The lists are built only after _model is assigned, because MANMode and the other
            // mode properties read the model.
            ModeItems = new List<TextDiscreteStateViewModel>() { MANMode, AUTOMode };
            RModeItems = new List<TextDiscreteStateViewModel>() { RemoteMode, LocalMode, DetachMode };
            // Each Subscribe callback copies a source string changed in the binding back into the
            // matching model property.
            MVBinding = new TagBindingViewModel(MVSource) { IsEnabledClampScale = true }
                .Subscribe((string source) => MVSource = source);
            ModeBinding = new TagBindingViewModel(ModeSource)
                .Subscribe((string source) => ModeSource = source);
            RModeBinding = new TagBindingViewModel(RModeSource)
                .Subscribe((string source) => RModeSource = source);

            // Only bindings that are set are registered, and a handler is attached only to those
            // same bindings.
            if (UsedInViewer)
            {
                if (MVBinding.IsSet)
                {
                    DataAccess.Service.ServiceContext.DataAccessProvider.AddReadBinding(MVBinding.CurrentBinding);
                    MVBinding.ValueReaded += MVBindingReadedHandler;
                }
                if (ModeBinding.IsSet)
                {
                    DataAccess.Service.ServiceContext.DataAccessProvider.AddReadBinding(ModeBinding.CurrentBinding);
                    ModeBinding.ValueReaded += ModeBindingReadedHandler;
                }
                if (RModeBinding.IsSet)
                {
                    DataAccess.Service.ServiceContext.DataAccessProvider.AddReadBinding(RModeBinding.CurrentBinding);
                    RModeBinding.ValueReaded += RModeBindingReadedHandler;
                }
            }
            //выполняется для инициации клапана без связи
            if (UsedInEditor)
            {
                //устанавливаем слово состояния в значение по умолчанию
                _currentCommand = ValveCommands.Undefined;
                CurrentCommandColor = StopCommandColor;
                SelectedMode = MANMode;
                SelectedRMode = RemoteMode;
            }
        }

        /// <summary>
        /// Maps the actuator position to a command using the midpoint of MVBinding's scale, mid =
        /// (Max - Min) / 2 + Min. With a 0..100 scale: 50 gives Stop, 100 gives Open, 0 gives
        /// Close, and any value such as 30 gives Undefined. Only positions close to the midpoint or
        /// to one of the ends produce a command.
        /// </summary>
        protected virtual ValveCommands CommandProcessing(double mv)
        {
            if (DoubleUtil.AreClose(mv, (((MVBinding.Scale.Maximum - MVBinding.Scale.Minimum) / 2) + MVBinding.Scale.Minimum)))
            {
                return ValveCommands.Stop;
            }
            if (mv > ((MVBinding.Scale.Maximum - MVBinding.Scale.Minimum) / 2 + MVBinding.Scale.Minimum)
                && DoubleUtil.AreClose(mv, MVBinding.Scale.Maximum))
            {
                return ValveCommands.Open;
            }
            if (mv < ((MVBinding.Scale.Maximum - MVBinding.Scale.Minimum) / 2 + MVBinding.Scale.Minimum)
                && DoubleUtil.AreClose(mv, MVBinding.Scale.Minimum))
            {
                return ValveCommands.Close;
            }
            return ValveCommands.Undefined;
        }

        /// <summary>
        /// The base call resets the state to Closed with ClosedColor. If the detach mode was
        /// selected, setting RemoteMode below runs InitState and InitCommand, which in the viewer
        /// can replace that reset with live values.
        /// </summary>
        public override void ResetState()
        {
            base.ResetState();
            //устанавливаем слово состояния в значение по умолчанию
            _currentCommand = ValveCommands.Undefined;
            CurrentCommandColor = StopCommandColor;
            SelectedMode = MANMode;
            SelectedRMode = RemoteMode;
        }

        /// <summary>
        /// Метод иннициализации команды для клапана в зависимости от значения обратной связи положения ИМ.
        /// </summary>
        protected void InitCommand()
        {
            // If the value cannot be read or converted, the exception is swallowed and the command
            // and its colour stay as they were.
            if (UsedInViewer && MVBinding.IsSet)
            {
                try
                {
                    var mv = MVBinding.ToDouble();
                    var command = CommandProcessing(mv);
                    SwitchValveCommand(command);
                }
                catch { }
            }
        }

        //product specific case for switch on Intermediate and Open states and signaling attachment to tp
        protected override void SwitchValveState(ValveStates processingState)
        {
            // Same as the base version, except that colours are left alone while detached; the
            // state itself is still stored, so CurrentState keeps following the position.
            SetValue(ref _currentState, processingState, nameof(CurrentState));
            if (!IsDetachModeSelected)
            {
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
        }

        /// <summary>
        /// Undefined has no case of its own and falls to the default branch, so it shows
        /// StopCommandColor just like Stop.
        /// </summary>
        protected virtual void SwitchValveCommand(ValveCommands processingCommand)
        {
            SetValue(ref _currentCommand, processingCommand, nameof(CurrentCommand));
            if (!IsDetachModeSelected)
            {
                switch (processingCommand)
                {
                    case ValveCommands.Close:
                        CurrentCommandColor = CloseCommandColor;
                        break;
                    case ValveCommands.Open:
                        CurrentCommandColor = OpenCommandColor;
                        break;
                    case ValveCommands.Stop:
                    default:
                        CurrentCommandColor = StopCommandColor;
                        break;
                }
            }
        }

        protected virtual void MVBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                var mv = args.ToDouble();
                // Goes through the CurrentCommand setter, so a reading that yields the same
                // command again does not repaint its colour.
                CurrentCommand = CommandProcessing(mv);
            }
            catch { }
        }

        private void ModeBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                // The code is compared with MANMode first, so if both modes share a code, MAN
                // wins; a code that matches neither leaves the selection unchanged.
                var mode = args.ToInt();
                if (mode == MANMode.Code)
                {
                    SelectedMode = MANMode;
                }
                else if (mode == AUTOMode.Code)
                {
                    SelectedMode = AUTOMode;
                }
            }
            catch { }
        }

        private void RModeBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                // Checked in the order Remote, Local, Detach; an unknown code keeps the current
                // selection. Selecting Detach triggers the colour override in SelectedRMode.
                var mode = args.ToInt();
                if (mode == RemoteMode.Code)
                {
                    SelectedRMode = RemoteMode;
                }
                else if (mode == LocalMode.Code)
                {
                    SelectedRMode = LocalMode;
                }
                else if (mode == DetachMode.Code)
                {
                    SelectedRMode = DetachMode;
                }
            }
            catch { }
        }
    }
}
