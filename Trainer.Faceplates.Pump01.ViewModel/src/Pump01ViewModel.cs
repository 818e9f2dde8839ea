/*
 * Connects the pump faceplate model to live tag data. Most properties pass through to the
 * Pump01Faceplate held in _pump, and each binding built in the constructor writes a newly chosen
 * tag source back to it. In the viewer, the constructor registers the bound tags and attaches
 * handlers that turn incoming state, command, alarm and MV values into CurrentState,
 * CurrentCommand, HasBlockCommand and writes to OutBinding; outside the viewer it fills in fixed
 * sample values instead. Operator actions (mode selection, start/stop commands, MV changes) are
 * written to tags and, when logging is on, passed through AddMessage into the alarm storage.
 * InitState and InitCommand read the tags once at start and again when power returns.
 */
using Shared.MvvmCore;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.ViewModel;
using System;
using DataAccess.Service;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Trainer.Alarm.Storage;
using Trainer.Alarm.Storage.AmbientContext;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Helpers;
using Trainer.Model;
using Trainer.Model.Pumps;
using Trainer.Model.ViewModel;
using Trainer.Model.Valves;
using Trainer.Pcs7Trends.ViewModel;

namespace Trainer.Faceplates.Pump01.ViewModel
{
    /// <summary>
    /// Модель представления мнемосхемы насоса
    /// </summary>
    public sealed class Pump01ViewModel : BaseControlProcessViewModel, IPumpStateMessage, INameMessage
    {
        #region private fields

        /// <summary>
        /// This model holds all stored settings: every pass-through property reads and writes it,
        /// and GetModel returns it.
        /// </summary>
        private readonly Pump01Faceplate _pump;

        /// <summary>
        /// Backing field for CurrentState. The constructor and ResetState set it directly, which
        /// skips the colour update done in SwitchPumpState.
        /// </summary>
        private PumpStates _currentState;

        #endregion private fields

        #region Properties

        public override bool IsAllowedTrendsPage => true;

        /// <summary>
        /// Состояние насоса
        /// </summary>
        public TagBindingViewModel STTBinding { get; set; }

        /// <summary>
        /// Состояние насоса
        /// </summary>
        public String STTSource
        {
            get
            {
                return this._pump.STTSource;
            }

            set
            {
                // Each source setter stores the tag source in the model and raises a change
                // notice; the Subscribe callback in the constructor calls it when a new source is
                // chosen on the binding.
                this._pump.STTSource = value;
                this.OnPropertyChanged(nameof(this.STTSource));
            }
        }

        /// <summary>
        /// Цвет работающего насоса
        /// </summary>
        public Color WorkingColor
        {
            get
            {
                return this._pump.WorkingColor;
            }

            set
            {
                this._pump.WorkingColor = value;
                this.OnPropertyChanged(nameof(this.WorkingColor));
            }
        }

        /// <summary>
        /// Цвет отключенного насоса
        /// </summary>
        public Color StoppedColor
        {
            get
            {
                return this._pump.StoppedColor;
            }

            set
            {
                this._pump.StoppedColor = value;
                this.OnPropertyChanged(nameof(this.StoppedColor));
            }
        }

        /// <summary>
        /// Битовый вход оператора
        /// </summary>
        public TagBindingViewModel CmdSetBinding { get; set; }

        /// <summary>
        /// Вход оператора
        /// </summary>
        public String CmdSetSource
        {
            get
            {
                return this._pump.CmdSetSource;
            }

            set
            {
                this._pump.CmdSetSource = value;
                this.OnPropertyChanged(nameof(this.CmdSetSource));
            }
        }

        /// <summary>
        /// Битовый вход аварии
        /// </summary>
        public TagBindingViewModel AlarmBinding { get; set; }

        /// <summary>
        /// Вход аварии
        /// </summary>
        public String AlarmSource
        {
            get
            {
                return this._pump.AlarmSource;
            }

            set
            {
                this._pump.AlarmSource = value;
                this.OnPropertyChanged(nameof(this.AlarmSource));
            }
        }

