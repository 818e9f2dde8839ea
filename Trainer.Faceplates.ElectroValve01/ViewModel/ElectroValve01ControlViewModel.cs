/*
 * Runtime view model for the electric valve faceplate. It wraps an ElectroValve01Control model:
 * each setting is a pass-through property that writes into the model and raises PropertyChanged.
 * The constructor builds one tag binding per stored source string. In the viewer it subscribes to
 * tag reads: a PV reading is turned into a state and written to the STT tag. An STT read sets
 * CurrentState. MV, or the three discrete command tags, set CurrentCommand. The Set tag recolours
 * the command, and the two error tags raise flags. WriteValveCommand does the reverse, writing
 * operator commands out to the tags and optionally logging them. Outside the viewer, the bindings
 * are clamped to a closed/close preset. After that, InitState, InitCommand and InitErrors pull the
 * current tag values.
 */
namespace Trainer.Faceplates.ElectroValve01.ViewModel
{
    using System.Windows.Media;
    using Shared.Utils;
    using System;
    using DataAccess.CommonBinding.ViewModel;
    using DataAccess.Service;
    using Trainer.Helpers;
    using CustomEventArgs;
    using Trainer.Alarm.Storage;
    using Trainer.Faceplates.Base;
    using Trainer.Faceplates.Base.ViewModel;
    using Trainer.Faceplates.MessageInfo.Interfaces;
    using Trainer.Faceplates.MessageInfo.ViewModel;
    using Trainer.Model.ViewModel;
    using Model.Valves;
    using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

    /// <summary>
    /// Besides the base faceplate behaviour, the class implements IValveStateMessage and
    /// INameMessage. AddMessage passes the class itself to the message configurators.
    /// </summary>
    public sealed class ElectroValve01ControlViewModel : BaseControlProcessViewModel, IValveStateMessage, INameMessage
    {
        /// <summary>
        /// The model that holds every persisted setting. All pass-through properties read and write
        /// it directly, and GetModel returns it.
        /// </summary>
        private readonly ElectroValve01Control _ev;

        #region Bindings

        /// <summary>
        /// The state tag. It is built from STTSource in the constructor, and its subscription
        /// writes any changed source back through STTSource.
        /// </summary>
        public TagBindingViewModel STTBinding { get; set; }

        /// <summary>
        /// The setter stores the tag source in the model and raises PropertyChanged. The binding's
        /// Subscribe callback calls this setter when the user picks a new source.
        /// </summary>
        public string STTSource
        {
            get
            {
                return _ev.STTSource;
            }
            set
            {
                _ev.STTSource = value;
                OnPropertyChanged("STTSource");
            }
        }

        /// <summary>
        /// ClosedColor, IntermediateColor and OpenedColor are the fill colours SwitchValveState
        /// assigns to CurrentStateColor for each state. Because each getter reads the model,
        /// changing one does not recolour the current state until the next state switch.
        /// </summary>
        public Color ClosedColor
        {
            get
            {
                return _ev.ClosedColor;
            }
            set
            {
                _ev.ClosedColor = value;
                OnPropertyChanged("ClosedColor");
            }
        }

        public Color IntermediateColor
        {
            get
            {
                return _ev.IntermediateColor;
            }
            set
            {
                _ev.IntermediateColor = value;
                OnPropertyChanged("IntermediateColor");
            }
        }

        public Color OpenedColor
        {
            get
            {
                return _ev.OpenedColor;
            }
            set
            {
                _ev.OpenedColor = value;
                OnPropertyChanged("OpenedColor");
            }
        }









        /// <summary>
        /// Threshold, in PV units, at or below which StateProcessing reports Closed. It is used
        /// only while IsEnabledCloseLimit is true.
        /// </summary>
        public double CloseLimit
        {
            get
            {
                return _ev.CloseLimit;
            }
            set
            {
                _ev.CloseLimit = value;
                OnPropertyChanged("CloseLimit");
            }
        }

        /// <summary>
        /// Threshold at or above which StateProcessing reports Opened, used while
        /// IsEnabledOpenLimit is true. OpenLimit and CloseLimit together also define the midpoint
        /// that StateProcessing uses when a limit is disabled.
        /// </summary>
        public double OpenLimit
        {
            get
            {
                return _ev.OpenLimit;
            }
            set
            {
                _ev.OpenLimit = value;
                OnPropertyChanged("OpenLimit");
            }
        }

