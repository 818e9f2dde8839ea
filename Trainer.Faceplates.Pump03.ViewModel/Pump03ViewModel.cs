/*
 * Runtime view model for the Pump03 faceplate. It wraps a Pump03Faceplate model, forwards source
 * strings, colours and item size to it, and turns tag values read through the data-access provider
 * into pump state, command text, a block flag and remote mode. In the viewer the constructor
 * registers read and write bindings and hooks ValueReaded handlers; elsewhere it fixes the
 * bindings at a sample state: running, manual, command Reset. InitState and InitCommand pull
 * current tag values at startup, when power returns and after each remote-mode read. Operator
 * actions write numeric codes back through the provider, and when alarm logging is enabled
 * AddMessage records them in the alarm storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;
using Trainer.Alarm.Storage;
using Trainer.Pcs7Trends.ViewModel;
using Trainer.Helpers;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Model;
using Trainer.Model.ViewModel;
using Trainer.Model.Valves;
using Trainer.Model.Pumps;
using DataAccess.Service;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Interfaces;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Faceplates.Pump03.ViewModel
{
    /// <summary>
    /// Представляет модель вида для лицевой панели Pump03.
    /// </summary>
    public sealed class Pump03ViewModel : BaseControlProcessViewModel, IPumpStateMessage, INameMessage
    {
        #region Closed members

        /// <summary>
        /// The model behind every forwarding property. It is set once in the constructor and also
        /// returned by GetModel.
        /// </summary>
        private readonly Pump03Faceplate _pump;

        #endregion

        #region ViewModel's IsAllowedTrendsPage

        public override bool IsAllowedTrendsPage => true;

        #endregion

        #region ViewModel's binding

        /// <summary>
        /// Получает или задает STTBinding.
        /// </summary>
        /// <value>STTBinding.</value>
        public TagBindingViewModel STTBinding { get; set; }

        /// <summary>
        /// Получает или задает STTSource.
        /// </summary>
        /// <value>STTSource.</value>
        public string STTSource
        {
            // The source string is stored on the model, so a change made through STTBinding's
            // Subscribe callback is kept with the faceplate.
            get => _pump.STTSource;
            set
            {
                _pump.STTSource = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region ViewModel's WorkingColor

        /// <summary>
        /// Получает или задает WorkingColor.
        /// </summary>
        /// <value>WorkingColor.</value>
        public Color WorkingColor
        {
            // Only this property is notified on change. CurrentStateColor keeps its old value
            // until the next SwitchPumpState call copies the new colour.
            get => _pump.WorkingColor;
            set
            {
                _pump.WorkingColor = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region ViewModel's StoppedColor

        /// <summary>
        /// Получает или задает StoppedColor.
        /// </summary>
        /// <value>StoppedColor.</value>
        public Color StoppedColor
        {
            get => _pump.StoppedColor;
            set
            {
                _pump.StoppedColor = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region ViewModel's CmdSetBinding

        /// <summary>
        /// Получает или задает CmdSetBinding.
        /// </summary>
        /// <value>CmdSetBinding.</value>
        public TagBindingViewModel CmdSetBinding { get; set; }

        /// <summary>
        /// Получает или задает CmdSetSource.
        /// </summary>
        /// <value>CmdSetSource.</value>
        public string CmdSetSource
        {
            get => _pump.CmdSetSource;
            set
            {
                _pump.CmdSetSource = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region ViewModel's AlarmBinding

        /// <summary>
        /// Получает или задает AlarmBinding.
        /// </summary>
        /// <value>AlarmBinding.</value>
        public TagBindingViewModel AlarmBinding { get; set; }

        /// <summary>
        /// Получает или задает AlarmSource.
        /// </summary>
        /// <value>AlarmSource.</value>
        public string AlarmSource
        {
            get => _pump.AlarmSource;
            set
            {
                _pump.AlarmSource = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region ViewModel's mode

        /// <summary>
        /// Получает или задает SelectedMode.
        /// </summary>
        /// <value>SelectedMode.</value>
        public override TextDiscreteStateViewModel SelectedMode
        {
            get => _selectedMode;
            set
            {
                // A new mode is ignored when IsModeChangable is false or the value equals the
                // current one. Otherwise its code is written to the mode tag only if MDBinding is
                // set and the mode is not null; for example, picking a mode with code 1 writes 1.
                // The IsManModeSelected and IsAutoModeSelected notifications fire even when no tag
                // is written.
                if (IsModeChangable && value != _selectedMode)
                {
                    SetValue(ref _selectedMode, value);

                    if (MDBinding.IsSet && _selectedMode != null)
                    {
                        ServiceContext.DataAccessProvider.Write(
                            MDBinding.CurrentBinding,
                            _selectedMode.Code);

                        if (IsEnabledAlarmsLog)
                            AddMessage(
                                ControlCommandTypes.ChangeMode,
                                _selectedMode.Code,
                                DateTime.Now.Ticks,
                                MDBinding);
                    }

                    OnPropertyChanged(nameof(IsManModeSelected));
                    OnPropertyChanged(nameof(IsAutoModeSelected));
                }
            }
        }

        #endregion

        #region ViewModel's state properties

        private PumpStates _currentState;

        /// <summary>
        /// Получает состояние насоса.
        /// </summary>
        /// <value>Состояние насоса.</value>
        public PumpStates CurrentState
        {
            get => _currentState;
            set
            {
                // SwitchPumpState runs only on a real change, so repeated reads of the same status
                // do not recolour the panel. InitState calls SwitchPumpState directly to force a
                // refresh.
                if (_currentState != value)
                    SwitchPumpState(value);
            }
            
        }

        #region Mode messages

        /// <summary>
        /// Возвращает сообщения для режима "Ручной".
        /// </summary>
        /// <value>Сообщения для режима "Ручной".</value>
        public ModeMessagesViewModel ModeMessages { get; }

        #endregion

        #region Command messages

        /// <summary>
        /// Возвращает сообщения для команд "Закрыто"/"Открыто"
        /// </summary>
        /// <value>Сообщения для команд.</value>
        public PumpCommandMessagesViewModel PumpCommandMessages { get; }

        #endregion

        #region State messages

        /// <summary>
        /// Возвращает сообщения для обратной связи.
        /// </summary>
        /// <value>Сообщения для обратной связи.</value>
        public PumpStateMessagesViewModel StateMessages { get; }

        #endregion

        #region MV change messages

        /// <summary>
        /// Возвращает сообщения для изменения задания.
        /// </summary>
        /// <value>Сообщения для изменения задания.</value>
        public MessageViewInfoViewModel SetMVMessage { get; }

        #endregion

        #endregion

        #region Item properties

        /// <summary>
        /// Получает или задает ItemSize.
        /// </summary>
        /// <value>Ширина Item.</value>
        public double ItemWidth
        {
            // Width and height are read from and written to the model's ItemSize, so the size is
            // kept with the faceplate.
            get => _pump.ItemSize.Width;
            set
            {
                _pump.ItemSize.Width = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Получает или задает ItemSize.
        /// </summary>
        /// <value>Высота Item.</value>
        public double ItemHeight
        {
            get => _pump.ItemSize.Height;
            set
            {
                _pump.ItemSize.Height = value;
                OnPropertyChanged();
            }
        }

        public override bool IsPump03 => true;

        #endregion

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="Pump03ViewModel"/>.
        /// </summary>
        /// <param name="pump">Модель лицевой панели Pump03.</param>
        public Pump03ViewModel(Pump03Faceplate pump, WeakEventsBus eventsBus)
            : base(pump, eventsBus)
        {
            if (pump == null)
                throw new ArgumentNullException("Pump03ViewModel argument pump is null.");
                          
            // _pump is assigned before the bindings are built, because the STT, CmdSet and Alarm
            // sources below are read through properties that use it.
            _pump = pump;         
            // Each binding starts from the stored source. Subscribe pushes an edited source back
            // through the property, and from there onto the model. Only PV and MV clamp values to
            // their scale.
            PVBinding = new TagBindingViewModel(PVSource) { IsEnabledClampScale = true }
                          .Subscribe(source => PVSource = source);
            MVBinding = new TagBindingScaleViewModel(MVSource) { IsEnabledClampScale = true }
                          .Subscribe(source => MVSource = source);
            STTBinding = new TagBindingViewModel(STTSource).Subscribe(source => STTSource = source);
            CmdSetBinding = new TagBindingViewModel(CmdSetSource).Subscribe(source => CmdSetSource = source);
            AlarmBinding = new TagBindingViewModel(AlarmSource).Subscribe(source => AlarmSource = source);
            Title = $"{Name}/MotL";
            // CAS mode is taken out of the mode list, so the mode panel offers only the modes left
            // in ModeItems.
            ModeItems.Remove(CASMode);

            ModeMessages = new ModeMessagesViewModel(_pump.ModeMessages);
            PumpCommandMessages = new PumpCommandMessagesViewModel(_pump.PumpCommandMessages);
            StateMessages = new PumpStateMessagesViewModel(_pump.StateMessages);
            SetMVMessage = new MessageViewInfoViewModel("Изменение скорости", _pump.SetMVMessage);

            // Viewer only. The status and alarm tags are registered for reading. The command and
            // remote-mode tags are registered for both reading and writing, because the operator
            // writes them too. Each binding that is set gets its handler.
            if (UsedInViewer)
            {
                if (STTBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(STTBinding.CurrentBinding);
                    STTBinding.ValueReaded += STTReadedHandler;
                }

                if (MVBinding.IsSet)
                {
                    // The MV handler copies each new MV value to OutBinding.
                    MVBinding.ValueReaded += MVReadedHandler;
                }

                if (CmdSetBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(CmdSetBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(CmdSetBinding.CurrentBinding);

                    CmdSetBinding.ValueReaded += CmdSetReadedHandler;
                }

                if (AlarmBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(AlarmBinding.CurrentBinding);
                    AlarmBinding.ValueReaded += AlarmReadedHandler;
                }

                if (RModeBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(RModeBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(RModeBinding.CurrentBinding);
                    RModeBinding.ValueReaded += RModeReadedHandler;
                }                
            }
            else
            {
                // Outside the viewer the panel is fixed at a sample state: PV and MV at scale
                // maximum, status Turning, command Reset, manual and remote mode, alarm 0. Backing
                // fields such as _selectedMode are assigned directly. Going through the
                // SelectedMode setter would check IsModeChangable and could write the tag and log
                // a message.
                PVBinding.SetClampValue(PVBinding.Scale.Maximum);
                MVBinding.SetClampValue(MVBinding.Scale.Maximum);

                STTBinding.SetClampValue((int)PumpStates.Turning);
                CmdSetBinding.SetClampValue((int)ValveCommands.Reset);
                MDBinding.SetClampValue(MANMode.Code);
                RModeBinding.SetClampValue(RemoteMode.Code);
                AlarmBinding.SetClampValue(0);

                _selectedMode = MANMode;
                _selectedRMode = RemoteMode;
                _currentState = PumpStates.Turning;
                CurrentStateColor = WorkingColor;
                CurrentStateText = OpeningText;
                _currentCommand = ValveCommands.Reset;
                CurrentCommandColor = OpenCommandColor;
                CurrentCommandText = OpeningText;
            }
 
            if (UsedInViewer)
            {
                // Trends are built only in the viewer, from the PV and MV bindings chosen in
                // GetTrendItems.
                Trend = new Pcs7TrendCollectionViewModel(GetTrendItems());
            }


            // InitState and InitCommand run last because they read the bindings and modes set up
            // above. Outside the viewer only their base parts do any work.
            Variants = GetVariants();
            SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);
            InitState();
            InitCommand();
        }

        /// <summary>
        /// Смена состояния канала.
        /// </summary>
        /// <param name="processingState">Текущее состояние канала</param>
        private void SwitchPumpState(PumpStates processingState)
        {
            // The state is always stored. The colour changes only when detach mode is off and
            // power is present, so while unpowered the colour set by PowerProcessing stays. States
            // other than Turning and Stopped leave the colour as it was.
            SetValue(ref _currentState, processingState);

            if (!IsDetachModeSelected && HasPower)
            {
                switch (processingState)
                {
                    case PumpStates.Turning:
                        CurrentStateColor = WorkingColor;
                        break;
                    case PumpStates.Stopped:
                        CurrentStateColor = StoppedColor;
                        break;  
                }
            }
        }

        /// <summary>
        /// Смена состояния блокировки.
        /// </summary>
        /// <param name="alarmCode">Текущий код аварии</param>
        private void SwitchAlarmState(int alarmCode)
        {
            // Only alarm code 1 sets the block flag. Any other code, such as 0 or 2, clears it.
            if (alarmCode == 1)
                HasBlockCommand = true;
            else
                HasBlockCommand = false;
        }

        protected override void SwitchValveCommand(ValveCommands processingCommand)
        {
            // Closing shows ClosingText, Reset shows OpeningText and Working shows StoppingText.
            // NoCommand or any other command keeps the previous text but is still stored.
            SetValue(ref _currentCommand, processingCommand);

            switch (processingCommand)
            {
                case ValveCommands.Closing:
                    CurrentCommandText = ClosingText;
                    break;
                case ValveCommands.Reset:
                    CurrentCommandText = OpeningText;
                    break;
                case ValveCommands.Working:
                    CurrentCommandText = StoppingText;
                    break;
            }
        }

        /// <summary>
        /// Maps the command tag value to a command: 0 is Closing, 1 is Working, 2 is Reset, and any
        /// other value is NoCommand. WriteValveCommand writes the same codes, so a written command
        /// reads back unchanged.
        /// </summary>
        private ValveCommands CmdSetProcessing(int cmdCode)
        {
            var cmd = ValveCommands.NoCommand;

            switch (cmdCode)
            {
                case 0:
                    cmd = ValveCommands.Closing;
                    break;
                case 1:
                    cmd = ValveCommands.Working;
                    break;
                case 2:
                    cmd = ValveCommands.Reset;
                    break;
            }

            return cmd;
        }

        #region Start working

        protected override void InitState()
        {
            // The base state is initialised first. Each read sits in its own empty catch, so a tag
            // that cannot be read as an int leaves the previous status or block flag in place and
            // does not stop the other read.
            base.InitState();

            if (UsedInViewer)
            {
                if (STTBinding.IsSet)
                {
                    try
                    {
                        var STTCode = STTBinding.ToInt();
                        // Calling SwitchPumpState directly skips the equality check in
                        // CurrentState, so the colour is refreshed even when the state did not
                        // change, for example after power returns.
                        SwitchPumpState((PumpStates)STTCode);
                    }
                    catch { }
                }
                if (AlarmBinding.IsSet)
                {
                    try
                    {
                        var ltspCode = AlarmBinding.ToInt();
                        SwitchAlarmState(ltspCode);
                    }
                    catch { }
                }
            }
        }

        protected override void InitCommand()
        {
            base.InitCommand();

            if (UsedInViewer)
            {
                if (CmdSetBinding.IsSet)
                {
                    try
                    {
                        // Uses the same 0/1/2 mapping as CmdSetProcessing. It goes straight to
                        // SwitchValveCommand rather than through the CurrentCommand setter.
                        var valveCode = CmdSetBinding.ToInt();
                        ValveCommands valveCommands = ValveCommands.NoCommand;

                        switch (valveCode)
                        {
                            case 0:
                                valveCommands = ValveCommands.Closing;
                                break;
                            case 1:
                                valveCommands = ValveCommands.Working;
                                break;
                            case 2:
                                valveCommands = ValveCommands.Reset;
                                break;
                        }

                        SwitchValveCommand(valveCommands);
                    }
                    catch { }
                }
                if (RModeBinding.IsSet)
                {
                    try
                    {
                        var rmode = RModeBinding.ToInt();
                        // Applies the current remote-mode tag value through the base
                        // RModeProcessing.
                        RModeProcessing(rmode);
                    }
                    catch { }
                }
            }
        }

        #endregion

        protected override void PowerProcessing()
        {
            // When power returns, status and command are re-read from the tags. Without power both
            // colours are set to one fixed colour, which SwitchPumpState leaves alone because it
            // requires HasPower.
            if (HasPower)
            {
                InitState();
                InitCommand();
            }
            else
            {
                CurrentStateColor = (Color)ColorConverter.ConvertFromString("#d0d1cc");
                CurrentCommandColor = (Color)ColorConverter.ConvertFromString("#d0d1cc");
            }            
        }

        #region Write commands

        /// <summary>
        /// Устанавливает команду и случае наличия записывает её в привязанное устройство.
        /// </summary>
        /// <param name="command">Команда.</param>
        public override void WriteValveCommand(ValveCommands command)
        {
            // The command is set locally before any tag write, so the panel updates even when
            // CmdSetBinding is not set. The codes written are Reset 2, Closing 0, and 1 for
            // Working or any other command; each write is logged with the same code.
            CurrentCommand = command;

            switch (command)
            {
                case ValveCommands.Reset:
                    if (CmdSetBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.Write(
                            CmdSetBinding.CurrentBinding,
                            2);

                        if (IsEnabledAlarmsLog)
                            AddMessage(
                                ControlCommandTypes.PumpCommandChange,
                                2,
                                DateTime.Now.Ticks,
                                CmdSetBinding);
                    }
                    break;
                case ValveCommands.Closing:
                    if (CmdSetBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.Write(
                            CmdSetBinding.CurrentBinding,
                            0);

                        if (IsEnabledAlarmsLog)
                            AddMessage(
                                ControlCommandTypes.PumpCommandChange,
                                0,
                                DateTime.Now.Ticks,
                                CmdSetBinding);
                    }
                    break;
                default:
                    if (CmdSetBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.Write(
                            CmdSetBinding.CurrentBinding,
                            1);

                        if (IsEnabledAlarmsLog)
                            AddMessage(
                                ControlCommandTypes.PumpCommandChange,
                                1,
                                DateTime.Now.Ticks,
                                CmdSetBinding);
                    }
                    break;
            }
        }

        #endregion

        public override void ResetState()
        {
            // The state and command fields are reset directly, so no tags are written or logged.
            // SelectedRMode goes through SetValue under its property name, and CurrentStateText is
            // set through its property.
            base.ResetState();

            SetValue(ref _selectedRMode, RemoteMode, nameof(SelectedRMode));

            _currentState = PumpStates.Turning;
            _currentStateColor = WorkingColor;
            CurrentStateText = OpeningText;
            _currentCommand = ValveCommands.Reset;
            _currentCommandColor = OpenCommandColor;
            _currentCommandText = OpeningText;
        }

        #region Messages

        protected override void AddMessage(ControlCommandTypes controlCommandType, IComparable value, long tripTicks, TagBindingViewModel binding)
        {
            // A blank message is created for the binding, and its ActionValue is the value
            // formatted in the binding's engineering units. The command type picks which message
            // set configures it. Unlisted types get the text "Type = value". Every message is
            // added to the shared alarm storage.
            var message = CreateBlankMessage(tripTicks, binding);
            message.ActionValue = binding.ToEUFormattedString(value);

            switch (controlCommandType)
            {
                case ControlCommandTypes.ChangeMode:
                    ModeMessages.MessageConfigure(message, this);
                    break;
                case ControlCommandTypes.PumpCommandChange:
                    PumpCommandMessages.MessageConfigure(message, this);
                    break;
                case ControlCommandTypes.SetPowerChanged:
                    SetMVMessage.MessageConfigure(message, this, binding);
                    break;
                case ControlCommandTypes.PumpStateChange:
                    StateMessages.MessageConfigure(message, this);
                    break;
                case ControlCommandTypes.BlockCommandChange:
                    BlockCommandMessages.MessageConfigure(message, (IBlockCommandMessage)this);
                    break;
                case ControlCommandTypes.PowerChange:
                    PowerMessages.MessageConfigure(message, (IPowerMessage)this);
                    break;
                default:
                    message.SetDefault($"{controlCommandType} = {value}");
                    break;
            }

            AmbientContext.AlarmStorageContext.Storage.Add(message);
        }

        #endregion

        #region Trend properties

        public override List<Pcs7Trend> GetTrendItems()
        {
            // PV and MV each become a trend only when the binding is checked and has a scale, so
            // the list can hold zero, one or two items. Both use the faceplate Description with a
            // fixed colour each.
            var pvTrendItems = new List<Pcs7Trend>();

            if (PVBinding.IsChecked && PVBinding.Scale != null)
            {
                var pcs7Trend = new Pcs7Trend(
                    PVBinding.CurrentBinding,
                    Description,
                    (Color)ColorConverter.ConvertFromString("#00d4cd"));
                pvTrendItems.Add(pcs7Trend);
            }

            if (MVBinding.IsChecked && MVBinding.Scale != null)
            {
                var pcs7Trend = new Pcs7Trend(
                    MVBinding.CurrentBinding,
                    Description,
                    (Color)ColorConverter.ConvertFromString("#ffc74e"));
                pvTrendItems.Add(pcs7Trend);
            }

            return pvTrendItems;
        }

        #endregion

        public override string ToString()
        {
            return "Pump 03";
        }

        #region Commands

        protected override bool CanPumpCommandCommand(object parameter)
        {
            // The pump command is allowed only while IsPumpCommandState is false.
            if (!IsPumpCommandState)
                return true;

            return false;
        }

        protected override void ExecuteChangeModeCommand(object parameter)
        {
            if (UsedInViewer)
            {
                // Other change panels are closed first, so only one panel is open at a time.
                CloseAllChangePanels();
                ChangeMode = new ValveChangeModeViewModel(this);
            }
        }

        protected override void ExecuteChangeValue(object parameter)
        {
             if (UsedInViewer)
             {
                 // Only the "MV" parameter opens the value panel. Its ExtendedProcessing logs each
                 // entered MV value as a SetPowerChanged message against MVBinding.
                 if (parameter is string s && s.Equals("MV"))
                 {
                     CloseAllChangePanels();
                     ChangeValue = new OriginChangeValueViewModel("Команда", MVBinding, this);
                     ChangeValue.ExtendedProcessing = mv => AddMessage(
                     ControlCommandTypes.SetPowerChanged,
                     mv,
                     DateTime.Now.Ticks,
                     MVBinding);
                 }
             }
        }

        #endregion

        #region ReadedEvents

        private void STTReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                // Any integer is cast to PumpStates. The message is logged on every read, even
                // when CurrentState ignores an unchanged value. Read errors are swallowed.
                var STTCode = args.ToInt();
                CurrentState = (PumpStates)STTCode;

                if (IsEnabledAlarmsLog)
                    AddMessage(ControlCommandTypes.PumpStateChange, STTCode, args.Ticks, STTBinding);
            }
            catch { }
        }

        private void MVReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                // The current MV binding value, not the event argument, is written to OutBinding
                // when that binding is set.
                if (OutBinding.IsSet) ServiceContext.DataAccessProvider.Write(OutBinding.CurrentBinding, MVBinding.CurrentBinding.Value);
            }
            catch { }
        }

        private void CmdSetReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                var valveCode = args.ToInt();
                // Command reads update the panel through CmdSetProcessing but are not logged.
                CurrentCommand = CmdSetProcessing(valveCode);
            }
            catch { }
        }

        private void AlarmReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                var AlarmCode = args.ToInt();
                // The block flag is updated and each read is logged as a BlockCommandChange.
                SwitchAlarmState(AlarmCode);

                if (IsEnabledAlarmsLog)
                    AddMessage(ControlCommandTypes.BlockCommandChange, AlarmCode, args.Ticks, AlarmBinding);
            }
            catch { }
        }
        
        private void RModeReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                var rmode = args.ToInt();
                RModeProcessing(rmode);
            }
            catch { }

            // After a remote-mode read, status and command are re-read from their tags. This runs
            // outside the try, so it happens even when the remote-mode value could not be parsed.
            InitState();
            InitCommand();
        }

        #endregion

        #region Preset

        /// <summary>
        /// Returns a new list with variant 1 "Обычный" and variant 2 "УПН" on each call.
        /// </summary>
        public override List<VariantViewModel> GetVariants()
        {
            var variants = new List<VariantViewModel>
            {
                new VariantViewModel(1, "Обычный"),
                new VariantViewModel(2, "УПН")
            };
            return variants;
        }
        #endregion

        /// <summary>
        /// Returns the wrapped faceplate model that all forwarding properties edit.
        /// </summary>
        public override BaseControlProcess GetModel() => _pump;

    }
}
