/*
 * View model for a pulse-valve faceplate that wraps a PulseValve01Faceplate model and keeps its
 * tag sources, colors and limits in that model. The constructor builds one TagBindingViewModel per
 * tag. Inside the viewer it registers those bindings with the data provider and subscribes read
 * handlers; outside the viewer it presets clamp values and a fixed closed/manual picture. At run
 * time a PV read is turned into a state code and written into STT, and the STT read then sets
 * CurrentState and its color. MV reads set the command text, Set reads set the command color, and
 * error reads set the error flags. Mode changes, valve commands, state changes and impulse edits
 * are passed through AddMessage into the shared alarm storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Trainer.Alarm.Storage;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.MessageInfo;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Helpers;
using Trainer.Model.ViewModel;
using Trainer.Model.Valves;
using Trainer.Pcs7Trends.ViewModel;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using Shared.Utils;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Faceplates.PulseValve01.ViewModel
{
    public sealed class PulseValve01ControlViewModel : BaseControlProcessViewModel, IValveStateMessage, INameMessage
    {
        #region Fields

        //Имя команды на изменения параметра подачи первого сигнала открытия на входе регулятора ПЗ               
        private const string ImpulseName = "IMPULSE";      
        
        /// <summary>
        /// Every Source, color, limit and flag property reads and writes this model directly, so
        /// edits made in the faceplate end up in the object that GetModel returns.
        /// </summary>
        private readonly PulseValve01Faceplate _valve;
        /// <summary>
        /// Starts as Intermediate in the constructor and is set to Closed in design mode and by
        /// ResetState. At run time it changes only through SwitchValveState.
        /// </summary>
        private ValveStates _currentState;      
        /// <summary>
        /// Backing fields for the error flags, which become true only when the tag value is exactly
        /// 1.
        /// </summary>
        private bool _hasErrorClose;
        private bool _hasErrorOpen;
        #endregion
        #region Properties
        /// <summary>
        /// Always allows the trends page. The Trend collection itself is built only when
        /// UsedInViewer is true.
        /// </summary>
        public override bool IsAllowedTrendsPage => true;

        /// <summary>
        /// Binding параметра состояния запорного органа.
        /// </summary>
        public TagBindingViewModel STTBinding { get; set; }

        /// <summary>
        /// Источник параметра состояния запорного органа.
        /// </summary>
        public string STTSource {
            get { return _valve.STTSource; }
            // The Subscribe callback on STTBinding calls this setter, so choosing a new source in
            // the binding editor writes it into the model and raises the notification.
            set {
                _valve.STTSource = value;
                OnPropertyChanged(nameof(STTSource));
            }
        }
        /// <summary>
        /// Цвет, соответствующий закрытому положению запорного органа.
        /// </summary>
        public Color ClosedColor {
            get { return _valve.ClosedColor; }
            set {
                _valve.ClosedColor = value; OnPropertyChanged(nameof(ClosedColor));
            }
        }

        /// <summary>
        /// Цвет, соответствующий промежуточному положению запорного органа.
        /// </summary>
        public Color IntermediateColor {
            get { return _valve.IntermediateColor; }
            set {
                _valve.IntermediateColor = value; OnPropertyChanged(nameof(IntermediateColor));
            }
        }
        /// <summary>
        /// Цвет, соответствующий открытому положению запорного органа.
        /// </summary>
        public Color OpenedColor {
            get { return _valve.OpenedColor; }
            set {
                _valve.OpenedColor = value; OnPropertyChanged(nameof(OpenedColor));
            }
        }
        /// <summary>
        /// Нижний предел заявки из ЗУ для определения закрытого положения запорного органа.
        /// </summary>
        public double CloseLimit {
            // StateProcessing reads this value when IsEnabledCloseLimit is true. The midpoint it
            // computes uses both limits even when neither limit is enabled.
            get { return _valve.CloseLimit; }
            set {
                _valve.CloseLimit = value;
                OnPropertyChanged(nameof(CloseLimit));
            }
        }
        /// <summary>
        /// Верхний предел заявки из ЗУ для определения открытого положения запорного органа.
        /// </summary>
        public double OpenLimit {
            get { return _valve.OpenLimit; }
            set {
                _valve.OpenLimit = value;
                OnPropertyChanged(nameof(OpenLimit));
            }
        }
        /// <summary>
        /// Признак разрешения учета нижного предела заявки из ЗУ для определения закрытого положения запорного органа.
        /// </summary>
        public bool IsEnabledCloseLimit {
            get { return _valve.IsEnabledCloseLimit; }
            set {
                _valve.IsEnabledCloseLimit = value;
                OnPropertyChanged(nameof(IsEnabledCloseLimit));
            }
        }
        /// <summary>
        /// Признак разрешения учета верхнего предела заявки из ЗУ для определения открытого положения запорного органа.
        /// </summary>
        public bool IsEnabledOpenLimit {
            get { return _valve.IsEnabledOpenLimit; }
            set {
                _valve.IsEnabledOpenLimit = value;
                OnPropertyChanged(nameof(IsEnabledOpenLimit));
            }
        }
        /// <summary>
        /// Binding параметра диcкретной заявки от ПЛК.
        /// </summary>
        public TagBindingViewModel SetBinding { get; set; }
        /// <summary>
        /// Binding параметра ошибок закрытия.
        /// </summary>
        public TagBindingViewModel ErrorCloseBinding { get; set; }
        /// <summary>
        /// Binding параметра ошибок открытия.
        /// </summary>
        public TagBindingViewModel ErrorOpenBinding { get; set; }
        /// <summary>
        /// Binding параметра изменения значения параметра подачи первого сигнала открытия на входе регулятора ПЗ.
        /// </summary>
        public TagBindingViewModel ImpulseBinding { get; set; }
        /// <summary>
        /// Источник параметра диcкретной заявка от ПЛК.
        /// </summary>
        public string SetSource {
            get { return _valve.SetSource; }
            set {
                _valve.SetSource = value;
                OnPropertyChanged(nameof(SetSource));
            }
        }
        /// <summary>
        /// Источник параметра ошибок закрытия.
        /// </summary>
        public string ErrorCloseSource {
            get { return _valve.ErrorCloseSource; }
            set {
                _valve.ErrorCloseSource = value;
                OnPropertyChanged(nameof(ErrorCloseSource));
            }
        }
        /// <summary>
        /// Источник параметра ошибок открытия.
        /// </summary>
        public string ErrorOpenSource {
            get { return _valve.ErrorOpenSource; }
            set {
                _valve.ErrorOpenSource = value;
                OnPropertyChanged(nameof(ErrorOpenSource));
            }
        }
        /// <summary>
        /// Источник параметра изменения значения параметра подачи первого сигнала открытия на входе регулятора ПЗ.
        /// </summary>
        public string ImpulseSource {
            get { return _valve.ImpulseSource; }
            set {
                _valve.ImpulseSource = value;
                OnPropertyChanged(nameof(ImpulseSource));
            }
        }

        public override TextDiscreteStateViewModel SelectedMode {
            get { return _selectedMode; }
            set {
                // Does nothing when the mode cannot be changed or the same mode is selected again.
                // This stops repeated bindings from writing the MD tag again or logging duplicate
                // messages.
                if (IsModeChangable && value != _selectedMode) {
                    SetValue(ref _selectedMode, value, nameof(SelectedMode));

                    // A null mode is still stored and notified, but nothing is written or logged.
                    // When MD is not bound, only the local selection changes.
                    if (MDBinding.IsSet && _selectedMode != null) {
                        ServiceContext.DataAccessProvider.Write(MDBinding.CurrentBinding, _selectedMode.Code);
                        if (IsEnabledAlarmsLog) {
                            AddMessage(ControlCommandTypes.ChangeControlMode, _selectedMode.Code, DateTime.Now.Ticks,
                                MDBinding);
                        }
                    }

                    // These two notifications are raised even when nothing was written, so the
                    // mode buttons stay in step with _selectedMode.
                    OnPropertyChanged(nameof(IsManModeSelected));
                    OnPropertyChanged(nameof(IsAutoModeSelected));
                }
            }
        }

        /// <summary>
        /// Текущее состояние запорного органа на основе получаемых из ПЛК состояния и заявки.
        /// </summary>
        public ValveStates CurrentState {
            get { return _currentState; }
            set {
                // Because of the equality check, repeated STT reads of the same code do not
                // recolor or re-notify. InitState calls SwitchValveState directly to force a
                // refresh.
                if (_currentState != value)
                {
                    SwitchValveState(value);
                }
            }
        }

        /// <summary>
        /// Признак ошибки при закрытии запорного органа.
        /// </summary>
        public bool HasErrorClose {
            get { return _hasErrorClose; }
            // Raises the notification on every assignment, even when the value is unchanged,
            // because each error-tag read assigns it.
            private set {
                _hasErrorClose = value;
                OnPropertyChanged(nameof(HasErrorClose));
            }
        }
        /// <summary>
        /// Признак ошибки при открытии запорного органа.
        /// </summary>
        public bool HasErrorOpen {
            get { return _hasErrorOpen; }
            private set {
                _hasErrorOpen = value;
                OnPropertyChanged(nameof(HasErrorOpen));
            }
        }

        /// <summary>
        /// Binding для формирования описания сообщения о ручном переключении режимов.
        /// </summary>
        public ModeMessagesViewModel ModeMessages { get; }

        /// <summary>
        /// Binding для формирования описания сообщения об отдаче команде на фактическое перемещения запорного органа.
        /// </summary>
        public ValveCommandMessagesViewModel ValveCommandMessages { get; }

        /// <summary>
        /// Binding для формирования описания сообщения об срабатывании указателей положения запорного органа.
        /// </summary>
        public ValveStateMessagesViewModel StateMessages { get; }
        /// <summary>
        /// Binding для формирования описания сообщения об изменении значения параметра подачи первого сигнала открытия на входе регулятора ПЗ.
        /// </summary>
        public MessageViewInfoViewModel SetImpulseMessage { get; }
        #endregion

        public override bool IsPulseValve01 => true;

        #region Constructor

        public PulseValve01ControlViewModel(PulseValve01Faceplate valve, WeakEventsBus eventsBus) : base(valve, eventsBus)
        {
            // The model is required because every property getter dereferences _valve.
            _valve = valve ?? throw new ArgumentNullException("PulseValve01ControlViewModel argument valve is null.");
            // The state starts as Intermediate until InitState reads the current STT value at the
            // end of the constructor.
            _currentState = ValveStates.Intermediate;
            // Each binding starts from the source stored in the model. Its Subscribe callback
            // writes later source changes back through the matching property. PV, MV and Impulse
            // turn on scale clamping.
            PVBinding = new TagBindingViewModel(PVSource)
            {
                IsEnabledClampScale = true
            }.Subscribe(source => { PVSource = source; });
            MVBinding = new TagBindingViewModel(MVSource)
            {
                IsEnabledClampScale = true
            }.Subscribe(source => { MVSource = source; });
            STTBinding = new TagBindingViewModel(STTSource).Subscribe(source => { STTSource = source; });
            SetBinding = new TagBindingViewModel(SetSource).Subscribe(source => { SetSource = source; });
            ErrorCloseBinding = new TagBindingViewModel(ErrorCloseSource).Subscribe(source => { ErrorCloseSource = source; });
            ErrorOpenBinding = new TagBindingViewModel(ErrorOpenSource).Subscribe(source => { ErrorOpenSource = source; });
            ImpulseBinding = new TagBindingViewModel(ImpulseSource)
            {
                IsEnabledClampScale = true
            }.Subscribe(source => { ImpulseSource = source; });

            // The impulse value is shown in seconds.
            ImpulseBinding.Scale.MeasureUnit = "сек";

            // The title is the faceplate name followed by a fixed block-type suffix.
            Title = $"{Name}/{"VlvMotL"}";

            // The CAS mode is removed, so only the remaining base modes are offered for selection.
            ModeItems.Remove(CASMode);

            // The message view models wrap the model's message settings, and AddMessage later
            // picks one of them by command type.
            ModeMessages = new ModeMessagesViewModel(_valve.ModeMessages);
            ValveCommandMessages = new ValveCommandMessagesViewModel(_valve.ValveCommandMessages);
            StateMessages = new ValveStateMessagesViewModel(_valve.StateMessages);
            SetImpulseMessage = new MessageViewInfoViewModel(@"Изменение Impulse", _valve.SetImpulseMessage);

            // All data-provider registration happens only inside the viewer. In the editor no tag
            // is read or written.
            if (UsedInViewer)
            {
                if (PVBinding.IsSet)
                {
                    PVBinding.ValueReaded += PVReadedHandler;
                }

                if (STTBinding.IsSet)
                {
                    // STT is registered for writing only when PV is bound, because PVReadedHandler
                    // writes the derived state code into STT.
                    ServiceContext.DataAccessProvider.AddReadBinding(STTBinding.CurrentBinding);
                    if (PVBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.AddWriteBinding(STTBinding.CurrentBinding);
                    }
                    STTBinding.ValueReaded += STTReadedHandler;
                }

                if (MVBinding.IsSet)
                {
                    // MV is written by WriteValveCommand, and its read handler keeps the command
                    // text in step with the tag.
                    ServiceContext.DataAccessProvider.AddWriteBinding(MVBinding.CurrentBinding);
                    MVBinding.ValueReaded += MVReadedHandler;
                }

                if (SetBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(SetBinding.CurrentBinding);
                    SetBinding.ValueReaded += SetReadedHandler;
                }

                if (RModeBinding.IsSet)
                {
                    // RMode is both read and written. Its handler also refreshes state and command
                    // after a remote-mode change.
                    ServiceContext.DataAccessProvider.AddReadBinding(RModeBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(RModeBinding.CurrentBinding);
                    RModeBinding.ValueReaded += RModeReadedHandler;
                }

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

                if (ImpulseBinding.IsSet)
                {
                    // Impulse gets read and write registration but no read handler. Its value is
                    // changed only through the ChangeValue panel opened in ExecuteChangeValue.
                    ServiceContext.DataAccessProvider.AddReadBinding(ImpulseBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(ImpulseBinding.CurrentBinding);
                }
            }
            else
            {
                // Design-mode preview: the bindings get fixed clamp values, and the state and
                // command fields are preset directly to closed, manual mode and RemoteMode, so the
                // editor shows a fixed picture.
                PVBinding.SetClampValue(PVBinding.Scale.Maximum);
                MVBinding.SetClampValue(MVBinding.Scale.Maximum);
                STTBinding.SetClampValue(2);
                SetBinding.SetClampValue(0);
                ErrorCloseBinding.SetClampValue(0);
                ErrorOpenBinding.SetClampValue(0);
                ImpulseBinding.SetClampValue(1.0);
                MDBinding.SetClampValue(MANMode.Code);
                RModeBinding.SetClampValue(RemoteMode.Code);
                _selectedMode = MANMode;
                _selectedRMode = RemoteMode;
                _currentState = ValveStates.Closed;
                CurrentStateColor = ClosedColor;
                CurrentStateText = ClosingText;
                _currentCommand = ValveCommands.Close;
                CurrentCommandColor = CloseCommandColor;
                CurrentCommandText = ClosingText;
            }
            
            if (UsedInViewer)
            {
                // The trend collection is created only in the viewer, from the PV and MV trends
                // that GetTrendItems selects.
                Trend = new Pcs7TrendCollectionViewModel(
                    GetTrendItems());
            }

            Variants = GetVariants();
            // There is a single variant with code 1. If the model's Variant is any other value,
            // FirstOrDefault leaves SelectedVariant null.
            SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);

            // These calls run last so that all bindings exist. They read the current tag values
            // once, and outside the viewer they do nothing beyond the base calls.
            InitState();
            InitCommand();
            InitErrors();
        }

        #endregion

        #region Logic

        protected override void AddMessage(ControlCommandTypes controlCommandType, IComparable value, long tripTicks,
            TagBindingViewModel binding) {
            // The message gets its time and tag data from the binding, and ActionValue is the
            // value formatted in that binding's engineering units.
            var newMessage = CreateBlankMessage(tripTicks, binding);
            newMessage.ActionValue = binding.ToEUFormattedString(value);

            switch (controlCommandType) {
                case ControlCommandTypes.ChangeControlMode:
                    ModeMessages.MessageConfigure(newMessage, this);
                    break;
                // WriteValveCommand logs every command under SetOpen, including close and stop, so
                // all of them use the valve-command message settings.
                case ControlCommandTypes.SetOpen:
                    ValveCommandMessages.MessageConfigure(newMessage, this);
                    break;
                case ControlCommandTypes.ChangeValveState:
                    StateMessages.MessageConfigure(newMessage, this);
                    break;
                case ControlCommandTypes.ImpulseParamChanged:
                    SetImpulseMessage.MessageConfigure(newMessage, this, binding);
                    break;
                // These casts throw InvalidCastException if this instance does not implement
                // IBlockCommandMessage or IPowerMessage.
                case ControlCommandTypes.ChangedBlockingCommand:
                    BlockCommandMessages.MessageConfigure(newMessage, (IBlockCommandMessage)this);
                    break;
                case ControlCommandTypes.ChangedPower:
                    PowerMessages.MessageConfigure(newMessage, (IPowerMessage)this);
                    break;
                default:
                    // Any other command type still produces a message, whose text is the type name
                    // and the raw value, for example "X = 5".
                    newMessage.SetDefault($"{controlCommandType} = {value}");
                    break;
            }

            // Every branch, including the default, stores the message, so each AddMessage call
            // adds exactly one entry.
            AmbientContext.AlarmStorageContext.Storage.Add(newMessage);
        }

        /// <summary>
        /// Получить поле Binding по имени шаблона в message файле.
        /// </summary>
        public override TagBindingViewModel GetBindingByTemplate(string template) {
            // Maps placeholders in message templates to bindings. An unknown placeholder returns
            // null, so callers must handle a missing binding.
            switch (template) {
                case "{MV}":
                    return MVBinding;
                case "{PV}":
                    return PVBinding;
                case "{STT}":
                    return STTBinding;
                case "{Impulse}":
                    return ImpulseBinding;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Получить коллекцию трендов, которые отображаются в фейсплейте.
        /// </summary>
        public override List<Pcs7Trend> GetTrendItems()
        {
            var items = new List<Pcs7Trend>();

            // Only PV and MV can appear as trends, each only when its binding is checked and has a
            // scale. Both use Description as the label, with fixed colors.
            if (PVBinding.IsChecked && PVBinding.Scale != null)
            {
                var pvTrend = new Pcs7Trend(PVBinding.CurrentBinding, Description,
                   (Color)ColorConverter.ConvertFromString("#00d4cd"));

                items.Add(pvTrend);
            }

            if (MVBinding.IsChecked && MVBinding.Scale != null)
            {
                var mvTrend = new Pcs7Trend(MVBinding.CurrentBinding, Description,
                    (Color)ColorConverter.ConvertFromString("#ffc74e"));
                items.Add(mvTrend);
            }

            return items;
        }

        public override string ToString() {
            return "Pulse Valve 01";
        }

        #region Logic Auxiliary

        private ValveStates StateProcessing(double pv)
        {
            // Worked example: with CloseLimit 10 and OpenLimit 90 the midpoint is 50. With the
            // open limit enabled, a PV of 92 gives Opened. With it disabled, PV must be above 50
            // and close to the PV scale maximum (say 100), so 95 gives Intermediate.
            var medium = (OpenLimit - CloseLimit) / 2.0 + CloseLimit;
            if (IsEnabledOpenLimit)
            {
                if (pv >= OpenLimit)
                {
                    return ValveStates.Opened;
                }
            }
            else
            {
                if (pv > medium && DoubleUtil.AreClose(pv, PVBinding.Scale.Maximum))
                {
                    return ValveStates.Opened;
                }                
            }
            // The closed test runs only after the open test fails. If the limits overlap and PV
            // meets both, Opened wins.
            if (IsEnabledCloseLimit)
            {
                if (pv <= CloseLimit)
                {
                    return ValveStates.Closed;
                }
            }
            else
            {
                if (pv < medium && DoubleUtil.AreClose(pv, PVBinding.Scale.Minimum))
                {
                    return ValveStates.Closed;
                }                
            }
            // Any PV between the active limits, or away from the scale ends when the limits are
            // disabled, is reported as Intermediate.
            return ValveStates.Intermediate;
        }

        private ValveCommands CommandProcessing(double mv)
        {
            // Worked example: with an MV scale of 0..100 the midpoint is 50. An MV of 50, or
            // within the AreClose tolerance of it, gives Stop; 100 gives Open; 0 gives Close.
            var medium = (MVBinding.Scale.Maximum - MVBinding.Scale.Minimum) / 2.0 +
                         MVBinding.Scale.Minimum;
            if(DoubleUtil.AreClose(mv, medium))
            {
                return ValveCommands.Stop;
            }
            if (mv > medium)
            {
                return  ValveCommands.Open;
            }
            if (mv < medium)
            {
                return  ValveCommands.Close;
            }
            // Reached only when the value is neither close to, above nor below the midpoint.
            return ValveCommands.Undefined;
        }

        private void SwitchValveState(ValveStates processingState)
        {
            // The state is stored and notified before the detach check, so CurrentState follows
            // STT even when the color is frozen.
            SetValue(ref _currentState, processingState, nameof(CurrentState));

            // При выбранной в режиме фантома отцепки не меняем цвет запорного органа.
            if (IsDetachModeSelected)
            {
                return;
            }
           
            switch (processingState)
            {
                case ValveStates.Closed:
                    CurrentStateColor = ClosedColor;
                    break;
                case ValveStates.Intermediate:
                    CurrentStateColor = IntermediateColor;
                    break;
                case ValveStates.Opened:
                    CurrentStateColor = OpenedColor;
                    break;
                // A code cast from an int outside the known states is stored in _currentState but
                // keeps the previous color.
                default:
                    return;
            }
        }

        protected override void SwitchValveCommand(ValveCommands processingCommand)
        {
            // Only the command text is set here. The command color comes from the Set tag in
            // SwitchValveColor, so text and color can show different commands.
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
                default:
                    return;
            }
        }

        /// <summary>
        /// Команда пишется в MV так, как её читает CommandProcessing: открыть - максимум шкалы, закрыть - минимум, стоп - середина.
        /// </summary>
        public override void WriteValveCommand(ValveCommands command)
        {
            // The local command is updated before any write. It therefore changes even when MV is
            // unbound or the command is not Open, Close or Stop.
            CurrentCommand = command;

            if (!MVBinding.IsSet)
            {
                return;
            }

            double mv;
            switch (command)
            {
                case ValveCommands.Open:
                    mv = MVBinding.Scale.Maximum;
                    break;
                case ValveCommands.Close:
                    mv = MVBinding.Scale.Minimum;
                    break;
                case ValveCommands.Stop:
                    // For a 0..100 scale this writes 50, which CommandProcessing reads back as
                    // Stop.
                    mv = (MVBinding.Scale.Maximum - MVBinding.Scale.Minimum) / 2.0 + MVBinding.Scale.Minimum;
                    break;
                default:
                    return;
            }

            ServiceContext.DataAccessProvider.Write(MVBinding.CurrentBinding, mv);

            if (IsEnabledAlarmsLog)
            {
                // The logged value is the written MV, formatted in MVBinding units.
                AddMessage(ControlCommandTypes.SetOpen, mv, DateTime.Now.Ticks, MVBinding);
            }
        }

        /// <summary>
        /// Takes the Set tag value as a ValveStates code and chooses among the command colors. An
        /// unknown code leaves the color unchanged.
        /// </summary>
        private void SwitchValveColor(ValveStates processingStateCommand)
        {
            // При выбранной в режиме фантома отцепки не меняем цвет запорного органа.
            if (IsDetachModeSelected)
            {
                return;
            }

            switch (processingStateCommand)
            {
                case ValveStates.Closed:
                    CurrentCommandColor = CloseCommandColor;
                    break;
                case ValveStates.Intermediate:
                    CurrentCommandColor = StopCommandColor;
                    break;
                case ValveStates.Opened:
                    CurrentCommandColor = OpenCommandColor;
                    break;
                default:
                    return;
            }
        }

        protected override void InitState()
        {
            base.InitState();
            // Reads the current STT value once and calls SwitchValveState directly, bypassing the
            // CurrentState equality check, so the color is applied even when the code matches the
            // initial field value. Conversion errors leave the state as it was.
            if (UsedInViewer && STTBinding.IsSet)
            {
                try
                {
                    var stateCode = STTBinding.ToInt();
                    SwitchValveState((ValveStates)stateCode);
                }
                catch
                {
                    // ignored
                }
            }
        }

        protected override void InitCommand()
        {
            base.InitCommand();
            // Each tag is read in its own try block, so a failed MV read does not stop the Set and
            // RMode reads.
            if (UsedInViewer)
            {
                if (MVBinding.IsSet)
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

                if (SetBinding.IsSet)
                {
                    try
                    {
                        var stateCode = SetBinding.ToInt();
                        SwitchValveColor((ValveStates)stateCode);
                    }
                    catch
                    {
                        // ignored
                    }
                }

                if (RModeBinding.IsSet)
                {
                    try
                    {
                        var rm = RModeBinding.ToInt();
                        RModeProcessing(rm);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        private void InitErrors()
        {
            if (UsedInViewer)
            {
                if (ErrorCloseBinding.IsSet)
                {
                    try
                    {
                        var errorCode = ErrorCloseBinding.ToInt();
                        // Any code other than 1, for example 0 or 2, clears the flag.
                        HasErrorClose = errorCode == 1;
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
                        var errorCode = ErrorOpenBinding.ToInt();
                        HasErrorOpen = errorCode == 1;
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }
        #endregion

        public override void ResetState()
        {
            base.ResetState();
            // Goes through SetValue so the remote-mode selection is notified.
            SetValue(ref _selectedRMode, RemoteMode, nameof(SelectedRMode));
            HasErrorClose = false;
            HasErrorOpen = false;
            // These assignments go to the underscore members, unlike the design-mode branch of the
            // constructor, which uses the CurrentStateColor, CurrentStateText and command
            // properties.
            _currentState = ValveStates.Closed;
            _currentStateColor = ClosedColor;
            _currentStateText = ClosingText;
            _currentCommand = ValveCommands.Close;
            _currentCommandColor = CloseCommandColor;
            _currentCommandText = ClosingText;
        }

        #region Execute Commands
      
        protected override void ExecuteChangeModeCommand(object parameter)
        {            
            if (UsedInViewer)
            {
                // Any open change panel is closed first, so only one panel is shown at a time.
                // Outside the viewer the command does nothing.
                CloseAllChangePanels();

                ChangeMode = new ValveChangeModeViewModel(this);
            }
        }

        protected override void ExecuteChangeValue(object parameter)
        {
            if (UsedInViewer)
            {                
                // Only the IMPULSE parameter is handled. Any other parameter leaves the panels as
                // they are.
                if (parameter is string && ((string)parameter).Equals(ImpulseName))
                {
                    CloseAllChangePanels();
                    ChangeValue = new OriginChangeValueViewModel(
                        "Импульс",
                        ImpulseBinding, this);
                    // The impulse change is logged after the panel processes the new value. This
                    // path does not check IsEnabledAlarmsLog, unlike the mode and command paths.
                    ChangeValue.ExtendedProcessing = impulse =>
                    {
                        AddMessage(ControlCommandTypes.ImpulseParamChanged, impulse,
                            DateTime.Now.Ticks, ImpulseBinding);
                    };
                    
                    return;
                }
            }
        }

        protected override bool CanChangeValue(object parameter)
        {
            // No changes are allowed while a change-value state is active. In AUTO, with AUTO
            // enabled, only the impulse is locked; every other parameter, and every parameter in
            // any other mode, stays changeable.
            if (!IsChangeValueState)
            {
                if (SelectedMode == AUTOMode && AUTOMode.IsEnabled)
                {
                    if (parameter is string &&
                        ((string)parameter).Equals(ImpulseName))
                    {
                        return false;
                    }
                    return true;
                }
                return true;
            }
            return false;
        }
        #endregion

        #region EventHandlers

        private void PVReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {                
                // The PV is not shown directly. The derived state code is written into STT, and
                // the STT read handler then updates CurrentState, so the display depends on the
                // STT round trip.
                double pvResult = args.ToDouble();
                var pvParam = StateProcessing(pvResult);
                if (STTBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.Write(STTBinding.CurrentBinding, (int)pvParam);
                }                
            }
            catch
            {
                // ignored
            }   
        }

        private void STTReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                // An STT code that cannot be converted is ignored and leaves the state as it was.
                var stateCode = args.ToInt();
                CurrentState = (ValveStates)stateCode;
                // The message is logged on every STT read, even when CurrentState did not change.
                // It uses the tag's own timestamp, not the current time.
                if (IsEnabledAlarmsLog)
                    AddMessage(ControlCommandTypes.ChangeValveState, stateCode, args.Ticks, STTBinding);
            }
            catch
            {
                // ignored
            }
        }

        private void MVReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {                
                double mv = args.ToDouble();
                // The MV value read back is mapped to a command with the same midpoint rule that
                // WriteValveCommand uses.
                CurrentCommand = CommandProcessing(mv);
            }
            catch
            {
                // ignored
            }
        }

        private void SetReadedHandler(object sender, ValueReadedEventArgs args)
        {
            // The Set and error handlers have no try block, so an exception from ToInt reaches the
            // code that raised ValueReaded.
            var stateCode = args.ToInt();
            SwitchValveColor((ValveStates)stateCode);
        }

        private void ErrorCloseReadedHandler(object sender, ValueReadedEventArgs args)
        {
            var errorCode = args.ToInt();
            HasErrorClose = errorCode == 1;
        }

        private void ErrorOpenReadedHandler(object sender, ValueReadedEventArgs args)
        {            
            var errorCode = args.ToInt();
            HasErrorOpen = errorCode == 1;
        }

        private void RModeReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                int rmParam = args.ToInt();
                RModeProcessing(rmParam);
            }
            catch
            {
                // ignored
            }
            // After a remote-mode change, state and command are re-read from the current tag
            // values. InitCommand also reads RMode again and repeats RModeProcessing.
            InitState();
            InitCommand();
        }
        #endregion

        public override List<VariantViewModel> GetVariants()
        {
            // Exactly one variant, with code 1, is offered, and the constructor matches it against
            // the model's Variant.
            return new List<VariantViewModel>()
            {
                new VariantViewModel(1, "УПН")
            };
        }

        public override BaseControlProcess GetModel()
        {
            // Returns the same model instance that the property setters change, so saving it keeps
            // the faceplate edits.
            return _valve;
        }

        #endregion
    }
}