        /// <summary>
        /// When false, StateProcessing reports Closed only when the PV is close to the PV scale
        /// minimum and below the limits' midpoint.
        /// </summary>
        public bool IsEnabledCloseLimit
        {
            get
            {
                return _ev.IsEnabledCloseLimit;
            }
            set
            {
                _ev.IsEnabledCloseLimit = value;
                OnPropertyChanged("IsEnabledCloseLimit");
            }
        }

        /// <summary>
        /// When false, Opened requires the PV to be close to the PV scale maximum and above the
        /// limits' midpoint.
        /// </summary>
        public bool IsEnabledOpenLimit
        {
            get
            {
                return _ev.IsEnabledOpenLimit;
            }
            set
            {
                _ev.IsEnabledOpenLimit = value;
                OnPropertyChanged("IsEnabledOpenLimit");
            }
        }

        /// <summary>
        /// One of three discrete command tags: on, off and stop. The constructor, InitCommand,
        /// CmdBindingProcessing and WriteValveCommand use them only when all three are set.
        /// </summary>
        public TagBindingViewModel CmdOnBinding { get; set; }

        public string CmdOnSource
        {
            get
            {
                return _ev.CmdOnSource;
            }
            set
            {
                _ev.CmdOnSource = value;
                OnPropertyChanged("CmdOnSource");
            }
        }

        public TagBindingViewModel CmdOffBinding { get; set; }

        public string CmdOffSource
        {
            get
            {
                return _ev.CmdOffSource;
            }
            set
            {
                _ev.CmdOffSource = value;
                OnPropertyChanged("CmdOffSource");
            }
        }

        public TagBindingViewModel CmdStopBinding { get; set; }

        public string CmdStopSource
        {
            get
            {
                return _ev.CmdStopSource;
            }
            set
            {
                _ev.CmdStopSource = value;
                OnPropertyChanged("CmdStopSource");
            }
        }

        /// <summary>
        /// The Set tag's integer value is cast to ValveStates and passed to SwitchValveColor. It
        /// changes only the command colour.
        /// </summary>
        public TagBindingViewModel SetBinding { get; set; }

        /// <summary>
        /// ErrorCloseBinding and ErrorOpenBinding feed HasErrorClose and HasErrorOpen. Only the
        /// value 1 counts as an active error.
        /// </summary>
        public TagBindingViewModel ErrorCloseBinding { get; set; }

        public TagBindingViewModel ErrorOpenBinding { get; set; }

        public string SetSource
        {
            get
            {
                return _ev.SetSource;
            }
            set
            {
                _ev.SetSource = value;
                OnPropertyChanged("SetSource");
            }
        }

        public string ErrorCloseSource
        {
            get
            {
                return _ev.ErrorCloseSource;
            }
            set
            {
                _ev.ErrorCloseSource = value;
                OnPropertyChanged("ErrorCloseSource");
            }
        }

        public string ErrorOpenSource
        {
            get
            {
                return _ev.ErrorOpenSource;
            }
            set
            {
                _ev.ErrorOpenSource = value;
                OnPropertyChanged("ErrorOpenSource");
            }
        }





        #endregion

        #region Colors




        #endregion

        #region Mode

        /// <summary>
        /// The assignment is ignored when the mode cannot be changed or the value is unchanged.
        /// Otherwise the new mode's code is written to the MD tag, and logged if alarm logging is
        /// on. That write is skipped for a null mode or an unset MD binding, but the property still
        /// changes. The two "selected" flags are re-announced because they depend on this value.
        /// </summary>
        public override TextDiscreteStateViewModel SelectedMode
        {
            get => _selectedMode;
            set
            {
                if (IsModeChangable && value != _selectedMode)
                {
                    SetValue(ref _selectedMode, value, nameof(SelectedMode));
                    if (MDBinding.IsSet && _selectedMode != null)
                    {
                        ServiceContext.DataAccessProvider.Write(MDBinding.CurrentBinding, _selectedMode.Code);

                        if (IsEnabledAlarmsLog)
                        {
                            AddMessage(ControlCommandTypes.Mode, _selectedMode.Code, DateTime.Now.Ticks, MDBinding);
                        }
                    }

                    OnPropertyChanged("IsManModeSelected");
                    OnPropertyChanged("IsAutoModeSelected");
                }
            }
        }

        #endregion

        #region State

