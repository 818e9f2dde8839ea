/*
 * Connects a louvers faceplate model to live tag bindings and turns integer tag codes into valve
 * states, commands and alarm-log entries. The constructor creates bindings whose source strings
 * are stored on the model. In the editor it carries old color and pump-message settings over into
 * the valve fields. In the viewer it registers reads and writes with the data access provider and
 * attaches value handlers; otherwise it fills in fixed clamp values. Both the handlers and
 * InitState/InitCommand use the mapping 0 = closed/close, 1 = intermediate/gradual, 2 =
 * opened/open. InitState/InitCommand re-read the tags at construction, after each RMode read and
 * when power returns. Operator actions write codes back to the command and mode tags and add
 * entries to the shared alarm storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using Shared.MvvmHelpers.Tools;
using Trainer.Alarm.Storage;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.MessageInfo;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Helpers;
using Trainer.Model;
using Trainer.Model.ViewModel;
using Trainer.Model.Valves;
using Trainer.Pcs7Trends.ViewModel;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Faceplates.Louvers01.ViewModel
{
    /// <summary>
    /// The view model passes itself as the message source when configuring alarm items, so it must
    /// keep the interfaces that the message view models read from it.
    /// </summary>
    public sealed class Louvers01ViewModel : BaseControlProcessViewModel, IValveStateMessage, INameMessage
    {
        #region Constructors

        /// <summary>
        /// The bindings must exist before the UsedInViewer branch registers them, and
        /// InitState/InitCommand run last so that they see the registered bindings and the final
        /// colors.
        /// </summary>
        public Louvers01ViewModel(Louvers01Faceplate louvers, WeakEventsBus eventsBus)
            : base(louvers, eventsBus)
        {
            // The model is required: every source, color and size property below reads from and
            // writes to it.
            _louvers = louvers ?? throw new ArgumentNullException("Louvers01ViewModel argument louvers is null.");

            // The lambda stores each source the binding reports back into the model's PVSource,
            // which keeps the binding and the persisted source string aligned. The same pattern is
            // used for the other bindings below.
            PVBinding = new TagBindingViewModel(PVSource)
            {
                IsEnabledClampScale = true
            }.Subscribe((source) => PVSource = source);

            MVBinding = new TagBindingViewModel(MVSource)
            {
                IsEnabledClampScale = true
            }.Subscribe((source) => MVSource = source);

            STTBinding = new TagBindingViewModel(STTSource).Subscribe((source) => STTSource = source);

            CmdSetBinding = new TagBindingViewModel(CmdSetSource).Subscribe((source) => CmdSetSource = source);

            AlarmBinding = new TagBindingViewModel(AlarmSource).Subscribe((source) => AlarmSource = source);

            Title = Name + "/Vlr";

            // CASMode is removed from the inherited mode list, so it is not offered as a choice on
            // this faceplate.
            ModeItems.Remove(CASMode);

            ModeMessages = new ModeMessagesViewModel(_louvers.ModeMessages);
            ValveCommandMessages = new ValveCommandMessagesViewModel(_louvers.ValveCommandMessages);
            StateMessages = new ValveStateMessagesViewModel(_louvers.StateMessages);
            SetMVMessage = new MessageViewInfoViewModel("Изменение процента открытия", _louvers.SetMVMessage);

            // Editor-only migration: the older working and stopped colors become the opened and
            // closed colors. They are then reset to a default Color, so the copy happens only
            // once.
            if(UsedInEditor)
            {
                if(!ColorTool.IsDefaultColor(_louvers.WorkingColor))
                {
                    OpenedColor = _louvers.WorkingColor;
                    _louvers.WorkingColor = new Color();
                }

                if(!ColorTool.IsDefaultColor(_louvers.StoppedColor))
                {
                    ClosedColor = _louvers.StoppedColor;
                    _louvers.StoppedColor = new Color();
                }

                //Если script-object содержит объект сообщений, но они не инициализировались, то были скопированы из PumpCommandMessages
                if(_louvers.PumpCommandMessages != null)
                {
                    // The pump stop message feeds both the close and the stop command messages,
                    // and the pump run message feeds the open message. The pump object is then set
                    // to null so the copy is not repeated on the next load.
                    ValveCommandMessages.CmdCloseMessage.Message = _louvers.PumpCommandMessages.CmdStopMessage.Message;
                    ValveCommandMessages.CmdCloseMessage.BackgroundColor = _louvers.PumpCommandMessages.CmdStopMessage.BackgroundColor;
                    ValveCommandMessages.CmdCloseMessage.ForegroundColor = _louvers.PumpCommandMessages.CmdStopMessage.ForegroundColor;

                    ValveCommandMessages.CmdOpenMessage.Message = _louvers.PumpCommandMessages.CmdRunMessage.Message;
                    ValveCommandMessages.CmdOpenMessage.BackgroundColor = _louvers.PumpCommandMessages.CmdRunMessage.BackgroundColor;
                    ValveCommandMessages.CmdOpenMessage.ForegroundColor = _louvers.PumpCommandMessages.CmdRunMessage.ForegroundColor;

                    ValveCommandMessages.CmdStopMessage.Message = _louvers.PumpCommandMessages.CmdStopMessage.Message;
                    ValveCommandMessages.CmdStopMessage.BackgroundColor = _louvers.PumpCommandMessages.CmdStopMessage.BackgroundColor;
                    ValveCommandMessages.CmdStopMessage.ForegroundColor = _louvers.PumpCommandMessages.CmdStopMessage.ForegroundColor;

                    _louvers.PumpCommandMessages = null;
                }
            }

            // Viewer only: each configured tag is registered for reading, and CmdSet and RMode
            // also for writing, because those two are written back by operator actions.
            if(UsedInViewer)
            {
                if(STTBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(STTBinding.CurrentBinding);
                    STTBinding.ValueReaded += STTReadedHandler;
                }

                if(MVBinding.IsSet)
                {
                    // MV values are not shown through a dedicated read registration here. The
                    // handler passes each MV value on to the Out tag.
                    MVBinding.ValueReaded += MVReadedHandler;
                }

                if(CmdSetBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(CmdSetBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(CmdSetBinding.CurrentBinding);
                    CmdSetBinding.ValueReaded += CmdSetReadedHandler;
                }

                if(AlarmBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(AlarmBinding.CurrentBinding);
                    AlarmBinding.ValueReaded += AlarmReadedHandler;
                }

                if(RModeBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(RModeBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(RModeBinding.CurrentBinding);
                    RModeBinding.ValueReaded += RModeReadedHandler;
                }
            }
            else
            {
                // Outside the viewer, each binding gets a fixed clamp value so the faceplate draws
                // with sample values, for example PV and MV at their scale maximum.
                PVBinding.SetClampValue(PVBinding.Scale.Maximum);
                MVBinding.SetClampValue(MVBinding.Scale.Maximum);
                STTBinding.SetClampValue(1);
                CmdSetBinding.SetClampValue(2);
                MDBinding.SetClampValue(MANMode.Code);
                RModeBinding.SetClampValue(RemoteMode.Code);
                AlarmBinding.SetClampValue(0);

                _selectedMode = MANMode;
                _selectedRMode = RemoteMode;

                // The backing fields are set directly, which skips SwitchValveState and the other
                // setter logic. The colors are therefore assigned explicitly.
                _currentState = ValveStates.Closed;
                CurrentStateColor = ClosedColor;

                _currentCommand = ValveCommands.Close;
                CurrentCommandColor = CloseCommandColor;
            }

            // Trends depend on live bindings, so they are built only in the viewer.
            if(UsedInViewer)
                Trend = new Pcs7TrendCollectionViewModel(GetTrendItems());

            Variants = GetVariants();
            SelectedVariant = Variants.FirstOrDefault((variant) => variant.Variant == Variant);

            // Both methods do nothing outside the viewer. In the viewer they bring state, alarm,
            // command and remote mode in line with the tag values read now.
            InitState();
            InitCommand();
        }

        /// <summary>
        /// Turns the STT code into a state: 0 = Closed, 1 = Intermediate, 2 = Opened. Any other
        /// code leaves the state unchanged but is still logged. If the conversion throws, both the
        /// state change and the log entry are skipped.
        /// </summary>
        private void STTReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                int code = args.ToInt();

                switch(code)
                {
                    case 0:
                        CurrentState = ValveStates.Closed;
                        break;
                    case 1:
                        CurrentState = ValveStates.Intermediate;
                        break;
                    case 2:
                        CurrentState = ValveStates.Opened;
                        break;
                }

                if (IsEnabledAlarmsLog)
                    AddMessage(ControlCommandTypes.StateChanged, code, args.Ticks, STTBinding);
            }
            catch { }
        }

        /// <summary>
        /// Forwards every MV value unchanged to the Out tag, if one is configured. Conversion or
        /// write errors are swallowed.
        /// </summary>
        private void MVReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                double origin = args.ToDouble();

                if(OutBinding.IsSet)
                    ServiceContext.DataAccessProvider.Write(OutBinding.CurrentBinding, origin);
            }
            catch { }
        }

        /// <summary>
        /// Maps the command code through CmdSetProcessing. An unknown code yields Undefined.
        /// </summary>
        private void CmdSetReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                int code = args.ToInt();
                CurrentCommand = CmdSetProcessing(code);
            }
            catch { }
        }

        /// <summary>
        /// An alarm code of 1 blocks commands, and any other value unblocks them. Each reading is
        /// logged as a block-command state change.
        /// </summary>
        private void AlarmReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                int code = args.ToInt();
                SwitchAlarmState(code);

                if (IsEnabledAlarmsLog)
                    AddMessage(ControlCommandTypes.BlockCommandStateChanged, code, args.Ticks, AlarmBinding);
            }
            catch { }
        }

        /// <summary>
        /// InitState and InitCommand sit outside the try block, so they still run when the RMode
        /// value cannot be converted.
        /// </summary>
        private void RModeReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                int code = args.ToInt();
                RModeProcessing(code);
            }
            catch { }

            InitState();
            InitCommand();
        }
        #endregion

        #region Props

        /// <summary>
        /// The model that persists all sources, colors and item sizes of this view model.
        /// </summary>
        private readonly Louvers01Faceplate _louvers;

        public override bool IsAllowedTrendsPage => true;

        public TagBindingViewModel STTBinding { get; set; }
        /// <summary>
        /// Pass-through to the model with a change notification. CmdSetSource and AlarmSource below
        /// follow the same pattern.
        /// </summary>
        public string STTSource
        {
            get => _louvers.STTSource;
            set
            {
                _louvers.STTSource = value;
                OnPropertyChanged("STTSource");
            }
        }

        /// <summary>
        /// Colors live on the model, so changes made in the editor are saved with the faceplate.
        /// </summary>
        public System.Windows.Media.Color ClosedColor
        {
            get => _louvers.ClosedColor;
            set
            {
                _louvers.ClosedColor = value;
                OnPropertyChanged("ClosedColor");
            }
        }
        public System.Windows.Media.Color IntermediateColor
        {
            get => _louvers.IntermediateColor;
            set
            {
                _louvers.IntermediateColor = value;
                OnPropertyChanged("IntermediateColor");
            }
        }
        public System.Windows.Media.Color OpenedColor
        {
            get => _louvers.OpenedColor;
            set
            {
                _louvers.OpenedColor = value;
                OnPropertyChanged("OpenedColor");
            }
        }

        public TagBindingViewModel CmdSetBinding { get; set; }
        public string CmdSetSource
        {
            get => _louvers.CmdSetSource;
            set
            {
                _louvers.CmdSetSource = value;
                OnPropertyChanged("CmdSetSource");
            }
        }

        public TagBindingViewModel AlarmBinding { get; set; }
        public string AlarmSource
        {
            get => _louvers.AlarmSource;
            set
            {
                _louvers.AlarmSource = value;
                OnPropertyChanged("AlarmSource");
            }
        }

        /// <summary>
        /// A new value is accepted only when the mode may be changed and the value differs from the
        /// current one. A null value is stored, but nothing is written to the tag or logged.
        /// Otherwise the mode Code is written to the MD tag and logged with the current time.
        /// </summary>
        public override TextDiscreteStateViewModel SelectedMode
        {
            get => _selectedMode;

            set
            {
                if (IsModeChangable && value != _selectedMode)
                {
                    SetValue(ref _selectedMode, value, "SelectedMode");

                    if (MDBinding.IsSet && _selectedMode != null)
                    {
                        ServiceContext.DataAccessProvider.Write(MDBinding.CurrentBinding, _selectedMode.Code);

                        if (IsEnabledAlarmsLog)
                            AddMessage(ControlCommandTypes.ModeDiscreteStateChanged,
                                _selectedMode.Code, DateTime.Now.Ticks, MDBinding);
                    }

                    // The boolean mode flags depend on SelectedMode, so bound views are told to
                    // re-read them.
                    OnPropertyChanged("IsManModeSelected");
                    OnPropertyChanged("IsAutoModeSelected");
                }
            }
        }

        private ValveStates _currentState;
        /// <summary>
        /// Setting an unchanged state does nothing. InitState calls SwitchValveState directly so
        /// that it can still refresh the color.
        /// </summary>
        public ValveStates CurrentState
        {
            get => _currentState;
            set
            {
                if (_currentState != value)
                    SwitchValveState(value);
            }
        }

        public ModeMessagesViewModel ModeMessages { get; }
        public ValveCommandMessagesViewModel ValveCommandMessages { get; }
        public ValveStateMessagesViewModel StateMessages { get; }

        public MessageViewInfoViewModel SetMVMessage { get; }

        /// <summary>
        /// Width and height are kept in the model's ItemSize, so they are saved with the faceplate.
        /// </summary>
        public double ItemWidth
        {
            get => _louvers.ItemSize.Width;
            set
            {
                _louvers.ItemSize.Width = value;
                OnPropertyChanged("ItemWidth");
            }
        }

        public double ItemHeight
        {
            get => _louvers.ItemSize.Height;
            set
            {
                _louvers.ItemSize.Height = value;
                OnPropertyChanged("ItemHeight");
            }
        }

        public override bool IsLouvers01 => true;

        #endregion

        #region Methods

        /// <summary>
        /// The state is always stored. The color follows the state only while detach mode is not
        /// selected; in detach mode the current color stays as it is. Any state other than the
        /// three listed also leaves the color unchanged.
        /// </summary>
        private void SwitchValveState(ValveStates processingState)
        {
            SetValue(ref _currentState, processingState, "CurrentState");

            if(!IsDetachModeSelected)
            {
                switch(processingState)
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
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Only an alarm code of exactly 1 blocks commands. For example, 0 or 2 both leave
        /// HasBlockCommand false.
        /// </summary>
        private void SwitchAlarmState(int alarmCode)
        {
            if(alarmCode == 1)
                HasBlockCommand = true;
            else
                HasBlockCommand = false;
        }

        /// <summary>
        /// Stores the command and raises CurrentCommand without touching CurrentCommandColor.
        /// </summary>
        protected override void SwitchValveCommand(ValveCommands processingCommand)
        {
            SetValue(ref _currentCommand, processingCommand, "CurrentCommand");
        }

        /// <summary>
        /// Maps 0 → Close, 1 → Gradual, 2 → Open and any other code → Undefined. WriteValveCommand
        /// performs the reverse mapping.
        /// </summary>
        private ValveCommands CmdSetProcessing(int cmdCode)
        {
            ValveCommands processingCommand = ValveCommands.Undefined;

            switch(cmdCode)
            {
                case 0:
                    processingCommand = ValveCommands.Close;
                    break;
                case 1:
                    processingCommand = ValveCommands.Gradual;
                    break;
                case 2:
                    processingCommand = ValveCommands.Open;
                    break;
            }

            return processingCommand;
        }
        /// <summary>
        /// Reads the current STT and alarm values directly instead of waiting for a change event.
        /// No log entry is made here, and conversion errors are ignored so that startup continues.
        /// </summary>
        protected override void InitState()
        {
            if(UsedInViewer)
            {
                if(STTBinding.IsSet)
                {
                    try
                    {
                        // Calls SwitchValveState without the equality check in the CurrentState
                        // setter, so the color is re-applied even when the state is unchanged, for
                        // example after power returns.
                        switch(STTBinding.ToInt())
                        {
                            case 0:
                                SwitchValveState(ValveStates.Closed);
                                break;
                            case 1:
                                SwitchValveState(ValveStates.Intermediate);
                                break;
                            case 2:
                                SwitchValveState(ValveStates.Opened);
                                break;
                        }
                    }
                    catch
                    { }
                }

                if(AlarmBinding.IsSet)
                {
                    try
                    {
                        int code = AlarmBinding.ToInt();
                        SwitchAlarmState(code);
                    }
                    catch
                    { }
                }
            }
        }

        protected override void InitCommand()
        {
            // The base initialization runs first, then the CmdSet command and the remote mode are
            // taken from their tags.
            base.InitCommand();

            if(UsedInViewer)
            {
                if(CmdSetBinding.IsSet)
                {
                    try
                    {
                        int code = CmdSetBinding.ToInt();
                        // Same code mapping as CmdSetProcessing. A code outside 0–2 stores
                        // Undefined.
                        ValveCommands processingCommand = ValveCommands.Undefined;
                        switch(code)
                        {
                            case 0:
                                processingCommand = ValveCommands.Close;
                                break;
                            case 1:
                                processingCommand = ValveCommands.Gradual;
                                break;
                            case 2:
                                processingCommand = ValveCommands.Open;
                                break;
                        }
                        SwitchValveCommand(processingCommand);
                    }
                    catch
                    { }
                }

                if(RModeBinding.IsSet)
                {
                    try
                    {
                        int code = RModeBinding.ToInt();
                        RModeProcessing(code);
                    }
                    catch
                    { }
                }
            }
        }

        /// <summary>
        /// With power, state and command are re-read from the tags, which also restores their
        /// colors. Without power, both colors switch to one fixed color, overriding the state-based
        /// colors until power returns.
        /// </summary>
        protected override void PowerProcessing()
        {
            if(HasPower)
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

        /// <summary>
        /// The command is shown locally first, then written as a code: Open → 2, Gradual → 1, Close
        /// → 0. Any other command, Undefined included, also writes 1. Without a CmdSet binding,
        /// only the local value changes and nothing is logged.
        /// </summary>
        public override void WriteValveCommand(ValveCommands command)
        {
            CurrentCommand = command;

            switch(command)
            {
                case ValveCommands.Open:
                    if(CmdSetBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.Write(CmdSetBinding.CurrentBinding, 2);

                        if(IsEnabledAlarmsLog)
                            AddMessage(ControlCommandTypes.ValveCommandChanged, 2, DateTime.Now.Ticks, CmdSetBinding);
                    }
                    break;
                case ValveCommands.Gradual:
                    if(CmdSetBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.Write(CmdSetBinding.CurrentBinding, 1);

                        if(IsEnabledAlarmsLog)
                            AddMessage(ControlCommandTypes.ValveCommandChanged, 1, DateTime.Now.Ticks, CmdSetBinding);
                    }
                    break;
                case ValveCommands.Close:
                    if(CmdSetBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.Write(CmdSetBinding.CurrentBinding, 0);

                        if(IsEnabledAlarmsLog)
                            AddMessage(ControlCommandTypes.ValveCommandChanged, 0, DateTime.Now.Ticks, CmdSetBinding);
                    }
                    break;
                default:
                    if(CmdSetBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.Write(CmdSetBinding.CurrentBinding, 1);

                        if(IsEnabledAlarmsLog)
                            AddMessage(ControlCommandTypes.ValveCommandChanged, 1, DateTime.Now.Ticks, CmdSetBinding);
                    }
                    break;
            }
        }

        /// <summary>
        /// State, command and their colors are reset through the backing fields, so no change
        /// notifications are raised for them. The remote mode, by contrast, is set through SetValue
        /// and does notify.
        /// </summary>
        public override void ResetState()
        {
            base.ResetState();

            SetValue(ref _selectedRMode, RemoteMode, "SelectedRMode");

            _currentState = ValveStates.Closed;
            _currentStateColor = ClosedColor;

            _currentCommand = ValveCommands.Close;
            _currentCommandColor = CloseCommandColor;
        }

        /// <summary>
        /// Builds a blank alarm item for the binding and sets the action value as the binding's
        /// engineering-unit string. The item is then configured by the message set that matches the
        /// type, and finally stored in the shared alarm storage. For example, a StateChanged entry
        /// with code 2 is configured by StateMessages. Any unlisted type gets a default text of the
        /// form "type = value".
        /// </summary>
        protected override void AddMessage(ControlCommandTypes controlCommandType, IComparable value, long tripTicks,
            TagBindingViewModel binding)
        {
            AlarmItem item = CreateBlankMessage(tripTicks, binding);

            item.ActionValue = binding.ToEUFormattedString(value);

            switch(controlCommandType)
            {
                case ControlCommandTypes.ModeDiscreteStateChanged:
                    ModeMessages.MessageConfigure(item, this);
                    break;
                case ControlCommandTypes.ValveCommandChanged:
                    ValveCommandMessages.MessageConfigure(item, this);
                    break;
                case ControlCommandTypes.SetValueByUser:
                    SetMVMessage.MessageConfigure(item, this, binding);
                    break;
                case ControlCommandTypes.StateChanged:
                    StateMessages.MessageConfigure(item, this);
                    break;
                case ControlCommandTypes.BlockCommandStateChanged:
                    BlockCommandMessages.MessageConfigure(item, (IBlockCommandMessage)this);
                    break;
                case ControlCommandTypes.PowerStateChanged:
                    PowerMessages.MessageConfigure(item, (IPowerMessage)this);
                    break;
                default:
                    item.SetDefault($"{controlCommandType} = {value}");
                    break;
            }

            AmbientContext.AlarmStorageContext.Storage.Add(item);
        }

        /// <summary>
        /// Returns zero, one or two trends. PV and MV are each included only when checked and
        /// scaled, each with its own fixed color and with Description as the label.
        /// </summary>
        public override List<Pcs7Trend> GetTrendItems()
        {
            List<Pcs7Trend> trendItems = new List<Pcs7Trend>();

            if(PVBinding.IsChecked && PVBinding.Scale != null)
            {
                var backgroundColor = (Color)ColorConverter.ConvertFromString("#00d4cd");
                Pcs7Trend item = new Pcs7Trend(PVBinding.CurrentBinding, Description, backgroundColor);
                trendItems.Add(item);
            }

            if(MVBinding.IsChecked && MVBinding.Scale != null)
            {
                var backgroundColor = (Color)ColorConverter.ConvertFromString("#ffc74e");
                Pcs7Trend item = new Pcs7Trend(MVBinding.CurrentBinding, Description, backgroundColor);
                trendItems.Add(item);
            }

            return trendItems;
        }

        public override string ToString()
        {
            return "Louvers 01";
        }

        #region Command Changed Value

        /// <summary>
        /// Only in the viewer, and only for the "MV" parameter, other change panels are closed and
        /// a value-change panel bound to MV is opened. Each value the operator enters is logged as
        /// SetValueByUser. Any other parameter is ignored.
        /// </summary>
        protected override void ExecuteChangeValue(object parameter)
        {
            if(UsedInViewer)
            {
                if(parameter is string name && name.Equals("MV"))
                {
                    CloseAllChangePanels();
                    ChangeValue = new OriginChangeValueViewModel("Команда",
                        MVBinding, this);

                    ChangeValue.ExtendedProcessing = (mv) =>

                    AddMessage(ControlCommandTypes.SetValueByUser, mv, DateTime.Now.Ticks, MVBinding);
                }
            }
        }
        #endregion

        #region Variant
        /// <summary>
        /// Same two variants as the design-time view model, so variant numbers stored in a saved
        /// faceplate match in both.
        /// </summary>
        public override List<VariantViewModel> GetVariants()
            => new List<VariantViewModel>
            {
                new VariantViewModel(1, "Обычный"),
                new VariantViewModel(2, "УПН")
            };
        #endregion

        /// <summary>
        /// Returns the model instance this view model reads from and writes to.
        /// </summary>
        public override BaseControlProcess GetModel() => _louvers;
        #endregion
    }
}