        /// <summary>
        /// Активный режим
        /// </summary>
        public override TextDiscreteStateViewModel SelectedMode
        {
            get { return this._selectedMode; }

            set
            {
                // The setter ignores the value when mode changes are not allowed or the same
                // object is chosen again, so nothing is written or logged twice.
                if (this.IsModeChangable && value != this._selectedMode)
                {
                    this.SetValue(ref this._selectedMode, value, nameof(this.SelectedMode));
                    // The mode code is written only if a mode tag is bound and the new mode is not
                    // null; choosing AUTOMode, for example, writes its Code. The MD log entry
                    // follows the write.
                    if (this.MDBinding.IsSet && this._selectedMode != null)
                    {
                        ServiceContext.DataAccessProvider.Write(this.MDBinding.CurrentBinding, this._selectedMode.Code);

                        if (this.IsEnabledAlarmsLog)
                        {
                            this.AddMessage(ControlCommandTypes.MD, this._selectedMode.Code, DateTime.Now.Ticks, this.MDBinding);
                        }
                    }

                    // Both flags are computed from SelectedMode, so their notices are raised here
                    // by hand; no notice is raised for IsCasModeSelected.
                    this.OnPropertyChanged(nameof(this.IsManModeSelected));
                    this.OnPropertyChanged(nameof(this.IsAutoModeSelected));
                }
            }
        }

        /// <summary>
        /// Признак активности ручного режима
        /// </summary>
        public override bool IsManModeSelected => this.SelectedMode == this.MANMode;

        /// <summary>
        /// Признак активности автоматического режима
        /// </summary>
        public override bool IsAutoModeSelected => this.SelectedMode == this.AUTOMode;

        /// <summary>
        /// Признак активности каскадного режима
        /// </summary>
        public override bool IsCasModeSelected => this.SelectedMode == this.CASMode;

        /// <summary>
        /// Remote, local and detach flags are constant true, independent of the selected mode.
        /// </summary>
        public override bool IsRemoteModeSelected => true;

        public override bool IsLocalModeSelected => true;

        public override bool IsDetachModeSelected => true;

        /// <summary>
        /// Текущее состояние насоса
        /// </summary>
        public PumpStates CurrentState
        {
            get => this._currentState;
            set
            {
                // Only a real change reaches SwitchPumpState, which stores the value and sets the
                // colour; assigning the same state does nothing.
                if (this._currentState != value)
                {
                    this.SwitchPumpState(value);
                }
            }
        }

        /// <summary>
        /// Коллекция сообщений по смене режима управления в архиве сообщений
        /// </summary>
        public ModeMessagesViewModel ModeMessages { get; }

        /// <summary>
        /// Коллекция сообщений по командам в архиве сообщений
        /// </summary>
        public PumpCommandMessagesViewModel PumpCommandMessages { get; }

        /// <summary>
        /// Коллекция сообщений по состоянию в архиве сообщений
        /// </summary>
        public PumpStateMessagesViewModel StateMessages { get; }

        /// <summary>
        /// Информация об изменении заданного параметра насоса 
        /// </summary>
        public MessageViewInfoViewModel SetMVMessage { get; }

        /// <summary>
        /// The constructor reads this flag to choose the MV binding type; setting it afterwards
        /// does not rebuild MVBinding in this class.
        /// </summary>
        public bool IsMVScaling
        {
            get
            {
                return this._pump.IsMVScaling;
            }

            set
            {
                this._pump.IsMVScaling = value;
                this.OnPropertyChanged(nameof(this.IsMVScaling));
            }
        }

        public FaceplateDisplayButtonViewModel PidFaceplateDisplayButton
        {
            get
            {
                // Read-only; it exposes the view model of the model's PID button, which the
                // constructor may unhide and relabel.
                return this._pump.PidFaceplateDisplayButton.ViewModel;
            }
        }

        public double ItemWidth
        {
            get
            {
                return this._pump.ItemSize.Width;
            }

            set
            {
                this._pump.ItemSize.Width = value;
                this.OnPropertyChanged(nameof(this.ItemWidth));
            }
        }

        public double ItemHeight
        {
            get
            {
                return this._pump.ItemSize.Height;
            }

            set
            {
                this._pump.ItemSize.Height = value;
                this.OnPropertyChanged(nameof(this.ItemHeight));
            }
        }

        public override bool IsPump01 => true;

        #endregion Properties

        #region constructors