        /// <summary>
        /// Starts as Intermediate. The constructor's non-viewer branch and ResetState set the
        /// backing field directly to Closed, which bypasses the colour switch.
        /// </summary>
        private ValveStates _currentState = ValveStates.Intermediate;

        /// <summary>
        /// An assignment of the current value does nothing. A new value goes through
        /// SwitchValveState, which stores it, raises the notification and updates
        /// CurrentStateColor.
        /// </summary>
        public ValveStates CurrentState
        {
            get
            {
                return _currentState;
            }
            set
            {
                if (_currentState != value)
                {
                    SwitchValveState(value);
                }
            }
        }

        private Color _currentStateTextColor = Colors.Black;

        /// <summary>
        /// Has a private setter, and nothing in this class assigns it. It stays Black unless the
        /// base class changes it.
        /// </summary>
        public Color CurrentStateTextColor
        {
            get { return _currentStateTextColor; }
            private set
            {
                _currentStateTextColor = value;
                OnPropertyChanged("CurrentStateTextColor");
            }
        }

        #endregion

        #region Command

        private Color _currentCommandTextColor = Colors.Black;

        public Color CurrentCommandTextColor
        {
            get { return _currentCommandTextColor; }
            private set
            {
                _currentCommandTextColor = value;
                OnPropertyChanged("CurrentCommandTextColor");
            }
        }

        #endregion

        #region Errors

        private bool _hasErrorClose = false;

        /// <summary>
        /// Set from the ErrorClose tag by InitErrors and ErrorCloseReadedHandler, and cleared by
        /// ResetState. A value of 1 gives true, and any other integer gives false.
        /// </summary>
        public bool HasErrorClose
        {
            get { return _hasErrorClose; }
            private set
            {
                _hasErrorClose = value;
                OnPropertyChanged("HasErrorClose");
            }
        }

        private bool _hasErrorOpen = false;

        public bool HasErrorOpen
        {
            get { return _hasErrorOpen; }
            private set
            {
                _hasErrorOpen = value;
                OnPropertyChanged("HasErrorOpen");
            }
        }

        #endregion

        #region Messages

        /// <summary>
        /// The three message holders wrap the model's message settings. AddMessage uses them to
        /// fill in alarm-log entries by command type.
        /// </summary>
        public ModeMessagesViewModel ModeMessages { get; }

        public ValveCommandMessagesViewModel ValveCommandMessages { get; }

        public ValveStateMessagesViewModel StateMessages { get; }

        #endregion

        /// <summary>
        /// Размеры элемента
        /// </summary>
        public double ItemWidth
        {
            // Reads and writes the model's ItemSize. ItemHeight works the same way for the other
            // dimension.
            get { return _ev.ItemSize.Width; }
            set
            {
                _ev.ItemSize.Width = value;
                OnPropertyChanged("ItemWidth");
            }
        }

        /// <summary>
        /// Размеры элемента
        /// </summary>
        public double ItemHeight
        {
            get { return _ev.ItemSize.Height; }
            set
            {
                _ev.ItemSize.Height = value;
                OnPropertyChanged("ItemHeight");
            }
        }

        public override bool IsElectroValve01 => true;

