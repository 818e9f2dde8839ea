/*
 * Wraps a RegValve01Control model in a faceplate view model. Most settings are exposed as bindable
 * properties that write straight through to the model and raise change notifications. In the
 * viewer, the constructor registers tag bindings with the data-access provider and subscribes to
 * their read events. A PV read becomes a valve state that is written to the STT tag, and an STT
 * read updates the displayed state and colour. MV, or the three command bits, become the current
 * command. Operator commands go the other way through WriteValveCommand, which writes MV and/or
 * the bit tags and logs through AddMessage into the alarm storage; outside the viewer the
 * constructor instead seeds clamp values and a closed, manual, remote default state.
 */
using System;
using System.Linq;
using System.Windows.Media;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using Shared.Utils;
using Trainer.Alarm.Storage;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Model.Valves;
using Trainer.Model.ViewModel;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Faceplates.RegValve01.ViewModel
{
    /// <summary>
    /// Passes itself as the context object to the message view models' MessageConfigure calls in
    /// AddMessage, which is what the implemented message interfaces serve.
    /// </summary>
    public sealed class RegValve01ControlViewModel : BaseControlProcessViewModel, IValveStateMessage, INameMessage
    {
        #region ЛОКАЛЬНЫЕ ПОЛЯ

        /// <summary>
        /// Backing model for every pass-through property below; assigned once in the constructor,
        /// which throws if it is null, so it is never null afterwards.
        /// </summary>
        private readonly RegValve01Control _reg;

        #endregion

        #region СВОЙСТВА ViewModel

        public override bool IsAllowedTrendsPage => true;

        /// <summary>
        /// Binding for the valve state code tag; the constructor subscribes it so that choosing a
        /// new source writes that source back into STTSource and so into the model.
        /// </summary>
        public TagBindingViewModel STTBinding { get; set; }

        /// <summary>
        /// Same pass-through pattern as the other model-backed properties: the value lives only in
        /// _reg, and the setter raises a notification without comparing the old and new values.
        /// </summary>
        public string STTSource
        {
            get => _reg.STTSource;
            set
            {
                _reg.STTSource = value;
                OnPropertyChanged(nameof(STTSource));
            }
        }

        public Color ClosedColor
        {
            get => _reg.ClosedColor;
            set
            {
                _reg.ClosedColor = value;
                OnPropertyChanged(nameof(ClosedColor));
            }
        }

        public Color IntermediateColor
        {
            get => _reg.IntermediateColor;
            set
            {
                _reg.IntermediateColor = value;
                OnPropertyChanged(nameof(IntermediateColor));
            }
        }

        public Color OpenedColor
        {
            get => _reg.OpenedColor;
            set
            {
                _reg.OpenedColor = value;
                OnPropertyChanged(nameof(OpenedColor));
            }
        }

        /// <summary>
        /// Lower threshold used by StateProcessing when IsEnabledCloseLimit is true; together with
        /// OpenLimit it also defines the midpoint used when a limit is disabled.
        /// </summary>
        public double CloseLimit
        {
            get => _reg.CloseLimit;
            set
            {
                _reg.CloseLimit = value;
                OnPropertyChanged(nameof(CloseLimit));
            }
        }

        /// <summary>
        /// Upper threshold used by StateProcessing when IsEnabledOpenLimit is true, e.g. OpenLimit
        /// 90 makes any PV of 90 or more read as Opened.
        /// </summary>
        public double OpenLimit
        {
            get => _reg.OpenLimit;
            set
            {
                _reg.OpenLimit = value;
                OnPropertyChanged(nameof(OpenLimit));
            }
        }

        /// <summary>
        /// When false, StateProcessing stops using CloseLimit as a threshold and reports Closed
        /// only for a PV below the midpoint that is close to the PV scale minimum.
        /// </summary>
        public bool IsEnabledCloseLimit
        {
            get => _reg.IsEnabledCloseLimit;
            set
            {
                _reg.IsEnabledCloseLimit = value;
                OnPropertyChanged(nameof(IsEnabledCloseLimit));
            }
        }

        /// <summary>
        /// When false, StateProcessing reports Opened only for a PV above the midpoint that is
        /// close to the PV scale maximum.
        /// </summary>
        public bool IsEnabledOpenLimit
        {
            get => _reg.IsEnabledOpenLimit;
            set
            {
                _reg.IsEnabledOpenLimit = value;
                OnPropertyChanged(nameof(IsEnabledOpenLimit));
            }
        }

        /// <summary>
        /// The three command-bit bindings are used as a set: the bit-based code paths run only when
        /// CmdOn, CmdOff and CmdStop are all set.
        /// </summary>
        public TagBindingViewModel CmdOnBinding { get; set; }

        public string CmdOnSource
        {
            get => _reg.CmdOnSource;
            set
            {
                _reg.CmdOnSource = value;
                OnPropertyChanged(nameof(CmdOnSource));
            }
        }

        public TagBindingViewModel CmdOffBinding { get; set; }

        public string CmdOffSource
        {
            get => _reg.CmdOffSource;
            set
            {
                _reg.CmdOffSource = value;
                OnPropertyChanged(nameof(CmdOffSource));
            }
        }

        public TagBindingViewModel CmdStopBinding { get; set; }

        public string CmdStopSource
        {
            get => _reg.CmdStopSource;
            set
            {
                _reg.CmdStopSource = value;
                OnPropertyChanged(nameof(CmdStopSource));
            }
        }

        /// <summary>
        /// Ignores the change when mode changes are not allowed or the value is unchanged;
        /// otherwise stores it, writes its code to the MD tag and logs it if enabled. A null value
        /// is stored without any write. The two derived mode flags are refreshed in every case that
        /// gets past the first check.
        /// </summary>
        public override TextDiscreteStateViewModel SelectedMode
        {
            get => _selectedMode;

            set
            {
                if (!IsModeChangable || value == _selectedMode)
                    return;

                SetValue(ref _selectedMode, value);

                if (MDBinding.IsSet && _selectedMode != null)
                {
                    ServiceContext.DataAccessProvider.Write(MDBinding.CurrentBinding, _selectedMode.Code);
                    if (IsEnabledAlarmsLog)
                        // ReSharper disable once ArrangeThisQualifier
                        this.AddMessage(ControlCommandTypes.Mode, _selectedMode.Code, DateTime.Now.Ticks,
                            MDBinding);
                }

                OnPropertyChanged(nameof(IsManModeSelected));
                OnPropertyChanged(nameof(IsAutoModeSelected));
            }
        }

        /// <summary>
        /// Starting value only; the designer branch of the constructor overwrites it with Closed,
        /// and in the viewer InitState replaces it from the STT tag.
        /// </summary>
        private ValveStates _currentState = ValveStates.Intermediate;

        /// <summary>
        /// Setting an equal value does nothing; any other value goes through SwitchValveState,
        /// which both raises the change notification and recolours the state indicator.
        /// </summary>
        public ValveStates CurrentState
        {
            get => _currentState;

            set
            {
                if (_currentState == value)
                    return;

                SwitchValveState(value);
            }
        }

        public ModeMessagesViewModel ModeMessages { get; }

        public ValveCommandMessagesViewModel ValveCommandMessages { get; }

        public ValveStateMessagesViewModel StateMessages { get; }

        /// <summary>
        /// Delegates to the button object held by the model rather than keeping its own instance.
        /// </summary>
        public FaceplateDisplayButtonViewModel PidFaceplateDisplayButton =>
            _reg.PidFaceplateDisplayButton.ViewModel;

        /// <summary>
        /// Reads and writes the model's ItemSize directly.
        /// </summary>
        public double ItemWidth
        {
            get => _reg.ItemSize.Width;
            set
            {
                _reg.ItemSize.Width = value;
                OnPropertyChanged(nameof(ItemWidth));
            }
        }

        public double ItemHeight
        {
            get => _reg.ItemSize.Height;
            set
            {
                _reg.ItemSize.Height = value;
                OnPropertyChanged(nameof(ItemHeight));
            }
        }

        public override bool IsRegValve01 => true;

        #endregion

        #region КОНСТРУКТОРЫ

        /// <summary>
        /// Order matters: the bindings are built first because every later step tests their IsSet,
        /// the message view models come before any read handler can log, and InitState/InitCommand
        /// run last so that they read tags already registered above.
        /// </summary>
        public RegValve01ControlViewModel(RegValve01Control reg, Trainer.Helpers.WeakEventsBus eventsBus) : base(reg, eventsBus)
        {
            // ReSharper disable once ExceptionNotDocumented
            _reg = reg ?? throw new ArgumentNullException(nameof(RegValve01ControlViewModel) + @" argument reg is null.");

            // PV and MV are analog values clamped to their scale; each Subscribe callback writes a
            // newly chosen source back to the model through the matching Source property.
            PVBinding = new TagBindingViewModel(PVSource)
            {
                IsEnabledClampScale = true
            }.Subscribe(source => PVSource = source);

            MVBinding = new TagBindingViewModel(MVSource)
            {
                IsEnabledClampScale = true
            }.Subscribe(source => MVSource = source);

            STTBinding = new TagBindingViewModel(STTSource).Subscribe(source => STTSource = source);

            CmdOnBinding = new TagBindingViewModel(CmdOnSource).Subscribe(source => CmdOnSource = source);

            CmdOffBinding = new TagBindingViewModel(CmdOffSource).Subscribe(source => CmdOffSource = source);

            CmdStopBinding = new TagBindingViewModel(CmdStopSource).Subscribe(source => CmdStopSource = source);

            // Builds the title from the name plus a fixed suffix.
            Title = Name + @"/VlvMotL";

            // CAS mode is not offered for this valve, so it is dropped from the list of selectable
            // modes.
            ModeItems.Remove(CASMode);

            ModeMessages = new ModeMessagesViewModel(_reg.ModeMessages);

            ValveCommandMessages = new ValveCommandMessagesViewModel(_reg.ValveCommandMessages);

            StateMessages = new ValveStateMessagesViewModel(_reg.StateMessages);

            // Viewer branch: only bindings that are set get registered with the provider and get
            // read handlers attached.
            if (UsedInViewer)
            {
                if (PVBinding.IsSet)
                    PVBinding.ValueReaded += PVReadedHandler;

                // STT is always registered for reading. It is registered for writing only when PV
                // is set, because PVReadedHandler is the code that writes the computed state into
                // STT.
                if (STTBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(STTBinding.CurrentBinding);
                    if (PVBinding.IsSet) ServiceContext.DataAccessProvider.AddWriteBinding(STTBinding.CurrentBinding);
                    STTBinding.ValueReaded += STTReadedHandler;
                }

                // MV drives the command only when the command-bit set is incomplete; with all
                // three bits set, CmdReadedHandler takes over.
                if (MVBinding.IsSet)
                    if (CmdOnBinding.IsNotSet || CmdOffBinding.IsNotSet || CmdStopBinding.IsNotSet)
                        MVBinding.ValueReaded += MVReadedHandler;

                // Each bit tag is registered for both reading and writing because
                // WriteValveCommand writes all three, and all three share one handler that
                // re-reads the whole set.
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

                // Remote-mode changes re-run InitState and InitCommand through RModeReadedHandler.
                if (RModeBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(RModeBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(RModeBinding.CurrentBinding);
                    RModeBinding.ValueReaded += RModeReadedHandler;
                }
            }
            else
            {
                // Designer branch: clamp values give the faceplate fixed sample values to show,
                // with PV and MV at their scale maximum and the mode clamps set to the MAN and
                // Remote codes.
                PVBinding.SetClampValue(PVBinding.Scale.Maximum);
                MVBinding.SetClampValue(MVBinding.Scale.Maximum);
                STTBinding.SetClampValue(2);
                CmdOnBinding.SetClampValue(1);
                CmdOffBinding.SetClampValue(0);
                CmdStopBinding.SetClampValue(0);
                MDBinding.SetClampValue(MANMode.Code);
                RModeBinding.SetClampValue(RemoteMode.Code);

                // Backing fields are assigned directly so that no tag write, log entry or setter
                // logic runs in the designer.
                _selectedMode = MANMode;
                _selectedRMode = RemoteMode;

                _currentState = ValveStates.Closed;
                CurrentStateColor = ClosedColor;
                CurrentStateText = ClosingText;

                _currentCommand = ValveCommands.Close;
                CurrentCommandColor = CloseCommandColor;
                CurrentCommandText = ClosingText;
            }     

            // Trends are built only in the viewer, from the checked PV/MV bindings returned by
            // GetTrendItems.
            if (UsedInViewer)
                Trend = new Pcs7Trends.ViewModel.Pcs7TrendCollectionViewModel(GetTrendItems());

            Variants = GetVariants();
            // Picks the variant whose number equals the model's Variant; if none matches,
            // SelectedVariant becomes null.
            SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);

            // Both calls return early outside the viewer (InitCommand after running its base), so
            // the designer defaults above stay in place.
            InitState();
            InitCommand();
        }

        #endregion

        #region ПРИВАТНЫЕ МЕТОДЫ

        /// <summary>
        /// Example with CloseLimit 10 and OpenLimit 90: pvMid is 50. With both limits enabled, a PV
        /// of 92 gives Opened, 8 gives Closed and 40 gives Intermediate. The open test runs first,
        /// so if the limits overlap, Opened wins.
        /// </summary>
        private ValveStates StateProcessing(double pv)
        {
            double pvMid = (OpenLimit - CloseLimit) / 2 + CloseLimit;
            if (IsEnabledOpenLimit)
            {
                if (pv >= OpenLimit) return ValveStates.Opened;
            }
            else
            {
                // Without an open limit, the PV must be above the midpoint and also equal, within
                // DoubleUtil tolerance, to the scale maximum; e.g. on a 0..100 scale only about
                // 100 counts as Opened.
                if (pv > pvMid && DoubleUtil.AreClose(pv, PVBinding.Scale.Maximum)) return ValveStates.Opened;
            }

            if (IsEnabledCloseLimit)
            {
                if (pv <= CloseLimit) return ValveStates.Closed;
            }
            else
            {
                if (pv < pvMid && DoubleUtil.AreClose(pv, PVBinding.Scale.Minimum)) return ValveStates.Closed;
            }

            return ValveStates.Intermediate;
        }

        /// <summary>
        /// Decodes MV as a three-position command: on a 0..100 scale, 50 gives Stop, 100 gives
        /// Open, 0 gives Close and anything else, e.g. 30, gives Undefined. These are the same
        /// three values that WriteValveCommand writes.
        /// </summary>
        private ValveCommands CommandProcessing(double mv)
        {
            double mvMid = (MVBinding.Scale.Maximum - MVBinding.Scale.Minimum) / 2 + MVBinding.Scale.Minimum;
            if (DoubleUtil.AreClose(mv, mvMid)) return ValveCommands.Stop;
            if (mv > mvMid && DoubleUtil.AreClose(mv, MVBinding.Scale.Maximum)) return ValveCommands.Open;
            if (mv < mvMid && DoubleUtil.AreClose(mv, MVBinding.Scale.Minimum)) return ValveCommands.Close;

            return ValveCommands.Undefined;
        }

        /// <summary>
        /// Any positive value counts as an active bit and zero or negative as inactive; exactly one
        /// active bit selects the command. For example (5,0,0) gives Open, while (1,1,0) or (0,0,0)
        /// give Undefined.
        /// </summary>
        private ValveCommands CommandProcessing(int cmdOn, int cmdOff, int cmdStop)
        {
            cmdOn = cmdOn > 0 ? 1 : 0;
            cmdOff = cmdOff > 0 ? 1 : 0;
            cmdStop = cmdStop > 0 ? 1 : 0;

            if (cmdOn + cmdOff + cmdStop == 1)
            {
                if (cmdOn == 1) return ValveCommands.Open;
                if (cmdOff == 1) return ValveCommands.Close;
                if (cmdStop == 1) return ValveCommands.Stop;
            }

            return ValveCommands.Undefined;
        }

        /// <summary>
        /// The state is stored and CurrentState notified even in detach mode; only the colour
        /// update is skipped there. State values outside the three cases leave the colour
        /// unchanged.
        /// </summary>
        private void SwitchValveState(ValveStates processingState)
        {
            SetValue(ref _currentState, processingState, nameof(CurrentState));

            if (IsDetachModeSelected)
                return;

            switch (processingState)
            {
                case ValveStates.Closed:
                    {
                        CurrentStateColor = ClosedColor;
                        break;
                    }
                case ValveStates.Opened:
                    {
                        CurrentStateColor = OpenedColor;
                        break;
                    }
                case ValveStates.Intermediate:
                    {
                        CurrentStateColor = IntermediateColor;
                        break;
                    }
            }
        }

        /// <summary>
        /// Reads the current STT value once and casts it straight to ValveStates. Going through
        /// SwitchValveState instead of the CurrentState setter means the state is applied even when
        /// it equals the current one. Read or conversion failures are swallowed and leave the state
        /// as it was.
        /// </summary>
        protected override void InitState()
        {
            if (!UsedInViewer || !STTBinding.IsSet)
                return;

            try
            {
                var statusRead = STTBinding.ToInt();
                SwitchValveState((ValveStates) statusRead);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Each tag group sits in its own try block, so a failing MV read does not stop the bit set
        /// or the remote-mode read from being applied. As in the constructor, MV is used only when
        /// the bit set is incomplete.
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();

            if (!UsedInViewer)
                return;

            if (MVBinding.IsSet)
            {
                if (CmdOnBinding.IsNotSet || CmdOffBinding.IsNotSet || CmdStopBinding.IsNotSet)
                {
                    try
                    {
                        var mv = MVBinding.ToDouble();
                        ValveCommands command = CommandProcessing(mv);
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
                    ValveCommands command = CommandProcessing(cmdOn, cmdOff, cmdStop);
                    SwitchValveCommand(command);
                }
                catch
                {
                    // ignored
                }
            }

            // With no remote-mode binding the method ends here, after any command update above.
            if (!RModeBinding.IsSet)
                return;

            try
            {
                var modeRead = RModeBinding.ToInt();
                // ReSharper disable once ArrangeThisQualifier
                this.RModeProcessing(modeRead);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Reads the current value of all three bit bindings instead of the event arguments, so a
        /// change on any single bit re-evaluates the combined command; returns Undefined when the
        /// set is incomplete or a read fails.
        /// </summary>
        private ValveCommands CmdBindingProcessing()
        {
            if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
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

            return ValveCommands.Undefined;
        }

        #endregion

        #region ОБЩЕДОСТУПНЫЕ МЕТОДЫ

        /// <summary>
        /// CurrentCommand is updated first, before any tag is written. The bit writes clear the two
        /// other bits before setting the chosen one. The log prefers the MV value and logs a bit
        /// message only when MV is not set. A command outside the three cases, such as Undefined,
        /// only sets CurrentCommand.
        /// </summary>
        public override void WriteValveCommand(ValveCommands command)
        {
            CurrentCommand = command;

            switch (command)
            {
                case ValveCommands.Open:
                    {
                        if (MVBinding.IsSet)
                            ServiceContext.DataAccessProvider.Write(MVBinding.CurrentBinding, MVBinding.Scale.Maximum);

                        if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                        {
                            ServiceContext.DataAccessProvider.Write(CmdOffBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdStopBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdOnBinding.CurrentBinding, 1);
                        }

                        if (IsEnabledAlarmsLog)
                        {
                            // ReSharper disable once ArrangeThisQualifier
                            if (MVBinding.IsSet)
                                this.AddMessage(ControlCommandTypes.Order, MVBinding.Scale.Maximum, DateTime.Now.Ticks,
                                    MVBinding);
                            // ReSharper disable once ArrangeThisQualifier
                            else if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                                this.AddMessage(ControlCommandTypes.OrderBit, 1, DateTime.Now.Ticks, CmdOnBinding);
                        }

                        break;
                    }

                case ValveCommands.Close:
                    {
                        if (MVBinding.IsSet)
                            ServiceContext.DataAccessProvider.Write(MVBinding.CurrentBinding, MVBinding.Scale.Minimum);

                        if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                        {
                            ServiceContext.DataAccessProvider.Write(CmdOnBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdStopBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdOffBinding.CurrentBinding, 1);
                        }

                        if (IsEnabledAlarmsLog)
                        {
                            // ReSharper disable once ArrangeThisQualifier
                            if (MVBinding.IsSet)
                                this.AddMessage(ControlCommandTypes.Order, MVBinding.Scale.Minimum, DateTime.Now.Ticks,
                                    MVBinding);
                            // ReSharper disable once ArrangeThisQualifier
                            else if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                                this.AddMessage(ControlCommandTypes.CloseBit, 1, DateTime.Now.Ticks, CmdOffBinding);
                        }

                        break;
                    }

                case ValveCommands.Stop:
                    {
                        // Same midpoint formula as CommandProcessing(double), so the value written
                        // here reads back as Stop; e.g. a 0..100 scale writes 50.
                        double mvMid = (MVBinding.Scale.Maximum - MVBinding.Scale.Minimum) / 2 +
                                       MVBinding.Scale.Minimum;
                        if (MVBinding.IsSet)
                            ServiceContext.DataAccessProvider.Write(MVBinding.CurrentBinding, mvMid);

                        if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                        {
                            ServiceContext.DataAccessProvider.Write(CmdOnBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdOffBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdStopBinding.CurrentBinding, 1);
                        }

                        if (IsEnabledAlarmsLog)
                        {
                            // ReSharper disable once ArrangeThisQualifier
                            if (MVBinding.IsSet)
                                this.AddMessage(ControlCommandTypes.Order, mvMid, DateTime.Now.Ticks, MVBinding);
                            // ReSharper disable once ArrangeThisQualifier
                            else if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                                this.AddMessage(ControlCommandTypes.StopBit, 1, DateTime.Now.Ticks, CmdStopBinding);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// After the base reset, the remote mode is restored through SetValue with a notification,
        /// while the state and command are reset through their backing fields without raising
        /// change notifications.
        /// </summary>
        public override void ResetState()
        {
            base.ResetState();
            SetValue(ref _selectedRMode, RemoteMode, nameof(SelectedRMode));

            _currentState = ValveStates.Closed;
            _currentStateColor = ClosedColor;
            _currentStateText = ClosingText;

            _currentCommand = ValveCommands.Close;
            _currentCommandColor = CloseCommandColor;
            _currentCommandText = ClosingText;
        }

        /// <summary>
        /// Builds a blank message stamped with the given ticks and binding, formats the value in
        /// the binding's engineering units, and lets the matching message view model fill in the
        /// text. Any type with no case gets a plain "type = value" text. Every path then adds the
        /// message to the ambient alarm storage.
        /// </summary>
        protected override void AddMessage(ControlCommandTypes controlCommandType, IComparable value, long tripTicks,
            TagBindingViewModel binding)
        {
            var message = CreateBlankMessage(tripTicks, binding);
            message.ActionValue = binding.ToEUFormattedString(value);

            switch (controlCommandType)
            {
                case ControlCommandTypes.Mode:
                    ModeMessages.MessageConfigure(message, this);
                    break;
                case ControlCommandTypes.Order:
                case ControlCommandTypes.OrderBit:
                case ControlCommandTypes.CloseBit:
                case ControlCommandTypes.StopBit:
                    ValveCommandMessages.MessageConfigure(message, this);
                    break;
                case ControlCommandTypes.ValveStatus:
                    StateMessages.MessageConfigure(message, this);
                    break;
                case ControlCommandTypes.BlockCommand:
                    BlockCommandMessages.MessageConfigure(message, (IBlockCommandMessage)this);
                    break;
                case ControlCommandTypes.Power:
                    PowerMessages.MessageConfigure(message, (IPowerMessage)this);
                    break;
                default:
                    message.SetDefault($"{controlCommandType} = {value}");
                    break;
            }

            AmbientContext.AlarmStorageContext.Storage.Add(message);
        }

        /// <summary>
        /// Adds a PV and an MV trend, each only when its binding is checked and has a scale, with a
        /// fixed colour and the faceplate Description as label; the list can be empty.
        /// </summary>
        public override System.Collections.Generic.List<Pcs7Trends.ViewModel.Pcs7Trend> GetTrendItems()
        {
            var items = new System.Collections.Generic.List<Pcs7Trends.ViewModel.Pcs7Trend>();
            if (PVBinding.IsChecked && PVBinding.Scale != null)
            {
                var item = new Pcs7Trends.ViewModel.Pcs7Trend(PVBinding.CurrentBinding, Description,
                    (Color) ColorConverter.ConvertFromString("#00d4cd"));
                items.Add(item);
            }

            if (MVBinding.IsChecked && MVBinding.Scale != null)
            {
                var item = new Pcs7Trends.ViewModel.Pcs7Trend(MVBinding.CurrentBinding, Description,
                    (Color) ColorConverter.ConvertFromString("#ffc74e"));
                items.Add(item);
            }

            return items;
        }

        public override string ToString()
        {
            return @"Reg Valve 01";
        }

        #endregion

        #region ОБЩИЕ МЕТОДЫ ИЗМЕНЕНИЯ СОСТОЯНИЙ

        /// <summary>
        /// Only in the viewer; other change panels are closed before the mode panel opens, so only
        /// one panel is shown at a time.
        /// </summary>
        protected override void ExecuteChangeModeCommand(object parameter)
        {
            if (!UsedInViewer)
                return;

            CloseAllChangePanels();
            ChangeMode = new ValveChangeModeViewModel(this);
        }

        /// <summary>
        /// Only the "MV" path opens a panel. The entered value is turned back into a command and
        /// sent through WriteValveCommand: on a 0..100 scale, 100 sends Open, while 30 maps to
        /// Undefined and so only sets CurrentCommand.
        /// </summary>
        protected override void ExecuteChangeValue(object parameter)
        {
            if (!UsedInViewer)
                return;

            if (parameter is string changeValPath)
            {
                if (changeValPath.Equals("MV"))
                {
                    CloseAllChangePanels();
                    ChangeValue = new OriginChangeValueViewModel("Команда", MVBinding, this);
                    ChangeValue.ExtendedProcessing = mv => WriteValveCommand(CommandProcessing(mv));
                }
            }
        }

        /// <summary>
        /// Changing a value is refused while a change panel is already active, and MV cannot be
        /// changed while an enabled AUTO mode is selected.
        /// </summary>
        protected override bool CanChangeValue(object parameter)
        {
            if (IsChangeValueState)
                return false;

            if (SelectedMode == CASMode)
                if (parameter is string changeValPath)
                    if (changeValPath.Equals("SP"))
                        return false;

            if (SelectedMode == AUTOMode && AUTOMode.IsEnabled)
                if (parameter is string changeValPath)
                    if (changeValPath.Equals("MV"))
                        return false;

            return true;
        }

        #endregion

        #region ПРОЦЕССИНГИ СОБЫТИЙ ИЗМЕНЕНИЯ ЗНАЧЕНИЙ

        /// <summary>
        /// Turns the raw PV into a state code and writes it to the STT tag; the displayed state
        /// changes only when that value is read back through STTReadedHandler. Failures are
        /// swallowed.
        /// </summary>
        private void PVReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                var pv = args.ToDouble();
                var state = StateProcessing(pv);
                if (STTBinding.IsSet)
                    ServiceContext.DataAccessProvider.Write(STTBinding.CurrentBinding, (int) state);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Applies the state code and, if logging is on, logs it with the read's own timestamp on
        /// every read, including repeats of the same code, which the CurrentState setter itself
        /// ignores.
        /// </summary>
        private void STTReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                var status = args.ToInt();
                CurrentState = (ValveStates) status;
                // ReSharper disable once ArrangeThisQualifier
                if (this.IsEnabledAlarmsLog)
                    this.AddMessage(ControlCommandTypes.ValveStatus, status, args.Ticks, STTBinding);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Besides decoding the command, mirrors the raw MV value to the Out tag when that binding
        /// is set.
        /// </summary>
        private void MVReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                var mv = args.ToDouble();
                CurrentCommand = CommandProcessing(mv);
                if (OutBinding.IsSet)
                    ServiceContext.DataAccessProvider.Write(OutBinding.CurrentBinding, mv);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Shared by all three bit bindings; the event arguments are ignored because
        /// CmdBindingProcessing re-reads the full set.
        /// </summary>
        private void CmdReadedHandler(object sender, ValueReadedEventArgs args)
        {
            CurrentCommand = CmdBindingProcessing();
        }

        /// <summary>
        /// After applying the remote mode, state and command are re-read from the tags; InitCommand
        /// also reads and processes the remote-mode tag again.
        /// </summary>
        private void RModeReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                var modeRead = args.ToInt();
                // ReSharper disable once ArrangeThisQualifier
                this.RModeProcessing(modeRead);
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
        /// Variant numbers 1 to 3; the constructor matches the model's Variant against these
        /// numbers.
        /// </summary>
        public override System.Collections.Generic.List<VariantViewModel> GetVariants()
        {
            return new System.Collections.Generic.List<VariantViewModel>
            {
                new VariantViewModel(1, "Обычный"),
                new VariantViewModel(2, "УДиС"),
                new VariantViewModel(3, "УПН")
            };
        }

        /// <summary>
        /// Returns the same model instance the view model was built with.
        /// </summary>
        public override Trainer.Faceplates.Base.BaseControlProcess GetModel() => _reg;
    }
}