        /// <param name="pump">Модель насоса</param>
        public Pump01ViewModel(Pump01Faceplate pump, WeakEventsBus eventsBus) : base(pump, eventsBus)
        {
            // All pass-through properties read through _pump, so a null model is rejected at once.
            _pump = pump ?? throw new ArgumentNullException("Pump01ViewModel argument pump is null.");

            // Each binding starts from the source stored in the model and subscribes a callback
            // that sends a new source back through the matching property setter. PV and MV also
            // turn IsEnabledClampScale on.
            PVBinding = new TagBindingViewModel(PVSource) { IsEnabledClampScale = true }
            .Subscribe(source => PVSource = source);

            // The flag picks TagBindingScaleViewModel instead of the plain binding for MV; both
            // are set up and subscribed the same way.
            if(IsMVScaling)
            {
                MVBinding = new TagBindingScaleViewModel(MVSource) { IsEnabledClampScale = true}
                .Subscribe(source => MVSource = source);
            }
            else
            {
                MVBinding = new TagBindingViewModel(MVSource) { IsEnabledClampScale = true}
                .Subscribe(source => MVSource = source);
            }

            STTBinding = new TagBindingViewModel(this.STTSource)
            .Subscribe(source => this.STTSource = source);

            CmdSetBinding = new TagBindingViewModel(this.CmdSetSource)
            .Subscribe(source => this.CmdSetSource = source);

            AlarmBinding = new TagBindingViewModel(this.AlarmSource)
            .Subscribe(source => this.AlarmSource = source);

            // The title is rebuilt from the model's name, for example "1-Н-1.1/MotL".
            this.Title = this.Name + "/" + @"MotL";

            // Cascade mode is taken out of the mode list that comes from the base class, so only
            // the other modes can be chosen.
            this.ModeItems.Remove(this.CASMode);

            // Each message collection wraps the matching settings on the model; AddMessage picks
            // one of them by command type.
            this.ModeMessages = new ModeMessagesViewModel(this._pump.ModeMessages);
            this.PumpCommandMessages = new PumpCommandMessagesViewModel(this._pump.PumpCommandMessages);
            this.StateMessages = new PumpStateMessagesViewModel(this._pump.StateMessages);
            this.SetMVMessage = new MessageViewInfoViewModel("Изменение скорости", this._pump.SetMVMessage);

            // In the viewer, each bound tag is registered for reading and given a handler, and
            // unbound tags are skipped. The command tag is also registered for writing, because
            // WriteValveCommand writes to it. MV only gets a handler here, with no read
            // registration in this constructor.
            if (BaseViewModel.UsedInViewer)
            {
                if (this.STTBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(this.STTBinding.CurrentBinding);
                    this.STTBinding.ValueReaded += this.STTReadedHandler;
                }

                if (this.MVBinding.IsSet)
                {
                    this.MVBinding.ValueReaded += this.MVReadedHandler;
                }

                if (this.CmdSetBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(this.CmdSetBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(this.CmdSetBinding.CurrentBinding);
                    this.CmdSetBinding.ValueReaded += this.CmdSetReadedHandler;
                }

                if (this.AlarmBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(this.AlarmBinding.CurrentBinding);
                    this.AlarmBinding.ValueReaded += this.AlarmReadedHandler;
                }
            }
            else
            {
                // Outside the viewer, the bindings get sample values: PV and MV at their scale
                // maximum, state 1, command 2, the manual mode code, and alarm 0. The backing
                // fields are then set directly, which bypasses the SelectedMode and CurrentState
                // setters with their tag writes and logging.
                this.PVBinding.SetClampValue(this.PVBinding.Scale.Maximum);
                this.MVBinding.SetClampValue(this.MVBinding.Scale.Maximum);
                this.STTBinding.SetClampValue(1); //AUTO
                this.CmdSetBinding.SetClampValue(2); //OPEN
                this.MDBinding.SetClampValue(this.MANMode.Code);
                this.AlarmBinding.SetClampValue(0);

                this._selectedMode = this.MANMode;
                this._currentState = PumpStates.AUTO;
                this.CurrentStateColor = this.WorkingColor;
                this.CurrentStateText = this.OpeningText;
                this._currentCommand = ValveCommands.Open;
                this.CurrentCommandColor = this.OpenCommandColor;
                this.CurrentCommandText = OpeningText;
            }

            // Trends are built only in the viewer, from the PV and MV bindings (see
            // GetTrendItems).
            if (BaseViewModel.UsedInViewer)
            {
                this.Trend = new Pcs7TrendCollectionViewModel(this.GetTrendItems());
            }
            
            this.Variants = this.GetVariants();
            // SelectedVariant stays null if Variant is neither Regular nor PN.
            this.SelectedVariant = this.Variants.FirstOrDefault(variant => variant.Variant == this.Variant);

            // These calls must come after the bindings and handlers are in place, because both
            // read the bound tags.
            this.InitState();
            this.InitCommand();

            // Text stored on the model unhides the PID button and labels it. The text is then
            // cleared on the model, so a view model built later from the same model does not apply
            // it again.
            if (!String.IsNullOrEmpty(this._pump.BottomButtonText))
            {
                this.PidFaceplateDisplayButton.IsHide = false;
                this.PidFaceplateDisplayButton.Text = this._pump.BottomButtonText;
                this._pump.BottomButtonText = null;
            }
        }

        #endregion constructors

        /// <summary>
        /// Stores the state and raises CurrentState, then sets the colour: Stopped gives
        /// StoppedColor and AUTO gives WorkingColor, while any other value keeps the old colour.
        /// Without power the state is still stored, but the colour set by PowerProcessing stays
        /// unchanged.
        /// </summary>
        private void SwitchPumpState(PumpStates processingState)
        {
            this.SetValue(ref _currentState, processingState, nameof(CurrentState));

            if (this.HasPower == false)
                return;

            switch (processingState)
            {
                case PumpStates.Stopped:
                    this.CurrentStateColor = this.StoppedColor;
                    break;
                case PumpStates.AUTO:
                    this.CurrentStateColor = this.WorkingColor;
                    break;
            }
        }

        /// <summary>
        /// Alarm code 1 blocks commands; every other code, such as 0, 2 or -1, clears the block.
        /// </summary>
        private void SwitchAlarmState(int alarmCode)
        {
            switch (alarmCode)
            {
                case 1:
                    this.HasBlockCommand = true;
                    break;
                default:
                    this.HasBlockCommand = false;
                    break;
            }
        }

        /// <summary>
        /// Stores the command and raises CurrentCommand, then picks the label: Open, Close and Stop
        /// each get their own text, and any other command, such as WAIT, keeps the previous label.
        /// The colour is not changed here.
        /// </summary>
        protected override void SwitchValveCommand(ValveCommands processingCommand)
        {
            this.SetValue(ref _currentCommand, processingCommand, nameof(CurrentCommand));

            switch (processingCommand)
            {
                case ValveCommands.Open:
                    this.CurrentCommandText = this.OpeningText;
                    break;
                case ValveCommands.Close:
                    this.CurrentCommandText = this.ClosingText;
                    break;
                case ValveCommands.Stop:
                    this.CurrentCommandText = this.StoppingText;
                    break;
            }
        }

        /// <summary>
        /// Maps a command tag code to a command: 0 becomes Close, 2 becomes Open, and any other
        /// code becomes WAIT. WriteValveCommand writes 1 for commands other than Open and Close,
        /// and that code reads back here as WAIT.
        /// </summary>
        private ValveCommands CmdSetProcessing(int cmdCode)
        {
            ValveCommands result = ValveCommands.WAIT;

            switch (cmdCode)
            {
                case 0: // STOP
                    result = ValveCommands.Close;
                    break;
                case 2: // OPEN
                    result = ValveCommands.Open;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Первоначальная инициализация состояния
        /// </summary>
        protected override void InitState()
        {
            // The base part always runs; the tag reads below happen only in the viewer.
            base.InitState();

            if (BaseViewModel.UsedInViewer == false)
                return;

            if (STTBinding.IsSet)
            {
                // Any exception from reading or converting the value is discarded, so the previous
                // state stays.
                try
                {
                    int state = STTBinding.ToInt();
                    // Any integer is cast to the enum; a code other than Stopped or AUTO changes
                    // the state but not the colour.
                    SwitchPumpState((PumpStates)state);
                }
                catch { }
            }

            if (this.AlarmBinding.IsSet)
            {
                try
                {
                    int alarmCode = this.AlarmBinding.ToInt();
                    this.SwitchAlarmState(alarmCode);
                }
                catch { }
            }
        }

        /// <summary>
        /// Первоначальная инициализация команд оператора
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();

            if (BaseViewModel.UsedInViewer == false)
                return;

            if (this.CmdSetBinding.IsSet)
            {
                try
                {
                    int state = this.CmdSetBinding.ToInt();
                    var processingCommand = ValveCommands.WAIT;

                    // This uses the same mapping as CmdSetProcessing: 0 becomes Close, 2 becomes
                    // Open, and anything else becomes WAIT.
                    switch (state)
                    {
                        case 0: // STOP
                            processingCommand = ValveCommands.Close;
                            break;
                        case 2: // OPEN
                            processingCommand = ValveCommands.Open;
                            break;
                    }

                    this.SwitchValveCommand(processingCommand);
                }
                catch { }
            }
        }

        /// <summary>
        /// When power returns, state and command are read again from the tags. When power is lost,
        /// both colours are set to one fixed colour given as a hex string, and SwitchPumpState
        /// leaves it in place until power comes back.
        /// </summary>
        protected override void PowerProcessing()
        {
            if (this.HasPower)
            {
                this.InitState();
                this.InitCommand();
            }
            else
            {
                this.CurrentStateColor = (Color)ColorConverter.ConvertFromString("#d0d1cc");
                this.CurrentCommandColor = (Color)ColorConverter.ConvertFromString("#d0d1cc");
            }
        }

        /// <summary>
        /// Команда оператора
        /// </summary>
        /// <param name="command">Команда</param>
        public override void WriteValveCommand(ValveCommands command)
        {
            // alarmCode stays 0 when no alarm tag is bound or its value cannot be read, so in
            // those cases the command goes through.
            var alarmCode = 0;

            if (this.AlarmBinding.IsSet)
            {
                try
                {
                    alarmCode = this.AlarmBinding.ToInt();
                }
                catch { }
            }

            // Any non-zero alarm code drops the command: CurrentCommand is not changed and nothing
            // is written.
            if (alarmCode == 0)
            {
                // CurrentCommand is updated even when no command tag is bound; the tag write
                // follows only when one is.
                this.CurrentCommand = command;

                // The codes written are 2 for Open, 0 for Close and 1 for anything else. When
                // logging is on, each write is logged as CMD with the same code.
                switch (command)
                {
                    case ValveCommands.Open:
                        if (this.CmdSetBinding.IsSet)
                        {
                            ServiceContext.DataAccessProvider.Write(this.CmdSetBinding.CurrentBinding, 2);

                            if (this.IsEnabledAlarmsLog)
                            {
                                this.AddMessage(ControlCommandTypes.CMD, 2, DateTime.Now.Ticks, this.CmdSetBinding);
                            }
                        }
                        break;
                    case ValveCommands.Close:
                        if (this.CmdSetBinding.IsSet)
                        {
                            ServiceContext.DataAccessProvider.Write(this.CmdSetBinding.CurrentBinding, 0);

                            if (this.IsEnabledAlarmsLog)
                            {
                                this.AddMessage(ControlCommandTypes.CMD, 0, DateTime.Now.Ticks, this.CmdSetBinding);
                            }
                        }
                        break;
                    default:
                        if (this.CmdSetBinding.IsSet)
                        {
                            ServiceContext.DataAccessProvider.Write(this.CmdSetBinding.CurrentBinding, 1);

                            if (this.IsEnabledAlarmsLog)
                            {
                                this.AddMessage(ControlCommandTypes.CMD, 1, DateTime.Now.Ticks, this.CmdSetBinding);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Сброс состояния оборудования, к значениям по умолчанию
        /// </summary>
        public override void ResetState()
        {
            // After the base reset, state and command go back to AUTO and Open with their colours
            // and texts. These are set through backing fields, so no change notice is raised and
            // no tag is written.
            base.ResetState();

            this._currentState = PumpStates.AUTO;
            this._currentStateColor = this.WorkingColor;
            this._currentStateText = OpeningText;
            this._currentCommand = ValveCommands.Open;
            this._currentCommandColor = this.OpenCommandColor;
            this._currentCommandText = OpeningText;
        }

        /// <summary>
        /// Добавить запись в архив сообщений
        /// </summary>
        /// <param name="controlCommandType">Тип действия</param>
        /// <param name="value">Значение, связанное с действием</param>
        /// <param name="tripTicks">Метка времени</param>
        protected override void AddMessage(ControlCommandTypes controlCommandType, IComparable value, long tripTicks, TagBindingViewModel binding)
        {
            // Builds a blank entry for the binding and formats the value in engineering units. The
            // collection for the command type then fills in the rest, and the entry is stored. A
            // type with no case gets the plain text "<type> = <value>".
            var item = this.CreateBlankMessage(tripTicks, binding);

            item.ActionValue = binding.ToEUFormattedString(value);

            switch (controlCommandType)
            {
                case ControlCommandTypes.MD:
                    this.ModeMessages.MessageConfigure(item, this);
                    break;
                case ControlCommandTypes.CMD:
                    this.PumpCommandMessages.MessageConfigure(item, this);
                    break;
                case ControlCommandTypes.SP:
                    this.SetMVMessage.MessageConfigure(item, this, binding);
                    break;
                case ControlCommandTypes.ST:
                    this.StateMessages.MessageConfigure(item, this);
                    break;
                case ControlCommandTypes.AL:
                    // Block-command (AL) and power (PWR) entries go to collections that come from
                    // the base class, with this object cast to the interface each one expects.
                    this.BlockCommandMessages.MessageConfigure(item, (IBlockCommandMessage)this);
                    break;
                case ControlCommandTypes.PWR:
                    this.PowerMessages.MessageConfigure(item, (IPowerMessage)this);
                    break;
                default:
                    item.SetDefault($"{controlCommandType} = {value}");
                    break;
            }

            // Every entry, whatever its type, is added to the shared alarm storage.
            AlarmStorageContext.Storage.Add(item);
        }

        /// <summary>
        /// Получить список элементов трендов
        /// </summary>
        public override List<Pcs7Trend> GetTrendItems()
        {
            // A trend is added for each binding that is checked and has a scale; both trends use
            // Description as the label, each with its own fixed colour. If neither binding
            // qualifies, the list is empty.
            var trends = new List<Pcs7Trend>();

            if (PVBinding.IsChecked && PVBinding.Scale != null)
            {
                var trPV = new Pcs7Trend(PVBinding.CurrentBinding, Description, (Color)ColorConverter.ConvertFromString("#00d4cd"));
                trends.Add(trPV);
            }

            if (MVBinding.IsChecked && MVBinding.Scale != null)
            {
                var trMV = new Pcs7Trend(MVBinding.CurrentBinding, Description, (Color)ColorConverter.ConvertFromString("#ffc74e"));
                trends.Add(trMV);
            }

            return trends;
        }

        public override string ToString()
        {
            return "Pump 01";
        }

        /// <summary>
        /// Only the "MV" parameter opens a panel, and only in the viewer; any other parameter is
        /// ignored. Other open panels are closed first, and ExtendedProcessing receives a callback
        /// that logs the new MV as an SP entry without checking IsEnabledAlarmsLog.
        /// </summary>
        protected override void ExecuteChangeValue(object parameter)
        {
            if (BaseViewModel.UsedInViewer == false)
                return;

            var binding = parameter as string;

            if (binding != null && binding.Equals("MV"))
            {
                this.CloseAllChangePanels();
                this.ChangeValue = new OriginChangeValueViewModel("Команда", this.MVBinding, this);
                this.ChangeValue.ExtendedProcessing = mv => this.AddMessage(ControlCommandTypes.SP, mv, DateTime.Now.Ticks, this.MVBinding);
            }
        }

        #region Binding events handlers

        /// <summary>
        /// Each handler converts the value inside a try block and discards any error, so a bad
        /// value leaves the faceplate unchanged.
        /// </summary>
        private void STTReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                int state = args.ToInt();

                // Because the value goes through CurrentState, an unchanged value causes no
                // recolouring, but when logging is on an ST entry is still added on every read.
                this.CurrentState = (PumpStates)state;
                if (this.IsEnabledAlarmsLog)
                    this.AddMessage(ControlCommandTypes.ST, state, args.Ticks, this.STTBinding);
            }
            catch { }
        }

        /// <summary>
        /// Each MV value read is copied to the output tag as a double, if that tag is bound.
        /// </summary>
        private void MVReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                double mvValue = args.ToDouble();

                if (this.OutBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.Write(this.OutBinding.CurrentBinding, mvValue);
                }
            }
            catch { }
        }

        private void CmdSetReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                int cmd = args.ToInt();
                // Command codes go through CmdSetProcessing, so any code other than 0 or 2 sets
                // WAIT.
                this.CurrentCommand = this.CmdSetProcessing(cmd);
            }
            catch { }
        }

        private void AlarmReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                int alarmCode = args.ToInt();

                // The block flag is updated on every read, and an AL entry follows when logging is
                // on.
                this.SwitchAlarmState(alarmCode);
                if (this.IsEnabledAlarmsLog)
                    this.AddMessage(ControlCommandTypes.AL, alarmCode, args.Ticks, this.AlarmBinding);
            }
            catch { }
        }

        #endregion Binding events handlers

        /// <summary>
        /// Builds a new list on each call, with Regular first and PN second, the same as the design
        /// model.
        /// </summary>
        public override List<VariantViewModel> GetVariants()
        {
            return new List<VariantViewModel>
            {
                new VariantViewModel(ModelVariants.Regular, "Обычный"),
                new VariantViewModel(ModelVariants.PN, "УПН"),
            };
        }

        /// <summary>
        /// Returns the same model instance that was passed to the constructor.
        /// </summary>
        public override BaseControlProcess GetModel()
        {
            return this._pump;
        }
    }
}