        /// <summary>
        /// Конструктор
        /// </summary>
        public ElectroValve01ControlViewModel(ElectroValve01Control ev, WeakEventsBus eventsBus)
            : base(ev, eventsBus)
        {
            // Every pass-through property dereferences _ev, so a null model must be rejected here,
            // before the bindings below read their sources from it.
            _ev = ev ?? throw new ArgumentNullException("ElectroValve01ControlViewModel argument ev is null.");

            #region Bindings

            // Each binding is created from the source string stored in the model. Its Subscribe
            // callback pushes a newly chosen source back into the model through the matching
            // property. PV and MV also clamp values to their scales.
            PVBinding = new TagBindingViewModel(PVSource)
            {
                IsEnabledClampScale = true
            }.Subscribe(source =>
            {
                PVSource = source;
            });

            MVBinding = new TagBindingViewModel(MVSource)
            {
                IsEnabledClampScale = true
            }.Subscribe(source =>
            {
                MVSource = source;
            });

            // The state, command, set and error bindings are built without scale clamping.
            STTBinding = new TagBindingViewModel(STTSource)
                .Subscribe(source =>
                {
                    STTSource = source;
                });

            CmdOnBinding = new TagBindingViewModel(CmdOnSource)
                .Subscribe(source =>
                {
                    CmdOnSource = source;
                });

            CmdOffBinding = new TagBindingViewModel(CmdOffSource)
                .Subscribe(source =>
                {
                    CmdOffSource = source;
                });

            CmdStopBinding = new TagBindingViewModel(CmdStopSource)
                .Subscribe(source =>
                {
                    CmdStopSource = source;
                });

            SetBinding = new TagBindingViewModel(SetSource)
                .Subscribe(source =>
                {
                    SetSource = source;
                });

            ErrorCloseBinding = new TagBindingViewModel(ErrorCloseSource)
                .Subscribe(source =>
                {
                    ErrorCloseSource = source;
                });

            ErrorOpenBinding = new TagBindingViewModel(ErrorOpenSource)
                .Subscribe(source =>
                {
                    ErrorOpenSource = source;
                });



            Title = Name;

            // CAS is taken out of the mode list, so the mode list of this view model does not
            // include CAS.
            ModeItems.Remove(CASMode);

            #endregion

            #region Messages

            // The message view models must exist before the Init calls below, because the handlers
            // they trigger may call AddMessage.
            ModeMessages = new ModeMessagesViewModel(_ev.ModeMessages);
            ValveCommandMessages = new ValveCommandMessagesViewModel(_ev.ValveCommandMessages);
            StateMessages = new ValveStateMessagesViewModel(_ev.StateMessages);

            #endregion

            #region Subscribe On Readers

            // Tags are read or written only when running in the viewer. Otherwise the else branch
            // loads a fixed preset.
            if (UsedInViewer)
            {
                if (PVBinding.IsSet)
                {
                    // PV is not added as a read binding here. Its handler does not set
                    // CurrentState itself; it writes the derived state to the STT tag.
                    PVBinding.ValueReaded += PVReadedHandler;
                }

                if (STTBinding.IsSet)
                {
                    // STT is registered for writing only when PV is set, because PVReadedHandler
                    // is the only code here that writes STT.
                    ServiceContext.DataAccessProvider.AddReadBinding(STTBinding.CurrentBinding);
                    if (PVBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.AddWriteBinding(STTBinding.CurrentBinding);
                    }
                    STTBinding.ValueReaded += STTReadedHandler;
                }

                if (MVBinding.IsSet)
                {
                    // MV drives the command only when the discrete trio is incomplete. Once all
                    // three command tags are set, they take precedence over MV.
                    if (CmdOnBinding.IsNotSet || CmdOffBinding.IsNotSet || CmdStopBinding.IsNotSet)
                    {
                        MVBinding.ValueReaded += MVReadedHandler;
                    }
                }
                
                // Read and write bindings are registered only when all three tags are set. All
                // three share one handler, because CmdBindingProcessing re-reads the whole trio
                // each time.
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
                
                if (SetBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(SetBinding.CurrentBinding);
                    SetBinding.ValueReaded += SetReadedHandler;
                }

                if (RModeBinding.IsSet)
                {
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


            }

            #endregion

            #region Subscribe On Simulator

            else
            {
                // Preset for non-viewer use: PV and MV at their scale maximums, STT at 2, only
                // CmdOn raised, Set and both errors at 0, and MAN and Remote as the mode codes.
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

                // The backing fields are assigned directly rather than through SelectedMode or
                // CurrentState. This avoids the mode tag write and the change checks those setters
                // perform.
                _selectedMode = MANMode;
                _selectedRMode = RemoteMode;
                _currentState = ValveStates.Closed;
                CurrentStateColor = ClosedColor;
                _currentCommand = ValveCommands.Close;
                CurrentCommandColor = CloseCommandColor;
                CurrentCommandText = ClosingText;
            }

            #endregion

            // Find returns null when the stored Variant matches neither code 1 nor code 2, and
            // that null becomes SelectedVariant.
            Variants = GetVariants();
            SelectedVariant = Variants.Find(variant => variant.Variant == Variant);

            // These run after all subscriptions are registered, so the display starts from the
            // tags' current values and each handler then tracks changes.
            InitState();
            InitCommand();
            InitErrors();
        }

        #region Processing

        /// <summary>
        /// Takes the midpoint of the two limits. With CloseLimit 2 and OpenLimit 98 the midpoint is
        /// 50. With both limits enabled, 99 gives Opened, 1 gives Closed and 50 gives Intermediate.
        /// The Opened check runs first, so it wins if the limits overlap. With the open limit
        /// disabled and a 0–100 PV scale, 100 gives Opened but 99 gives Intermediate.
        /// </summary>
        private ValveStates StateProcessing(double pv)
        {
            var line = ((OpenLimit - CloseLimit) / 2) + CloseLimit;
            if (IsEnabledOpenLimit)
            {
                if (pv >= OpenLimit)
                {
                    return ValveStates.Opened;
                }
            }
            else
            {
                if ((pv > line) && DoubleUtil.AreClose(pv, PVBinding.Scale.Maximum))
                {
                    return ValveStates.Opened;
                }
            }

            if (IsEnabledCloseLimit)
            {
                if (pv <= CloseLimit)
                {
                    return ValveStates.Closed;
                }
            }
            else
            {
                if ((pv < line) && DoubleUtil.AreClose(pv, PVBinding.Scale.Minimum))
                {
                    return ValveStates.Closed;
                }
            }

            return ValveStates.Intermediate;
        }

        /// <summary>
        /// The midpoint of the MV scale means Stop, and values close to the ends mean Open or
        /// Close. On a 0–100 scale, 50 gives Stop, 100 gives Open, 0 gives Close and 30 gives
        /// NoCommand. These are the same values WriteValveCommand writes.
        /// </summary>
        private ValveCommands CommandProcessing(double mv)
        {
            var line = ((MVBinding.Scale.Maximum - MVBinding.Scale.Minimum) / 2) + MVBinding.Scale.Minimum;
            if (DoubleUtil.AreClose(mv, line))
            {
                return ValveCommands.Stop;
            }
            if ((mv > line) && DoubleUtil.AreClose(mv, MVBinding.Scale.Maximum))
            {
                return ValveCommands.Open;
            }
            if ((mv < line) && DoubleUtil.AreClose(mv, MVBinding.Scale.Minimum))
            {
                return ValveCommands.Close;
            }

            return ValveCommands.NoCommand;
        }

        /// <summary>
        /// Any positive input counts as 1, and a command is chosen only when exactly one input is
        /// active. For example, (5,0,0) gives Open, (0,0,1) gives Stop, and both (1,1,0) and
        /// (0,0,0) give NoCommand.
        /// </summary>
        private ValveCommands CommandProcessing(int cmdOn, int cmdOff, int cmdStop)
        {
            cmdOn = cmdOn > 0 ? 1 : 0;
            cmdOff = cmdOff > 0 ? 1 : 0;
            cmdStop = cmdStop > 0 ? 1 : 0;

            if ((cmdOn + cmdOff + cmdStop) == 1)
            {
                if (cmdOn == 1)
                {
                    return ValveCommands.Open;
                }
                if (cmdOff == 1)
                {
                    return ValveCommands.Close;
                }
                if (cmdStop == 1)
                {
                    return ValveCommands.Stop;
                }
            }

            return ValveCommands.NoCommand;
        }

        /// <summary>
        /// The state is stored and announced even in detach mode. Only the colour update is skipped
        /// there, so the detach colour set by DetachProcessing stays. A state other than the three
        /// handled here leaves the colour unchanged.
        /// </summary>
        private void SwitchValveState(ValveStates processingState)
        {
            SetValue(ref _currentState, processingState, "CurrentState");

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
        /// Stores and announces the command, then sets the command colour and text unless in detach
        /// mode. NoCommand keeps the previous colour and text.
        /// </summary>
        protected override void SwitchValveCommand(ValveCommands processingCommand)
        {
            SetValue(ref _currentCommand, processingCommand, "CurrentCommand");

            if (IsDetachModeSelected)
                return;

            switch (processingCommand)
            {
                case ValveCommands.Close:
                    {
                        CurrentCommandColor = CloseCommandColor;
                        CurrentCommandText = ClosingText;
                        break;
                    }

                case ValveCommands.Open:
                    {
                        CurrentCommandColor = OpenCommandColor;
                        CurrentCommandText = OpeningText;
                        break;
                    }

                case ValveCommands.Stop:
                    {
                        CurrentCommandColor = StopCommandColor;
                        CurrentCommandText = StoppingText;
                        break;
                    }
            }
        }
        
        /// <summary>
        /// Maps a state to a command colour without changing the command itself or its text.
        /// Intermediate takes the stop colour.
        /// </summary>
        private void SwitchValveColor(ValveStates processingStateCommand)
        {
            if (IsDetachModeSelected)
                return;

            switch (processingStateCommand)
            {
                case ValveStates.Closed:
                    {
                        CurrentCommandColor = CloseCommandColor;
                        break;
                    }

                case ValveStates.Opened:
                    {
                        CurrentCommandColor = OpenCommandColor;
                        break;
                    }

                case ValveStates.Intermediate:
                    {
                        CurrentCommandColor = StopCommandColor;
                        break;
                    }
            }
        }

        /// <summary>
        /// The STT integer is cast straight to ValveStates. A failed read or conversion is
        /// swallowed, and the state keeps its current value.
        /// </summary>
        protected override void InitState()
        {
            base.InitState();

            if (UsedInViewer && STTBinding.IsSet)
            {
                try
                {
                    int val = STTBinding.ToInt();
                    SwitchValveState((ValveStates)val);
                }
                catch
                {
                    // свойство не получено !!!
                }
            }
        }

        /// <summary>
        /// Uses the same MV-versus-trio precedence as the constructor's subscriptions. Each source
        /// is evaluated in its own try block, so one failing read does not stop the others.
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();

            if (UsedInViewer)
            {
                if (MVBinding.IsSet)
                {
                    if (CmdOnBinding.IsNotSet || CmdOffBinding.IsNotSet || CmdStopBinding.IsNotSet)
                    {
                        try
                        {
                            double val = MVBinding.ToDouble();
                            var voltageCommand = CommandProcessing(val);
                            SwitchValveCommand(voltageCommand);
                        }
                        catch
                        {
                            // свойство не получено !!!
                        }
                    }
                }

                if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                {
                    try
                    {
                        int cmdon = CmdOnBinding.ToInt();
                        int cmdoff = CmdOffBinding.ToInt();
                        int cmdstop = CmdStopBinding.ToInt();
                        var bindingCommand = CommandProcessing(cmdon, cmdoff, cmdstop);
                        SwitchValveCommand(bindingCommand);
                    }
                    catch
                    {
                        // свойства не получены !!!
                    }
                }

                if (SetBinding.IsSet)
                {
                    try
                    {
                        int set = SetBinding.ToInt();
                        // The Set value is treated as a ValveStates value and only recolours the
                        // command.
                        SwitchValveColor((ValveStates)set);
                    }
                    catch
                    {
                        // свойство не получено !!!
                    }
                }

                // A failure here is swallowed as well, leaving the remote mode unchanged.
                if (RModeBinding.IsSet)
                {
                    try
                    {
                        int val = RModeBinding.ToInt();
                        RModeProcessing(val);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// An error counts only when the tag value is exactly 1. A value of 2, for example, leaves
        /// the flag false.
        /// </summary>
        private void InitErrors()
        {
            if (UsedInViewer)
            {
                if (ErrorCloseBinding.IsSet)
                {
                    try
                    {
                        int val = ErrorCloseBinding.ToInt();
                        HasErrorClose = (val == 1);
                    }
                    catch
                    {
                        // свойство не получено !!!
                    }
                }

                if (ErrorOpenBinding.IsSet)
                {
                    try
                    {
                        int val = ErrorOpenBinding.ToInt();
                        HasErrorOpen = (val == 1);
                    }
                    catch
                    {
                        // свойство не получено !!!
                    }
                }
            }
        }

        /// <summary>
        /// Reads the current values of all three tags, so a change to any one of them is judged
        /// together with the others. Any failure, or an incomplete trio, gives NoCommand.
        /// </summary>
        private ValveCommands CmdBindingProcessing()
        {
            if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
            {
                try
                {
                    int cmdon = CmdOnBinding.ToInt();
                    int cmdoff = CmdOffBinding.ToInt();
                    int cmdstop = CmdStopBinding.ToInt();
                    return CommandProcessing(cmdon, cmdoff, cmdstop);
                }
                catch
                {
                }
            }

            return ValveCommands.NoCommand;
        }

        /// <summary>
        /// In detach mode, both the state colour and the command colour become the detach colour.
        /// Outside detach mode this method changes nothing.
        /// </summary>
        protected override void DetachProcessing()
        {
            if (IsDetachModeSelected)
            {
                CurrentStateColor = DetachCommandColor;
                CurrentCommandColor = DetachCommandColor;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// CurrentCommand is assigned first. MV gets its scale maximum, minimum or midpoint. In the
        /// trio, the other two tags are zeroed before the target tag is set to 1, so this sequence
        /// never leaves two of them at 1. NoCommand writes nothing.
        /// </summary>
        public override void WriteValveCommand(ValveCommands command)
        {
            CurrentCommand = command;

            switch (command)
            {
                case ValveCommands.Open:
                    {
                        if (MVBinding.IsSet)
                        {
                            ServiceContext.DataAccessProvider.Write(MVBinding.CurrentBinding, MVBinding.Scale.Maximum);
                        }

                        if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                        {
                            ServiceContext.DataAccessProvider.Write(CmdOffBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdStopBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdOnBinding.CurrentBinding, 1);
                        }
                        
                        // When both MV and the trio are set, only the MV write is logged. The trio
                        // write is logged only when MV is absent.
                        if (IsEnabledAlarmsLog)
                        {
                            if (MVBinding.IsSet)
                            {
                                AddMessage(ControlCommandTypes.Command, MVBinding.Scale.Maximum, DateTime.Now.Ticks, MVBinding);
                            }
                            else if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                            {
                                AddMessage(ControlCommandTypes.CommandWriteOpen, 1, DateTime.Now.Ticks, CmdOnBinding);
                            }
                        }

                        break;
                    }

                case ValveCommands.Close:
                    {
                        if (MVBinding.IsSet)
                        {
                            ServiceContext.DataAccessProvider.Write(MVBinding.CurrentBinding, MVBinding.Scale.Minimum);
                        }

                        if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                        {
                            ServiceContext.DataAccessProvider.Write(CmdOnBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdStopBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdOffBinding.CurrentBinding, 1);
                        }

                        if (IsEnabledAlarmsLog)
                        {
                            if (MVBinding.IsSet)
                            {
                                AddMessage(ControlCommandTypes.Command, MVBinding.Scale.Minimum, DateTime.Now.Ticks, MVBinding);
                            }
                            else if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                            {
                                AddMessage(ControlCommandTypes.CommandWriteClose, 1, DateTime.Now.Ticks, CmdOffBinding);
                            }
                        }

                        break;
                    }

                case ValveCommands.Stop:
                    {
                        // The stop value is the midpoint of the MV scale. A 0–100 scale gives 50,
                        // which CommandProcessing reads back as Stop.
                        var val = ((MVBinding.Scale.Maximum - MVBinding.Scale.Minimum) / 2) + MVBinding.Scale.Minimum;
                        if (MVBinding.IsSet)
                        {
                            ServiceContext.DataAccessProvider.Write(MVBinding.CurrentBinding, val);
                        }

                        if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                        {
                            ServiceContext.DataAccessProvider.Write(CmdOnBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdOffBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdStopBinding.CurrentBinding, 1);
                        }

                        if (IsEnabledAlarmsLog)
                        {
                            if (MVBinding.IsSet)
                            {
                                AddMessage(ControlCommandTypes.Command, val, DateTime.Now.Ticks, MVBinding);
                            }
                            else if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                            {
                                AddMessage(ControlCommandTypes.CommandWriteStop, 1, DateTime.Now.Ticks, CmdStopBinding);
                            }
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Restores the same closed/close preset as the non-viewer constructor branch. Only the
        /// remote mode and the error flags raise notifications. The state and command backing
        /// fields are written silently.
        /// </summary>
        public override void ResetState()
        {
            base.ResetState();

            SetValue(ref _selectedRMode, RemoteMode, "SelectedRMode");
            HasErrorClose = false;
            HasErrorOpen = false;
            _currentState = ValveStates.Closed;
            _currentStateColor = ClosedColor;
            _currentCommand = ValveCommands.Close;
            _currentCommandColor = CloseCommandColor;
            _currentCommandText = ClosingText;
        }

        /// <summary>
        /// Builds a blank entry, stores the value formatted with the binding's units, and lets the
        /// matching message holder fill in the rest. Unmatched types get a "type = value" text.
        /// Every entry is added to the shared alarm storage.
        /// </summary>
        protected override void AddMessage(ControlCommandTypes controlCommandType, IComparable value, long tripTicks, TagBindingViewModel binding)
        {
            var message = CreateBlankMessage(tripTicks, binding);
            message.ActionValue = binding.ToEUFormattedString(value);

            switch (controlCommandType)
            {
                case ControlCommandTypes.Mode:
                    {
                        ModeMessages.MessageConfigure(message, this);
                        break;
                    }

                case ControlCommandTypes.Command:
                case ControlCommandTypes.CommandWriteOpen:
                case ControlCommandTypes.CommandWriteClose:
                case ControlCommandTypes.CommandWriteStop:
                    {
                        ValveCommandMessages.MessageConfigure(message, this);
                        break;
                    }

                case ControlCommandTypes.ValveState:
                    {
                        StateMessages.MessageConfigure(message, this);
                        break;
                    }

                case ControlCommandTypes.BlockCommand:
                    {
                        BlockCommandMessages.MessageConfigure(message, (IBlockCommandMessage)this);
                        break;
                    }

                case ControlCommandTypes.Power:
                    {
                        PowerMessages.MessageConfigure(message, (IPowerMessage)this);
                        break;
                    }

                default:
                    {
                        message.SetDefault(string.Format("{0} = {1}", controlCommandType, value));
                        break;
                    }
            }

            AmbientContext.AlarmStorageContext.Storage.Add(message);
        }
        #endregion

        #region Misc methods

        public override string ToString()
        {
            return "Electro Valve 01";
        }

        /// <summary>
        /// Returns a new list on each call with variant codes 1 and 2. The constructor searches
        /// this list for the stored Variant.
        /// </summary>
        public override System.Collections.Generic.List<VariantViewModel> GetVariants()
        {
            return new System.Collections.Generic.List<VariantViewModel>
            {
                new VariantViewModel(1, "Обычный"),
                new VariantViewModel(2, "УПН")
            };
        }

        /// <summary>
        /// Works only in the viewer. Other change panels are closed before the valve mode panel is
        /// opened.
        /// </summary>
        protected override void ExecuteChangeModeCommand(object parameter)
        {
            if (UsedInViewer)
            {
                CloseAllChangePanels();
                ChangeMode = new ValveChangeModeViewModel(this);
            }
        }

        #endregion

        #region ReaderHandlers

        /// <summary>
        /// Converts the PV reading to a state and writes it to the STT tag. The displayed state
        /// then changes when STTReadedHandler sees that value. For example, a PV of 99 with
        /// OpenLimit 98 writes Opened to STT.
        /// </summary>
        private void PVReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                double val = args.ToDouble();
                var stateCommand = StateProcessing(val);
                if (STTBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.Write(STTBinding.CurrentBinding, (int)stateCommand);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Logs an entry on every STT read, including repeats of the same value, even though
        /// CurrentState ignores a repeated value.
        /// </summary>
        private void STTReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                int val = args.ToInt();
                CurrentState = (ValveStates)val;
                if (IsEnabledAlarmsLog)
                    AddMessage(ControlCommandTypes.ValveState, val, args.Ticks, STTBinding);
            }
            catch
            {

            }
        }

        private void MVReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                double val = args.ToDouble();
                CurrentCommand = CommandProcessing(val);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The event arguments are not used. The whole trio is re-read so the three tags are judged
        /// together.
        /// </summary>
        private void CmdReadedHandler(object sender, ValueReadedEventArgs args)
        {
            CurrentCommand = CmdBindingProcessing();
        }

        /// <summary>
        /// Unlike the PV, STT and MV handlers, this one has no try/catch, so a conversion error
        /// propagates from the ValueReaded event. The two error handlers below are the same.
        /// </summary>
        private void SetReadedHandler(object sender, ValueReadedEventArgs args)
        {
            int val = args.ToInt();
            SwitchValveColor((ValveStates)val);
        }

        private void ErrorCloseReadedHandler(object sender, ValueReadedEventArgs args)
        {
            int val = args.ToInt();
            HasErrorClose = (val == 1);
        }

        private void ErrorOpenReadedHandler(object sender, ValueReadedEventArgs args)
        {
            int val = args.ToInt();
            HasErrorOpen = (val == 1);
        }

        /// <summary>
        /// After the remote mode is applied, InitState and InitCommand run again to refresh the
        /// display from the tags' current values. They run even if the remote-mode processing
        /// failed.
        /// </summary>
        private void RModeReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                int val = args.ToInt();
                RModeProcessing(val);
            }
            catch
            {
            }

            InitState();
            InitCommand();
        }
        #endregion

        /// <summary>
        /// Returns the wrapped model that all pass-through properties edit.
        /// </summary>
        public override BaseControlProcess GetModel()
        {
            return _ev;
        }
    }
}
