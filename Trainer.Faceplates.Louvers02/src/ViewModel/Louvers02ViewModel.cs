/*
 * Presents a louver-type valve faceplate by wrapping a Louvers02Faceplate model and exposing its
 * tag sources, colors and limits as notifying properties that write straight through to that
 * model. In the viewer, the constructor registers read and write bindings with the data-access
 * provider and hooks read handlers. The PV handler turns feedback into a state code and writes it
 * to the STT tag, and the STT read handler then sets CurrentState and its color. Commands come
 * from the analog MV tag or from three discrete On/Off/Stop tags; when all three discrete tags are
 * bound they take priority. Outside the viewer, every binding is clamped to fixed sample values
 * showing a closed valve, and the Init methods read current tag values once after setup and again
 * whenever the remote-mode tag changes.
 */
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using Shared.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Trainer.Alarm.Storage;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Model.ViewModel;
using Trainer.Model.Valves;
using Trainer.Pcs7Trends.ViewModel;
using Trainer.Helpers;
using Trainer.CustomEventArgs;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Faceplates.Louvers02.ViewModel
{
    /// <summary>
    /// Implements the valve-state and name message interfaces so the message view models can pull
    /// fields from this instance when AddMessage fills an alarm record.
    /// </summary>
    public sealed class Louvers02ViewModel : BaseControlProcessViewModel, IValveStateMessage, INameMessage
    {
        /// <summary>
        /// The wrapped model that every property reads and writes; the constructor guarantees it is
        /// not null, and GetModel returns it.
        /// </summary>
        private readonly Louvers02Faceplate _louvers;

        /// <summary>
        /// Starts as Intermediate until InitState, the generator branch or ResetState sets it; the
        /// CurrentState setter compares against it so the same state is not reapplied.
        /// </summary>
        private ValveStates _currentState = ValveStates.Intermediate;

        #region Конструкторы

        /// <summary>
        /// Конструктор.
        /// </summary>
        public Louvers02ViewModel(Louvers02Faceplate louvers, WeakEventsBus eventsBus) : base(louvers, eventsBus)
        {
            // A null model is rejected here because every property accessor below dereferences
            // _louvers without a check.
            _louvers = louvers ?? throw new ArgumentNullException($"{nameof(Louvers02ViewModel)} argument {nameof(louvers)} is null.");

            // Each binding is created from the source string stored in the model and subscribed so
            // that a new source chosen in the binding is written back through the matching
            // property. Only the two analog bindings, PV and MV, have scale clamping enabled.
            PVBinding = new TagBindingViewModel(PVSource)
                { IsEnabledClampScale = true }.Subscribe(source => PVSource = source);
            MVBinding = new TagBindingViewModel(MVSource)
                { IsEnabledClampScale = true }.Subscribe(source => MVSource = source);
            // The discrete bindings (state, commands, set position, errors) are created the same
            // way but without clamping.
            STTBinding = new TagBindingViewModel(STTSource).Subscribe(source => STTSource = source);
            CmdOnBinding = new TagBindingViewModel(CmdOnSource).Subscribe(source => CmdOnSource = source);
            CmdOffBinding = new TagBindingViewModel(CmdOffSource).Subscribe(source => CmdOffSource = source);
            CmdStopBinding = new TagBindingViewModel(CmdStopSource).Subscribe(source => CmdStopSource = source);
            SetBinding = new TagBindingViewModel(SetSource).Subscribe(source => SetSource = source);
            ErrorCloseBinding = new TagBindingViewModel(ErrorCloseSource).Subscribe(source => ErrorCloseSource = source);
            ErrorOpenBinding = new TagBindingViewModel(ErrorOpenSource).Subscribe(source => ErrorOpenSource = source);

            // The title is the device name with a fixed suffix, for example a Name of "L1" gives
            // "L1/Vlr".
            Title = $"{Name}/Vlr";

            // CAS mode is taken out of the inherited mode list, so this faceplate only offers the
            // remaining modes.
            ModeItems.Remove(CASMode);

            // These wrap the model's message settings; AddMessage routes each alarm record through
            // one of them according to its command type.
            ModeMessages = new ModeMessagesViewModel(_louvers.ModeMessages);
            ValveCommandMessages = new ValveCommandMessagesViewModel(_louvers.ValveCommandMessages);
            StateMessages = new ValveStateMessagesViewModel(_louvers.StateMessages);

            // Bindings are only registered and handlers only attached when running in the viewer;
            // otherwise the else branch fills in preview values instead.
            if (UsedInViewer)
            {
                #region Configuration

                // PV only gets a handler; its result is not shown directly but written to the STT
                // tag, so PV has an effect only when STT is also bound.
                if (PVBinding.IsSet)
                    PVBinding.ValueReaded += PVReadedHandler;

                // STT is read so the display follows the state tag, and it is made writable only
                // when PV is bound, because the PV handler is the one that writes the derived
                // state into it.
                if (STTBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(STTBinding.CurrentBinding);
                    if(PVBinding.IsSet)
                        ServiceContext.DataAccessProvider.AddWriteBinding(STTBinding.CurrentBinding);
                    STTBinding.ValueReaded += STTReadedHandler;
                }

                // The MV handler is attached only when the discrete command trio is incomplete;
                // with all three discrete tags bound, MV reads are not used to compute the current
                // command.
                if (MVBinding.IsSet)
                    if(CmdOnBinding.IsNotSet || CmdOffBinding.IsNotSet || CmdStopBinding.IsNotSet)
                        MVBinding.ValueReaded += MVReadedHandler;

                // The discrete commands are used as a group: all three must be bound, since
                // CommandProcessing needs all three values to decide which single command is
                // active.
                if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(CmdOnBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddReadBinding(CmdOffBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddReadBinding(CmdStopBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(CmdOnBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(CmdOffBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(CmdStopBinding.CurrentBinding);
                    CmdOnBinding.ValueReaded += CmdReadedHandler;
                    CmdOffBinding.ValueReaded += CmdReadedHandler;
                    CmdStopBinding.ValueReaded += CmdReadedHandler;
                }

                // The set-position tag is read-only here; its value only drives the command button
                // color through SwitchValveColor.
                if (SetBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(SetBinding.CurrentBinding);
                    SetBinding.ValueReaded += SetReadedHandler;
                }

                // Remote mode is both read and written; each read re-runs InitState and
                // InitCommand through RModeReadedHandler.
                if (RModeBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(RModeBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(RModeBinding.CurrentBinding);
                    RModeBinding.ValueReaded += RModeReadedHandler;
                }

                // The error tags are read-only; a read value of exactly 1 raises the corresponding
                // error flag.
                if (ErrorCloseBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(ErrorCloseBinding.CurrentBinding);
                    ErrorCloseBinding.ValueReaded += ErrorCloseReadedHandler;
                }

                if (ErrorOpenBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(ErrorOpenBinding.CurrentBinding);
                    ErrorOpenBinding.ValueReaded += ErrorOpenReadedHandler;
                }

                #endregion
            }
            else
            {
                #region For generator

                // Preview branch: every binding gets a fixed clamp value (PV and MV at their scale
                // maximum, the On command at 1, the other commands and errors at 0, manual and
                // remote mode codes) so the faceplate can be drawn without live data.
                PVBinding.SetClampValue(PVBinding.Scale.Maximum);
                MVBinding.SetClampValue(MVBinding.Scale.Maximum);
                STTBinding.SetClampValue(2);
                CmdOnBinding.SetClampValue(1);
                CmdOffBinding.SetClampValue(0);
                CmdStopBinding.SetClampValue(0);
                SetBinding.SetClampValue(0);
                ErrorCloseBinding.SetClampValue(0);
                ErrorOpenBinding.SetClampValue(0);
                MDBinding.SetClampValue(MANMode.Code);
                RModeBinding.SetClampValue(RemoteMode.Code);

                // The backing fields are assigned directly rather than through the properties, so
                // the SelectedMode setter does not write the mode tag or log a message in preview.
                _selectedMode = MANMode;
                _selectedRMode = RemoteMode;

                // The preview shows a closed valve with a Close command, the same appearance
                // ResetState restores.
                _currentState = ValveStates.Closed;
                CurrentStateColor = ClosedColor;
                CurrentStateText = ClosingText;
                _currentCommand = ValveCommands.Close;
                CurrentCommandColor = CloseCommandColor;
                CurrentCommandText = ClosingText;

                #endregion
            }

            // The trend collection is only built in the viewer; GetTrendItems includes only
            // checked PV and MV bindings.
            if (UsedInViewer)
                Trend = new Pcs7TrendCollectionViewModel(GetTrendItems());

            Variants = GetVariants();
            // SelectedVariant is null when the stored Variant matches neither of the codes
            // returned by GetVariants.
            SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);

            // These run after all bindings and handlers exist and pull the current tag values
            // once; their viewer-only parts do nothing in preview, so the preview values set above
            // remain.
            InitState();
            InitCommand();
            InitErrors();
        }

        #endregion
        #region Свойства

        /// <summary>
        /// The trends page is always allowed for this faceplate.
        /// </summary>
        public override bool IsAllowedTrendsPage => true;

        /// <summary>
        /// Привязка состояния.
        /// </summary>
        public TagBindingViewModel STTBinding { get; set; }

        /// <summary>
        /// Источник состояния.
        /// </summary>
        public string STTSource
        {
            get => _louvers.STTSource;
            set
            {
                _louvers.STTSource = value;
                OnPropertyChanged(nameof(STTSource));
            }
        }

        /// <summary>
        /// Цвет закрытого состояния
        /// </summary>
        public Color ClosedColor
        {
            get => _louvers.ClosedColor;
            set
            {
                _louvers.ClosedColor = value;
                OnPropertyChanged(nameof(ClosedColor));
            }
        }

        /// <summary>
        /// Цвет промежуточного состояния.
        /// </summary>
        public Color IntermediateColor
        {
            get => _louvers.IntermediateColor;
            set
            {
                _louvers.IntermediateColor = value;
                OnPropertyChanged(nameof(IntermediateColor));
            }
        }

        /// <summary>
        /// Цвет открытого состояния.
        /// </summary>
        public Color OpenedColor
        {
            get => _louvers.OpenedColor;
            set
            {
                _louvers.OpenedColor = value;
                OnPropertyChanged(nameof(OpenedColor));
            }
        }

        /// <summary>
        /// Установленная (верхняя) граница закрытого состояния.
        /// </summary>
        public double CloseLimit
        {
            // Upper bound of the closed range; StateProcessing uses it as the closed threshold
            // when IsEnabledCloseLimit is true, and always as one end of the midpoint calculation.
            get => _louvers.CloseLimit;
            set
            {
                _louvers.CloseLimit = value;
                OnPropertyChanged(nameof(CloseLimit));
            }
        }

        /// <summary>
        /// Установленная (нижняя) граница открытого состояния.
        /// </summary>
        public double OpenLimit
        {
            // Lower bound of the opened range; StateProcessing uses it as the opened threshold
            // when IsEnabledOpenLimit is true, and always as the other end of the midpoint
            // calculation.
            get => _louvers.OpenLimit;
            set
            {
                _louvers.OpenLimit = value;
                OnPropertyChanged(nameof(OpenLimit));
            }
        }

        /// <summary>
        /// Состояние параметра верхнего положения.
        /// </summary>
        public bool IsEnabledCloseLimit
        {
            // When false, StateProcessing reports Closed only if PV is close to the PV scale
            // minimum and below the midpoint of the limits.
            get => _louvers.IsEnabledCloseLimit;
            set
            {
                _louvers.IsEnabledCloseLimit = value;
                OnPropertyChanged(nameof(IsEnabledCloseLimit));
            }
        }

        /// <summary>
        /// Состояние параметра нижнего положения.
        /// </summary>
        public bool IsEnabledOpenLimit
        {
            // When false, StateProcessing reports Opened only if PV is close to the PV scale
            // maximum and above the midpoint of the limits.
            get => _louvers.IsEnabledOpenLimit;
            set
            {
                _louvers.IsEnabledOpenLimit = value;
                OnPropertyChanged(nameof(IsEnabledOpenLimit));
            }
        }

        /// <summary>
        /// Привязка команды "Открыть".
        /// </summary>
        public TagBindingViewModel CmdOnBinding { get; set; }

        /// <summary>
        /// Источник команды "Открыть".
        /// </summary>
        public string CmdOnSource
        {
            get => _louvers.CmdOnSource;
            set
            {
                _louvers.CmdOnSource = value;
                OnPropertyChanged(nameof(CmdOnSource));
            }
        }

        /// <summary>
        /// Привязка команды "Закрыть".
        /// </summary>
        public TagBindingViewModel CmdOffBinding { get; set; }

        /// <summary>
        /// Источник команды "Закрыть".
        /// </summary>
        public string CmdOffSource
        {
            get => _louvers.CmdOffSource;
            set
            {
                _louvers.CmdOffSource = value;
                OnPropertyChanged(nameof(CmdOffSource));
            }
        }

        /// <summary>
        /// Привязка команды "Стоп".
        /// </summary>
        public TagBindingViewModel CmdStopBinding { get; set; }

        /// <summary>
        /// Источник команды "Стоп".
        /// </summary>
        public string CmdStopSource
        {
            get => _louvers.CmdStopSource;
            set
            {
                _louvers.CmdStopSource = value;
                OnPropertyChanged(nameof(CmdStopSource));
            }
        }

        /// <summary>
        /// Привязка состояния установленного положения.
        /// </summary>
        public TagBindingViewModel SetBinding { get; set; }

        /// <summary>
        /// Привязка ошибки закрытия.
        /// </summary>
        public TagBindingViewModel ErrorCloseBinding { get; set; }

        /// <summary>
        /// Привязка ошибки открытия.
        /// </summary>
        public TagBindingViewModel ErrorOpenBinding { get; set; }

        /// <summary>
        /// Источник состояния установленного положения.
        /// </summary>
        public string SetSource
        {
            get => _louvers.SetSource;
            set
            {
                _louvers.SetSource = value;
                OnPropertyChanged(nameof(SetSource));
            }
        }

        /// <summary>
        /// Источник ошибки закрытия.
        /// </summary>
        public string ErrorCloseSource
        {
            get => _louvers.ErrorCloseSource;
            set
            {
                _louvers.ErrorCloseSource = value;
                OnPropertyChanged(nameof(ErrorCloseSource));
            }
        }

        /// <summary>
        /// Источник ошибки открытия.
        /// </summary>
        public string ErrorOpenSource
        {
            get => _louvers.ErrorOpenSource;
            set
            {
                _louvers.ErrorOpenSource = value;
                OnPropertyChanged(nameof(ErrorOpenSource));
            }
        }

        /// <summary>
        /// Changing the mode writes the new mode code to the MD tag and optionally logs it; the
        /// change is ignored when the mode is locked or the same mode is chosen again.
        /// </summary>
        public override TextDiscreteStateViewModel SelectedMode
        {
            get => _selectedMode;
            set
            {
                // The inequality check keeps a reselection of the current mode from rewriting the
                // tag or adding a duplicate log entry.
                if (IsModeChangable && value != _selectedMode)
                {
                    SetValue(ref _selectedMode, value);

                    // The null guard matters because the setter accepts any value, and a null mode
                    // has no code to write.
                    if (MDBinding.IsSet && _selectedMode != null)
                    {
                        ServiceContext.DataAccessProvider.Write(MDBinding.CurrentBinding, _selectedMode.Code);
                        if (IsEnabledAlarmsLog)
                            AddMessage(ControlCommandTypes.ChangeMode, _selectedMode.Code, DateTime.Now.Ticks, MDBinding);
                    }

                    // The two mode flags are derived from SelectedMode, so they are re-raised
                    // after every accepted change.
                    OnPropertyChanged(nameof(IsManModeSelected));
                    OnPropertyChanged(nameof(IsAutoModeSelected));
                }
            }
        }

        /// <summary>
        /// Текущее состояние клапана.
        /// </summary>
        public ValveStates CurrentState
        {
            // Reading returns the stored state; setting it applies the state only when it differs
            // from the stored one.
            get => _currentState;
            set
            {
                // Going through SwitchValveState keeps the state field and the state color updated
                // together.
                if (_currentState != value) 
                    SwitchValveState(value);
            }
        }

        /// <summary>
        /// Set only by InitErrors and ErrorCloseReadedHandler: true exactly when the tag value is
        /// 1, so 0 and any other integer, such as 2, give false.
        /// </summary>
        private bool _hasErrorClose;
        /// <summary>
        /// Ошибка закрытия.
        /// </summary>
        public bool HasErrorClose
        {
            get => _hasErrorClose;
            private set
            {
                _hasErrorClose = value;
                OnPropertyChanged(nameof(HasErrorClose));
            }
        }

        /// <summary>
        /// Set only by InitErrors and ErrorOpenReadedHandler with the same exact-1 rule as the
        /// close error.
        /// </summary>
        private bool _hasErrorOpen;
        /// <summary>
        /// Ошибка открытия.
        /// </summary>
        public bool HasErrorOpen
        {
            get => _hasErrorOpen;
            private set
            {
                _hasErrorOpen = value;
                OnPropertyChanged(nameof(HasErrorOpen));
            }
        }

        /// <summary>
        /// Модель для сообщений в ленте сообщений при изменении режима.
        /// </summary>
        public ModeMessagesViewModel ModeMessages { get; }

        /// <summary>
        /// Модель для сообщений в ленте сообщений при подаче управляющей команды.
        /// </summary>
        public ValveCommandMessagesViewModel ValveCommandMessages { get; }

        /// <summary>
        /// Модель для сообщений в ленте сообщений при переходе состояния" клапана.
        /// </summary>
        public ValveStateMessagesViewModel StateMessages { get; }

        /// <summary>
        /// Ширина лампы.
        /// </summary>
        public double ItemWidth
        {
            // Width and height are stored in the model's ItemSize and exposed separately so each
            // can be edited and bound on its own.
            get => _louvers.ItemSize.Width;
            set
            {
                _louvers.ItemSize.Width = value;
                OnPropertyChanged(nameof(ItemWidth));
            }
        }

        /// <summary>
        /// Высота лампы.
        /// </summary>
        public double ItemHeight
        {
            get => _louvers.ItemSize.Height;
            set
            {
                _louvers.ItemSize.Height = value;
                OnPropertyChanged(nameof(ItemHeight));
            }
        }

        /// <summary>
        /// Marks this view model as the Louvers 02 faceplate for code that branches on the
        /// inherited flag.
        /// </summary>
        public override bool IsLouvers02 => true;

        #endregion Свойства

        #region Вживление чужого кода.

        //Замена обработчика клика по устройству
        protected override void ExecuteChangeModeCommand(object parameter)
        {
            // Only acts in the viewer: it first closes any open change panels, then opens the
            // valve-specific mode panel in place of the inherited behavior.
            if (UsedInViewer)
            {
                CloseAllChangePanels();
                ChangeMode = new ValveChangeModeViewModel(this);
            }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Конвертер значения ОС в состояние арматуры.
        /// </summary>
        /// <param name="pv">Обратная связь.</param>
        /// <returns></returns>
        private ValveStates StateProcessing(double pv)
        {
            // The midpoint lies between the two limits, for example CloseLimit 10 and OpenLimit 90
            // give 10 + 80 / 2 = 50. It is used only in the branches for disabled limits.
            double middle = (OpenLimit - CloseLimit) / 2 + CloseLimit;
            // Opened is tested before Closed, so if the limits overlap and both match, Opened
            // wins. With OpenLimit 90 enabled, a PV of 95 gives Opened.
            if (IsEnabledOpenLimit)
            {
                if (pv >= OpenLimit)
                    return ValveStates.Opened;
            }
            else
            {
                // With the open limit disabled, PV must be close to the scale maximum, for example
                // 100 on a 0..100 scale; a PV of 95 does not count as open.
                if (pv > middle && DoubleUtil.AreClose(pv, PVBinding.Scale.Maximum))
                    return ValveStates.Opened;
            }

            // With CloseLimit 10 enabled, a PV of 5 gives Closed; a PV of 50 matches neither test
            // and falls through to Intermediate.
            if (IsEnabledCloseLimit)
            {
                if (pv <= CloseLimit)
                    return ValveStates.Closed;
            }
            else
            {
                if (pv < middle && DoubleUtil.AreClose(pv, PVBinding.Scale.Minimum))
                    return ValveStates.Closed;
            }

            return ValveStates.Intermediate;
        }
        
        /// <summary>
        /// Конвертер значения УС в команду арматуре.
        /// </summary>
        /// <param name="mv">Управляющее воздействие.</param>
        /// <returns></returns>
        private ValveCommands CommandProcessing(double mv)
        {
            // The MV midpoint is the center of the MV scale, for example 50 on 0..100. The same
            // value is written for Stop in WriteValveCommand, so a written Stop reads back as
            // Stop.
            double middle = (MVBinding.Scale.Maximum - MVBinding.Scale.Minimum) / 2 + MVBinding.Scale.Minimum;
            // On a 0..100 scale, an MV of 50 gives Stop, 100 gives Open, 0 gives Close, and any
            // other value, such as 30, gives NoCommand.
            if (DoubleUtil.AreClose(mv, middle))
                return ValveCommands.Stop;

            if (mv > middle && DoubleUtil.AreClose(mv, MVBinding.Scale.Maximum))
                return ValveCommands.Open;

            if (mv < middle && DoubleUtil.AreClose(mv, MVBinding.Scale.Minimum))
                return ValveCommands.Close;

            return ValveCommands.NoCommand;
        }

        /// <summary>
        /// Конвертер дискретных команд в команду арматуре.
        /// </summary>
        /// <returns></returns>
        private ValveCommands CommandProcessing(int cmdOn, int cmdOff, int cmdStop)
        {
            // Each input is reduced to 0 or 1, so any positive value counts as active and zero or
            // negative as inactive. For example (5, 0, -1) becomes (1, 0, 0).
            cmdOn = cmdOn > 0 ? 1 : 0;
            cmdOff = cmdOff > 0 ? 1 : 0;
            cmdStop = cmdStop > 0 ? 1 : 0;
            // A command is reported only when exactly one flag is active: (1,0,0) gives Open,
            // while (1,1,0) or (0,0,0) gives NoCommand.
            if (cmdOn + cmdOff + cmdStop == 1)
            {
                if (cmdOn == 1)
                    return ValveCommands.Open;
                if (cmdOff == 1)
                    return ValveCommands.Close;
                if (cmdStop == 1)
                    return ValveCommands.Stop;
            }

            return ValveCommands.NoCommand;
        }

        /// <summary>
        /// Установка состояния арматуры.
        /// </summary>
        /// <param name="processingState"></param>
        private void SwitchValveState(ValveStates processingState)
        {
            // The state field and its change notification are always updated, but the color is
            // only updated outside detach mode, so in detach mode the previous color is kept.
            SetValue(ref _currentState, processingState, nameof(CurrentState));

            if (!IsDetachModeSelected)
            {
                // A code outside the three handled states leaves the color unchanged.
                switch (processingState)
                {
                    case ValveStates.Closed: // Клапан закрыт.
                        CurrentStateColor = ClosedColor;
                        break;

                    case ValveStates.Intermediate: // Клапан в промежутке.
                        CurrentStateColor = IntermediateColor;
                        break;

                    case ValveStates.Opened: // Клапан открыт.
                        CurrentStateColor = OpenedColor;
                        break;
                }
            }
        }

        /// <summary>
        /// Установка команды арматуре.
        /// </summary>
        /// <param name="processingCommand"></param>
        protected override void SwitchValveCommand(ValveCommands processingCommand)
        {
            // Only the command text follows the command here; the button color is driven
            // separately by the set-position tag through SwitchValveColor, and NoCommand keeps the
            // previous text.
            SetValue(ref _currentCommand, processingCommand, nameof(CurrentCommand));

            switch (processingCommand)
            {
                case ValveCommands.Close:
                    CurrentCommandText = ClosingText;
                    break;
                case ValveCommands.Open:
                    CurrentCommandText = OpeningText;
                    break;
                case ValveCommands.Stop:
                    CurrentCommandText = StoppingText;
                    break;
            }
        }

        /// <summary>
        /// Установка цвета кнопки для команды арматуру.
        /// </summary>
        /// <param name="processingStateCommand"></param>
        private void SwitchValveColor(ValveStates processingStateCommand)
        {
            // Maps the set-position state to the command button color (closed to Close,
            // intermediate to Stop, opened to Open) and leaves the color unchanged in detach mode
            // or for any other code.
            if (!IsDetachModeSelected)
            {
                switch (processingStateCommand)
                {
                    case ValveStates.Closed:
                        CurrentCommandColor = CloseCommandColor;
                        return;
                    case ValveStates.Intermediate:
                        CurrentCommandColor = StopCommandColor;
                        return;
                    case ValveStates.Opened:
                        CurrentCommandColor = OpenCommandColor;
                        break;
                }
            }
        }

        /// <summary>
        /// Установка состояния клапана.
        /// </summary>
        protected override void InitState()
        {
            // The base initialization runs first, then the STT code is applied through
            // SwitchValveState directly rather than the CurrentState setter, so the color is
            // reapplied even when the code equals the stored state.
            base.InitState();

            // Состояние клапана.
            if (UsedInViewer && STTBinding.IsSet)
            {
                // A failed read or conversion is swallowed, leaving the state and color as they
                // were.
                try
                {
                    int code = STTBinding.ToInt();
                    SwitchValveState((ValveStates)code);
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Установка команды арматуре.
        /// </summary>
        protected override void InitCommand()
        {
            // Command sources follow the same priority as the constructor: MV is used only when
            // the discrete trio is incomplete, and the trio is used when all three tags are bound.
            base.InitCommand();

            // Команда арматуре.
            if (UsedInViewer)
            {
                if (MVBinding.IsSet)
                {
                    if(CmdOnBinding.IsNotSet || CmdOffBinding.IsNotSet || CmdStopBinding.IsNotSet)
                    {
                        try
                        {
                            var mv = MVBinding.ToDouble();
                            var command = CommandProcessing(mv);
                            SwitchValveCommand(command);
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }

                if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                {
                    try
                    {
                        var cmdOn = CmdOnBinding.ToInt();
                        var cmdOff = CmdOffBinding.ToInt();
                        var cmdStop = CmdStopBinding.ToInt();
                        var command = CommandProcessing(cmdOn, cmdOff, cmdStop);
                        SwitchValveCommand(command);
                    }
                    catch
                    {
                        // ignored
                    }
                }

                // The set-position tag is read once here so the command button color is correct
                // before the first change event arrives.
                if (SetBinding.IsSet)
                {
                    try
                    {
                        var code = SetBinding.ToInt();
                        SwitchValveColor((ValveStates)code);
                    }
                    catch
                    {
                        // ignored
                    }
                }

                // Режим.
                if (RModeBinding.IsSet)
                {
                    // Applies the current remote-mode code; a failed read leaves the remote mode
                    // unchanged.
                    try
                    {
                        int code = RModeBinding.ToInt();
                        RModeProcessing(code);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Установка ошибок.
        /// </summary>
        private void InitErrors()
        {
            // Reads both error tags once at startup; each tag is read independently, so a failure
            // on one does not stop the other from being read.
            if (UsedInViewer)
            {
                if (ErrorCloseBinding.IsSet)
                {
                    try
                    {
                        var val = ErrorCloseBinding.ToInt();
                        HasErrorClose = val == 1;
                    }
                    catch
                    {
                        // ignored
                    }
                }

                if (ErrorOpenBinding.IsSet)
                {
                    try
                    {
                        var val = ErrorOpenBinding.ToInt();
                        HasErrorOpen = val == 1;
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Обработчик команды при первоначальном выставлении узла.
        /// </summary>
        private ValveCommands CmdBindingProcessing()
        {
            // Reads the current values of all three discrete tags, not just the one that changed,
            // so a change in any single tag re-evaluates the whole combination.
            if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
            {
                try
                {
                    var cmdOn = CmdOnBinding.ToInt();
                    var cmdOff = CmdOffBinding.ToInt();
                    var cmdStop = CmdStopBinding.ToInt();
                    return CommandProcessing(cmdOn, cmdOff, cmdStop);
                }
                catch
                {
                    // ignored
                }
            }

            // Returned when the trio is incomplete or any read fails.
            return ValveCommands.NoCommand;
        }

        /// <summary>
        /// Подача команды арматуре.
        /// </summary>
        /// <param name="command"></param>
        public override void WriteValveCommand(ValveCommands command)
        {
            // Вызов для управления из контекстного меню.
            CurrentCommand = command;

            // CurrentCommand is assigned before any tag write, so the display shows the requested
            // command right away. Each command is then written to MV (if bound) and to the
            // discrete trio (if complete), so both command paths are kept in step.
            switch (command)
            {
                case ValveCommands.Open:
                    // Open writes the MV scale maximum, which CommandProcessing maps back to Open.
                    if (MVBinding.IsSet)
                        ServiceContext.DataAccessProvider.Write(MVBinding.CurrentBinding, MVBinding.Scale.Maximum);
                    if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                    {
                        // The other two flags are cleared before the active one is set, so these
                        // writes never leave two flags at 1, which the discrete decoder would
                        // treat as NoCommand.
                        ServiceContext.DataAccessProvider.Write(CmdOffBinding.CurrentBinding, 0);
                        ServiceContext.DataAccessProvider.Write(CmdStopBinding.CurrentBinding, 0);
                        ServiceContext.DataAccessProvider.Write(CmdOnBinding.CurrentBinding, 1);
                    }

                    // Команда.
                    if (IsEnabledAlarmsLog)
                    {
                        // Only one log entry is added per command: the MV write when MV is bound,
                        // otherwise the discrete write.
                        if (MVBinding.IsSet)
                            AddMessage(ControlCommandTypes.ControlActionCommand, MVBinding.Scale.Maximum, DateTime.Now.Ticks, MVBinding);
                        else
                        {
                            if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                                AddMessage(ControlCommandTypes.ControlActionCommandOn, 1, DateTime.Now.Ticks, CmdOnBinding);
                        }
                    }
                    break;
                case ValveCommands.Close:
                    // Close writes the MV scale minimum, which CommandProcessing maps back to
                    // Close.
                    if (MVBinding.IsSet)
                        ServiceContext.DataAccessProvider.Write(MVBinding.CurrentBinding, MVBinding.Scale.Minimum);
                    if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                    {
                        // As with Open, the inactive flags are cleared before the Off flag is set
                        // to 1.
                        ServiceContext.DataAccessProvider.Write(CmdOnBinding.CurrentBinding, 0);
                        ServiceContext.DataAccessProvider.Write(CmdStopBinding.CurrentBinding, 0);
                        ServiceContext.DataAccessProvider.Write(CmdOffBinding.CurrentBinding, 1);
                    }

                    // Команда.
                    if (IsEnabledAlarmsLog)
                    {
                        // The log entry again prefers MV, falling back to the Off tag only when MV
                        // is unbound.
                        if (MVBinding.IsSet)
                            AddMessage(ControlCommandTypes.ControlActionCommand, MVBinding.Scale.Minimum, DateTime.Now.Ticks, MVBinding);
                        else
                        {
                            if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                                AddMessage(ControlCommandTypes.ControlActionCommandOff, 1, DateTime.Now.Ticks, CmdOffBinding);
                        }
                    }
                    break;
                case ValveCommands.Stop:
                    // Stop writes the MV scale midpoint, for example 50 on a 0..100 scale, which
                    // CommandProcessing maps back to Stop.
                    var middle = (MVBinding.Scale.Maximum - MVBinding.Scale.Minimum) / 2 + MVBinding.Scale.Minimum;
                    if (MVBinding.IsSet)
                        ServiceContext.DataAccessProvider.Write(MVBinding.CurrentBinding, middle);
                    if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                    {
                        // On and Off are cleared before Stop is set, keeping exactly one flag at
                        // 1.
                        ServiceContext.DataAccessProvider.Write(CmdOnBinding.CurrentBinding, 0);
                        ServiceContext.DataAccessProvider.Write(CmdOffBinding.CurrentBinding, 0);
                        ServiceContext.DataAccessProvider.Write(CmdStopBinding.CurrentBinding, 1);
                    }

                    // Команда.
                    if (IsEnabledAlarmsLog)
                    {
                        // The logged MV value is the same midpoint that was written to the tag.
                        if (MVBinding.IsSet)
                            AddMessage(ControlCommandTypes.ControlActionCommand, middle, DateTime.Now.Ticks, MVBinding);
                        else
                        {
                            if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                                AddMessage(ControlCommandTypes.ControlActionCommandStop, 1, DateTime.Now.Ticks, CmdStopBinding);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Сброс устройства.
        /// </summary>
        public override void ResetState()
        {
            // After the base reset, the remote mode is restored, both error flags are cleared, and
            // the valve is returned to the same closed appearance used in preview.
            base.ResetState();

            SetValue(ref _selectedRMode, RemoteMode, nameof(SelectedRMode));
            HasErrorClose = false;
            HasErrorOpen = false;
            _currentState = ValveStates.Closed;
            CurrentStateColor = ClosedColor;
            CurrentStateText = ClosingText;
            _currentCommand = ValveCommands.Close;
            CurrentCommandColor = CloseCommandColor;
            CurrentCommandText = ClosingText;
        }

        protected override void AddMessage(ControlCommandTypes controlCommandType, IComparable value, long tripTicks, TagBindingViewModel binding)
        {
            // Every record starts from a blank message for the binding; its action value is the
            // given value formatted in the binding's engineering units.
            var alarm = CreateBlankMessage(tripTicks, binding);
            alarm.ActionValue = binding.ToEUFormattedString(value);
            // The command type selects which message model fills the record, and all four
            // control-action types share the valve command messages. A type not listed gets a
            // default text such as "Power = 1".
            switch (controlCommandType)
            {
                case ControlCommandTypes.ChangeMode:
                    ModeMessages.MessageConfigure(alarm, this);
                    break;
                case ControlCommandTypes.ControlActionCommand:
                case ControlCommandTypes.ControlActionCommandOn:
                case ControlCommandTypes.ControlActionCommandOff:
                case ControlCommandTypes.ControlActionCommandStop:
                    ValveCommandMessages.MessageConfigure(alarm, this);
                    break;
                case ControlCommandTypes.ValveState:
                    StateMessages.MessageConfigure(alarm, this);
                    break;
                case ControlCommandTypes.Block:
                    // Block and Power messages cast this instance to the matching message
                    // interface before configuring the record.
                    BlockCommandMessages.MessageConfigure(alarm, (IBlockCommandMessage)this);
                    break;
                case ControlCommandTypes.Power:
                    PowerMessages.MessageConfigure(alarm, (IPowerMessage)this);
                    break;
                default:
                    alarm.SetDefault($"{controlCommandType} = {value}");
                    break;
            }

            // The record is stored on every path, including the default case.
            AmbientContext.AlarmStorageContext.Storage.Add(alarm);
        }

        /// <summary>
        /// Заполнение списка переменных для формирования тренда.
        /// </summary>
        /// <returns>Отображающиеся на тренде переменные.</returns>
        public override List<Pcs7Trend> GetTrendItems()
        {
            // The list contains only bindings that are checked and have a scale, so it can be
            // empty. PV and MV each use a fixed trend color and the device Description as their
            // label.
            List<Pcs7Trend> sources = new List<Pcs7Trend>();

            if (PVBinding.IsChecked && PVBinding.Scale != null)
            {
                var pvSource = new Pcs7Trend(PVBinding.CurrentBinding, Description,
                    (Color) ColorConverter.ConvertFromString("#00d4cd"));
                sources.Add(pvSource);
            }

            if (MVBinding.IsChecked && MVBinding.Scale != null)
            {
                var mvSource = new Pcs7Trend(MVBinding.CurrentBinding, Description,
                    (Color) ColorConverter.ConvertFromString("#ffc74e"));
                sources.Add(mvSource);
            }

            return sources;
        }

        public override string ToString()
        {
            // A fixed display name for this faceplate type.
            return "Louvers 02";
        }

        #endregion

        #region Обработчики событий

        /// <summary>
        /// PV does not change the display directly: the derived state code goes to the STT tag, and
        /// STTReadedHandler applies it. Conversion errors are swallowed.
        /// </summary>
        private void PVReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                var pv = args.ToDouble();
                var processingState = StateProcessing(pv);//конвертер
                if (STTBinding.IsSet)
                    ServiceContext.DataAccessProvider.Write(STTBinding.CurrentBinding, (int)processingState);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Each STT read event updates CurrentState (a no-op if unchanged) and, when logging is
        /// enabled, adds a state message even if the state did not change.
        /// </summary>
        private void STTReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                var processingState = args.ToInt();
                CurrentState = (ValveStates)processingState;

                if (IsEnabledAlarmsLog)
                    AddMessage(ControlCommandTypes.ValveState, processingState, args.Ticks, STTBinding);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Attached only when the discrete trio is incomplete; an MV value that is not at the scale
        /// minimum, midpoint or maximum becomes NoCommand.
        /// </summary>
        private void MVReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                var mv = args.ToDouble();
                // Вызов при первоначальном выставлении
                CurrentCommand = CommandProcessing(mv);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// All three discrete command tags share this handler, and it recomputes the command from
        /// all three current values through CmdBindingProcessing.
        /// </summary>
        private void CmdReadedHandler(object sender, ValueReadedEventArgs args)
        {
            // Вызов при первоначальном выставлении
            CurrentCommand = CmdBindingProcessing();
        }

        /// <summary>
        /// Converts the set-position code to a state and updates only the command button color.
        /// </summary>
        private void SetReadedHandler(object sender, ValueReadedEventArgs args)
        {
            var code = args.ToInt();
            SwitchValveColor((ValveStates)code);
        }

        /// <summary>
        /// The close error is true only when the read value is exactly 1.
        /// </summary>
        private void ErrorCloseReadedHandler(object sender, ValueReadedEventArgs args)
        {
            var val = args.ToInt();
            HasErrorClose = val == 1;
        }

        /// <summary>
        /// The open error is true only when the read value is exactly 1.
        /// </summary>
        private void ErrorOpenReadedHandler(object sender, ValueReadedEventArgs args)
        {
            var val = args.ToInt();
            HasErrorOpen = val == 1;
        }

        /// <summary>
        /// After the new remote mode is applied, state and command are re-initialized from the
        /// current tag values so the display matches the new mode. This happens even if processing
        /// the mode code failed.
        /// </summary>
        private void RModeReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                int code = args.ToInt();
                RModeProcessing(code);
            }
            catch
            {
                // ignored
            }

            InitState();
            InitCommand();
        }

        #endregion

        /// <summary>
        /// Two variants with codes 1 and 2; the constructor selects the one whose code equals the
        /// stored Variant.
        /// </summary>
        public override List<VariantViewModel> GetVariants() => new()
        {
            new VariantViewModel(1, "Обычный"),
            new VariantViewModel(2, "УПН"),
        };

        /// <summary>
        /// Returns the same model instance this view model edits, not a copy.
        /// </summary>
        public override BaseControlProcess GetModel()
        {
            return _louvers;
        }
    }
}
