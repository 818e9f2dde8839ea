/*
 * Wraps a CustomValve01Faceplate model and exposes its settings (colors, texts, PV limits, tag
 * sources, item size) as bindable properties that write straight through to the model. In the
 * viewer, the constructor registers tag bindings and attaches read handlers. PV readings are
 * turned into a valve state and written to the STT tag, and STT readings then drive CurrentState
 * and its color, text and text color. The command shown comes either from MV or from the three
 * On/Off/Stop tags. The Set tag picks the command color, the alarm tag sets the alarm code, and
 * remote-mode readings re-run InitState and InitCommand. Operator Open/Close/Stop commands go
 * through WriteValveCommand, which writes the bound tags and, when alarm logging is enabled,
 * records a message through AddMessage into the ambient alarm storage. Outside the viewer, the
 * constructor only seeds clamp values and a closed, manual display.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Input;

using Shared.MvvmHelpers;
using Shared.Utils;
using Trainer.Helpers;
using Trainer.Model.ViewModel;

using Trainer.Model.Valves;

using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Faceplates.MessageInfo.Interfaces;


using Trainer.Alarm.Storage;

using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.CustomEventArgs;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Faceplates.CustomValve01.ViewModel
{
    public sealed class CustomValve01FaceplateViewModel : BaseControlProcessViewModel, IValveStateMessage, INameMessage
    {
        /// <summary>
        /// Model holding every persisted setting. The properties below read and write it directly,
        /// and GetModel hands back this same instance. It is assigned once in the constructor,
        /// which throws when it is null.
        /// </summary>
        private readonly CustomValve01Faceplate _valve;

        #region bindings

        /// <summary>
        /// State tag binding. In the viewer, PVReadedHandler writes the computed state to it, and
        /// STTReadedHandler turns its readings into CurrentState.
        /// </summary>
        public TagBindingViewModel STTBinding { get; set; }

        /// <summary>
        /// The binding built in the constructor subscribes back to this setter, so changing the
        /// binding's source also updates the model.
        /// </summary>
        public string STTSource
        {
            get { return _valve.STTSource; }
            set
            {
                _valve.STTSource = value;
                OnPropertyChanged();
            }
        }
        #endregion bindings

        #region faceplate settings

        /// <summary>
        /// The state colors and texts below are copied into the displayed state only by
        /// SwitchValveState. Setting one here does not repaint the current display; the new value
        /// shows on the next state switch.
        /// </summary>
        public Color ClosedColor
        {
            get { return _valve.ClosedColor; }
            set
            {
                _valve.ClosedColor = value;
                OnPropertyChanged();
            }
        }

        public Color IntermediateColor
        {
            get { return _valve.IntermediateColor; }
            set
            {
                _valve.IntermediateColor = value;
                OnPropertyChanged();
            }
        }

        public Color OpenedColor
        {
            get { return _valve.OpenedColor; }
            set
            {
                _valve.OpenedColor = value;
                OnPropertyChanged();
            }
        }

        public Color ClosedTextColor
        {
            get { return _valve.ClosedTextColor; }
            set
            {
                _valve.ClosedTextColor = value;
                OnPropertyChanged();
            }
        }

        public Color IntermediateTextColor
        {
            get { return _valve.IntermediateTextColor; }
            set
            {
                _valve.IntermediateTextColor = value;
                OnPropertyChanged();
            }
        }

        public Color OpenedTextColor
        {
            get { return _valve.OpenedTextColor; }
            set
            {
                _valve.OpenedTextColor = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Used only by DetachProcessing, together with DetachedText, while detach mode is
        /// selected.
        /// </summary>
        public Color DetachedTextColor
        {
            get { return _valve.DetachedTextColor; }
            set
            {
                _valve.DetachedTextColor = value;
                OnPropertyChanged();
            }
        }
        public string ClosedText
        {
            get { return _valve.ClosedText; }
            set
            {
                _valve.ClosedText = value;
                OnPropertyChanged();
            }
        }

        public string IntermediateText
        {
            get { return _valve.IntermediateText; }
            set
            {
                _valve.IntermediateText = value;
                OnPropertyChanged();
            }
        }

        public string OpenedText
        {
            get { return _valve.OpenedText; }
            set
            {
                _valve.OpenedText = value;
                OnPropertyChanged();
            }
        }
        public string DetachedText
        {
            get { return _valve.DetachedText; }
            set
            {
                _valve.DetachedText = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// CloseLimit and OpenLimit feed StateProcessing. Their midpoint also decides which scale
        /// end counts as open or closed when a limit is disabled.
        /// </summary>
        public double CloseLimit
        {
            get { return _valve.CloseLimit; }
            set
            {
                _valve.CloseLimit = value;
                OnPropertyChanged();
            }
        }

        public double OpenLimit
        {
            get { return _valve.OpenLimit; }
            set
            {
                _valve.OpenLimit = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// When false, StateProcessing ignores CloseLimit and reports Closed only when PV sits at
        /// the PV scale minimum.
        /// </summary>
        public bool IsEnabledCloseLimit
        {
            get { return _valve.IsEnabledCloseLimit; }
            set
            {
                _valve.IsEnabledCloseLimit = value;
                OnPropertyChanged();
            }
        }

        public bool IsEnabledOpenLimit
        {
            get { return _valve.IsEnabledOpenLimit; }
            set
            {
                _valve.IsEnabledOpenLimit = value;
                OnPropertyChanged();
            }
        }
        #endregion faceplate settings

        #region commands bindings
        /// <summary>
        /// The three command bindings act only as a group. Every read, write and handler path here
        /// requires all three to be set. If any one is unset, the command shown is derived from MV
        /// instead.
        /// </summary>
        public TagBindingViewModel CmdOnBinding { get; set; }

        public string CmdOnSource
        {
            get { return _valve.CmdOnSource; }
            set
            {
                _valve.CmdOnSource = value;
                OnPropertyChanged();
            }
        }

        public TagBindingViewModel CmdOffBinding { get; set; }

        public string CmdOffSource
        {
            get { return _valve.CmdOffSource; }
            set
            {
                _valve.CmdOffSource = value;
                OnPropertyChanged();
            }
        }

        public TagBindingViewModel CmdStopBinding { get; set; }

        public string CmdStopSource
        {
            get { return _valve.CmdStopSource; }
            set
            {
                _valve.CmdStopSource = value;
                OnPropertyChanged();
            }
        }
        #endregion commands bindings

        #region attach bindings
        /// <summary>
        /// Its value is read only. It is cast to ValveStates and used solely to choose
        /// CurrentCommandColor.
        /// </summary>
        public TagBindingViewModel SetBinding { get; set; }

        /// <summary>
        /// Its reading becomes CurrentAlarmCode.
        /// </summary>
        public TagBindingViewModel AlarmBinding { get; set; }

        public string SetSource
        {
            get { return _valve.SetSource; }
            set
            {
                _valve.SetSource = value;
                OnPropertyChanged();
            }
        }

        public string AlarmSource
        {
            get { return _valve.AlarmSource; }
            set
            {
                _valve.AlarmSource = value;
                OnPropertyChanged();
            }
        }
        #endregion attach bindings

        #region  mode

        /// <summary>
        /// Assignments are ignored when the mode is not changeable or the value is the same. The
        /// field is updated even when no MD tag is bound, but the mode code is written, and logged,
        /// only when MD is bound and the new mode is not null. The two dependent flags are
        /// re-notified afterwards because they are derived from the selected mode.
        /// </summary>
        public override TextDiscreteStateViewModel SelectedMode
        {
            get { return _selectedMode; }
            set
            {
                if (!this.IsModeChangable) { return; }

                if (value == _selectedMode) { return; }

                SetValue(ref _selectedMode, value);
                if (MDBinding.IsSet && _selectedMode != null)
                {
                    ServiceContext.DataAccessProvider.Write(MDBinding.CurrentBinding, _selectedMode.Code);
                    if (IsEnabledAlarmsLog)
                    {
                        AddMessage(ControlCommandTypes.WRITE_SELECTED_MODE, _selectedMode.Code, DateTime.Now.Ticks, MDBinding);
                    }
                }

                OnPropertyChanged(nameof(IsManModeSelected));
                OnPropertyChanged(nameof(IsAutoModeSelected));

            }
        }
        /// <summary>
        /// Mirrors auto mode: true selects AUTOMode and false selects MANMode. Both go through the
        /// SelectedMode setter, so nothing happens while the mode is not changeable.
        /// </summary>
        public bool IsProtected
        {
            get { return IsAutoModeSelected; }
            set
            {
                if (value == true)
                {
                    this.SelectedMode = AUTOMode;
                }
                else { SelectedMode = MANMode; }
            }
        }
        #endregion  mode

        #region state

        /// <summary>
        /// Starts as Intermediate. The constructor forces Closed outside the viewer, and InitState
        /// may replace it from the STT tag.
        /// </summary>
        private ValveStates _currentState = ValveStates.Intermediate;
        /// <summary>
        /// SwitchValveState is called only on a real change, so repeated identical STT readings do
        /// not redo the display update.
        /// </summary>
        public ValveStates CurrentState
        {
            get { return _currentState; }
            set
            {
                if (_currentState != value)
                {
                    SwitchValveState(value);
                }
            }
        }
        /// <summary>
        /// Set only by SwitchValveState, DetachProcessing and the constructor. ResetState writes
        /// the backing field directly, without notification.
        /// </summary>
        private Color _currentStateTextColor = Colors.Black;
        public Color CurrentStateTextColor
        {
            get { return _currentStateTextColor; }
            private set
            {
                _currentStateTextColor = value;
                OnPropertyChanged(nameof(CurrentStateTextColor));
            }
        }

        /// <summary>
        /// Written from the alarm tag by InitState and AlarmReadedHandler. ResetState clears the
        /// backing field to 0 without notification.
        /// </summary>
        private int _currentAlarmCode;
        public int CurrentAlarmCode
        {
            get { return _currentAlarmCode; }
            private set
            {
                _currentAlarmCode = value;
                OnPropertyChanged(nameof(CurrentAlarmCode));
            }
        }
        #endregion state

        #region messages

        /// <summary>
        /// Each wraps the matching message collection on the model. AddMessage routes a logged
        /// alarm item to one of them according to its command type.
        /// </summary>
        public ModeMessagesViewModel ModeMessages { get; }

        public ValveCommandMessagesViewModel ValveCommandMessages { get; }

        public ValveStateMessagesViewModel StateMessages { get; }

        #endregion messages

        #region additional properties

        /// <summary>
        /// ItemWidth and ItemHeight read and write the model's ItemSize.
        /// </summary>
        public double ItemWidth
        {
            get { return _valve.ItemSize.Width; }
            set
            {
                _valve.ItemSize.Width = value;
                OnPropertyChanged();
            }
        }
        public double ItemHeight
        {
            get { return _valve.ItemSize.Height; }
            set
            {
                _valve.ItemSize.Height = value;
                OnPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// Always true for this view model.
        /// </summary>
        public override bool IsCustomValve01
        {
            get { return true; }
        }

        #region commands
        /// <summary>
        /// The commands are created in the constructor. Their execute handlers write only in the
        /// viewer, and their can-execute checks require manual mode and remote mode together.
        /// </summary>
        public ICommand OpenCommand { get; private set; }
        public ICommand CloseCommand { get; private set; }
        public ICommand StopCommand { get; private set; }
        public ICommand DeblockCommand { get; private set; }

        #endregion commands


        /// <summary>
        /// _valve must be assigned before the bindings are built, because each binding's initial
        /// source is read from a property backed by _valve. Each Subscribe callback writes a
        /// changed source back into the model. InitState and InitCommand run last, after handlers
        /// and bindings are registered, so the display starts from the current tag values.
        /// </summary>
        public CustomValve01FaceplateViewModel(CustomValve01Faceplate valve, WeakEventsBus eventsBus)
            : base(valve, eventsBus)
        {
            _valve = valve ?? throw new ArgumentNullException("CustomValve01FaceplateViewModel argument valve is null.");

            // Only PV and MV have clamp scaling enabled; the other tags are built without it.
            this.PVBinding = new TagBindingViewModel(PVSource) { IsEnabledClampScale = true }
                .Subscribe(source => PVSource = source);

            this.MVBinding = new TagBindingViewModel(MVSource) { IsEnabledClampScale = true }
                .Subscribe(source => MVSource = source);

            this.STTBinding = new TagBindingViewModel(STTSource)
                .Subscribe(source => STTSource = source);

            this.CmdOnBinding = new TagBindingViewModel(CmdOnSource)
                .Subscribe(source => CmdOnSource = source);

            this.CmdOffBinding = new TagBindingViewModel(CmdOffSource)
                .Subscribe(source => CmdOffSource = source);

            this.CmdStopBinding = new TagBindingViewModel(CmdStopSource)
                .Subscribe(source => CmdStopSource = source);

            this.SetBinding = new TagBindingViewModel(SetSource)
                .Subscribe(source => SetSource = source);

            this.AlarmBinding = new TagBindingViewModel(AlarmSource)
                .Subscribe(source => AlarmSource = source);

            // nameof yields the member name as text, so the title is the faceplate Name followed
            // by "/VlvMotL".
            Title = $"{Name}/{nameof(VlvPType.VlvMotL)}";
            // CAS mode is not offered for this valve type.
            ModeItems.Remove(CASMode);

            OpenCommand = new ViewCommand(Open, CanOpen);
            CloseCommand = new ViewCommand(Close, CanClose);
            StopCommand = new ViewCommand(Stop, CanStop);
            DeblockCommand = new ViewCommand(Deblock, CanDeblock);

            ModeMessages = new ModeMessagesViewModel(_valve.ModeMessages);
            ValveCommandMessages = new ValveCommandMessagesViewModel(_valve.ValveCommandMessages);
            StateMessages = new ValveStateMessagesViewModel(_valve.StateMessages);

            // Viewer branch. A handler is attached and a tag registered only when its binding is
            // set, so unbound tags are never read or written.
            if (BaseViewModel.UsedInViewer)
            {
                if (PVBinding.IsSet)
                {
                    PVBinding.ValueReaded += PVReadedHandler;
                }
                // STT is always registered for reading, but for writing only when PV is bound,
                // because PVReadedHandler is the only writer of STT here.
                if (STTBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(STTBinding.CurrentBinding);
                    if (PVBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.AddWriteBinding(STTBinding.CurrentBinding);
                    }
                    STTBinding.ValueReaded += STTReadedHandler;
                }

                // MV drives the command display only when the On/Off/Stop group is incomplete.
                // With all three bound, MV is still written by WriteValveCommand but ignored for
                // display.
                if (MVBinding.IsSet)
                {
                    if (CmdOnBinding.IsNotSet || CmdOffBinding.IsNotSet || CmdStopBinding.IsNotSet)
                    {
                        MVBinding.ValueReaded += MVReadedHandler;
                    }
                }
                // All three command tags are registered for read and write and share one handler,
                // which re-evaluates the whole group.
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

                // The Set tag is registered for reading only.
                if (SetBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(SetBinding.CurrentBinding);
                    SetBinding.ValueReaded += SetReadedHandler;
                }
                // The remote-mode tag is registered for both reading and writing.
                if (RModeBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(RModeBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(RModeBinding.CurrentBinding);
                    RModeBinding.ValueReaded += RModeReadedHandler;
                }
                if (AlarmBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(AlarmBinding.CurrentBinding);
                    AlarmBinding.ValueReaded += AlarmReadedHandler;
                }
            }
            else
            {
                // Outside the viewer no tags are read. Clamp values seed a preview, and the
                // displayed state and command are set directly to the closed values rather than
                // derived from those seeded tag values.
                PVBinding.SetClampValue(PVBinding.Scale.Maximum);
                MVBinding.SetClampValue(MVBinding.Scale.Maximum);

                STTBinding.SetClampValue(2);

                CmdOnBinding.SetClampValue(1);
                CmdOffBinding.SetClampValue(0);
                CmdStopBinding.SetClampValue(0);

                SetBinding.SetClampValue(0);
                AlarmBinding.SetClampValue(0);

                MDBinding.SetClampValue(MANMode.Code);
                RModeBinding.SetClampValue(RemoteMode.Code);
                // Backing fields are assigned directly, which bypasses the SelectedMode guards and
                // its tag write.
                _selectedMode = MANMode;
                _selectedRMode = RemoteMode;
                _currentState = ValveStates.Closed;
                CurrentStateColor = ClosedColor;
                CurrentStateText = ClosedText;
                CurrentStateTextColor = ClosedTextColor;

                _currentCommand = ValveCommands.Close;
                CurrentCommandColor = CloseCommandColor;
                CurrentCommandText = ClosingText;
            }
            // Called in both branches, but their bodies here act only in the viewer.
            InitState();
            InitCommand();
        }


        #region faceplate state processing

        /// <summary>
        /// The midpoint of the two limits is used when a limit is disabled. For example, with
        /// CloseLimit 5 and OpenLimit 95 the midpoint is 50. With both limits enabled, pv 97 gives
        /// Opened and pv 3 gives Closed. For pv 50 with mv 100, pv is below mv, so the result is
        /// Closing. The Opened check runs first, so it wins if both tests match. Without mv, or
        /// when pv equals mv, the result is Intermediate.
        /// </summary>
        private ValveStates StateProcessing(double pv, double? mv = null)
        {
            double PVDifLimit = (OpenLimit - CloseLimit) / 2 + CloseLimit;
            if (IsEnabledOpenLimit)
            {
                if (pv >= OpenLimit)
                {
                    return ValveStates.Opened;
                }
            }
            else if (pv > PVDifLimit && DoubleUtil.AreClose(pv, PVBinding.Scale.Maximum)) { return ValveStates.Opened; }

            if (IsEnabledCloseLimit)
            {
                if (pv <= CloseLimit)
                {
                    return ValveStates.Closed;
                }

            }
            else if (pv < PVDifLimit && DoubleUtil.AreClose(pv, PVBinding.Scale.Minimum)) { return ValveStates.Closed; }



            if (mv.HasValue)
            {
                if (pv > mv.Value)
                {
                    return ValveStates.Opening;
                }
                if (pv < mv.Value)
                {
                    return ValveStates.Closing;
                }
            }
            return ValveStates.Intermediate;

        }

        #endregion

        #region faceplate command processing

        /// <summary>
        /// The midpoint of the MV scale means Stop. For a scale of 0..100 the dead zone is 50, so
        /// mv close to 50 gives Stop, close to 100 gives Open, close to 0 gives Close, and a value
        /// such as 30 gives NoCommand. WriteValveCommand writes the same midpoint for Stop, so it
        /// round-trips to Stop here.
        /// </summary>
        private ValveCommands CommandProcessing(double mv)
        {
            double deadZone = (MVBinding.Scale.Maximum - MVBinding.Scale.Minimum) / 2 + MVBinding.Scale.Minimum;

            if (DoubleUtil.AreClose(mv, deadZone))
            {
                return ValveCommands.Stop;
            }
            if (mv > deadZone && DoubleUtil.AreClose(mv, MVBinding.Scale.Maximum))
            {
                return ValveCommands.Open;
            }
            if (mv < deadZone && DoubleUtil.AreClose(mv, MVBinding.Scale.Minimum))
            {
                return ValveCommands.Close;
            }
            return ValveCommands.NoCommand;
        }

        /// <summary>
        /// Each input is first reduced to 1 if positive and to 0 if zero or negative. A command is
        /// returned only when exactly one input is active. For example, (5, 0, 0) gives Open, while
        /// (1, 1, 0) or (0, 0, 0) gives NoCommand.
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

        #endregion

        /// <summary>
        /// The state is stored and notified even in detach mode, but the visuals are skipped there
        /// so the detached display set by DetachProcessing stays. Opening, Closing and Intermediate
        /// share the intermediate visuals. An integer cast to an undefined state falls to default
        /// and keeps the previous visuals.
        /// </summary>
        private void SwitchValveState(ValveStates processingState)
        {
            SetValue(ref _currentState, processingState, nameof(CurrentState));
            if (IsDetachModeSelected) return;
            switch (processingState)
            {
                case ValveStates.Closed:
                    {
                        CurrentStateColor = ClosedColor;
                        CurrentStateText = ClosedText;
                        CurrentStateTextColor = ClosedTextColor;
                        break;
                    }
                case ValveStates.Opened:
                    {
                        CurrentStateColor = OpenedColor;
                        CurrentStateText = OpenedText;
                        CurrentStateTextColor = OpenedTextColor;
                        break;
                    }
                case ValveStates.Opening:
                case ValveStates.Closing:
                case ValveStates.Intermediate:
                    {
                        CurrentStateColor = IntermediateColor;
                        CurrentStateText = IntermediateText;
                        CurrentStateTextColor = IntermediateTextColor;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Only the command text changes here; the command color comes from SwitchValveColor via
        /// the Set tag. NoCommand stores the value but leaves the previous text.
        /// </summary>
        protected override void SwitchValveCommand(ValveCommands processingCommand)
        {
            SetValue(ref _currentCommand, processingCommand, nameof(CurrentCommand));
            switch (processingCommand)
            {
                case ValveCommands.Close:
                    {
                        CurrentCommandText = ClosingText;
                        break;
                    }
                case ValveCommands.Open:
                    {
                        CurrentCommandText = OpeningText;
                        break;
                    }
                case ValveCommands.Stop:
                    {
                        CurrentCommandText = StoppingText;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Takes a state value read from the Set tag. Closed, Opened and Intermediate pick the
        /// close, open and stop command colors, while Opening, Closing and other values leave the
        /// color unchanged. It does nothing in detach mode.
        /// </summary>
        private void SwitchValveColor(ValveStates processingStateCommand)
        {
            if (IsDetachModeSelected) return;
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
                default:
                    {
                        break;
                    }
            }
        }


        /// <summary>
        /// Runs the base initialization first, then pulls the current STT and alarm values into the
        /// display. A failed conversion is swallowed and leaves the earlier state in place.
        /// </summary>
        protected override void InitState()
        {
            base.InitState();
            if (BaseViewModel.UsedInViewer)
            {
                if (STTBinding.IsSet)
                {
                    try
                    {
                        int sttInt = STTBinding.ToInt();
                        SwitchValveState((ValveStates)sttInt);
                    }
                    catch { }
                }

                if (AlarmBinding.IsSet)
                {
                    try
                    {
                        CurrentAlarmCode = AlarmBinding.ToInt();
                    }
                    catch { }
                }
            }

        }

        /// <summary>
        /// Uses the same precedence as the constructor. MV is used only when the command-tag group
        /// is incomplete, and the group only when all three are bound, so exactly one source sets
        /// the command. After that it applies the Set color and the remote mode.
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            if (BaseViewModel.UsedInViewer)
            {
                if (MVBinding.IsSet)
                {
                    if (CmdOnBinding.IsNotSet || CmdOffBinding.IsNotSet || CmdStopBinding.IsNotSet)
                    {
                        try
                        {
                            double mv = MVBinding.ToDouble();
                            ValveCommands processingCommand = CommandProcessing(mv);
                            SwitchValveCommand(processingCommand);
                        }
                        catch { }
                    }
                }

                if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                {
                    try
                    {
                        int on = CmdOnBinding.ToInt();
                        int off = CmdOffBinding.ToInt();
                        int stop = CmdStopBinding.ToInt();
                        ValveCommands processingCommand = CommandProcessing(on, off, stop);
                        SwitchValveCommand(processingCommand);
                    }
                    catch { }
                }

                if (SetBinding.IsSet)
                {
                    try
                    {
                        int setInt = SetBinding.ToInt();
                        SwitchValveColor((ValveStates)setInt);
                    }
                    catch { }
                }

                if (RModeBinding.IsSet)
                {
                    try
                    {
                        int iRMode = RModeBinding.ToInt();
                        RModeProcessing(iRMode);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Returns NoCommand when any of the three tags is unbound or a conversion throws.
        /// </summary>
        private ValveCommands CmdBindingProcessing()
        {
            if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
            {
                try
                {
                    int cmdOn = CmdOnBinding.ToInt();
                    int cmdOff = CmdOffBinding.ToInt();
                    int cmdStop = CmdStopBinding.ToInt();
                    return CommandProcessing(cmdOn, cmdOff, cmdStop);
                }
                catch { }
            }
            return ValveCommands.NoCommand;
        }

        /// <summary>
        /// Paints the detached look only while detach is selected. The normal visuals come back
        /// through SwitchValveState and SwitchValveColor, which skip painting only during detach.
        /// </summary>
        protected override void DetachProcessing()
        {
            if (IsDetachModeSelected)
            {
                CurrentStateColor = DetachCommandColor;
                CurrentStateText = DetachedText;
                CurrentStateTextColor = DetachedTextColor;
                CurrentCommandColor = DetachCommandColor;
            }
        }

        #region write process command
        /// <summary>
        /// CurrentCommand is updated before any tag write, so the display changes even when no
        /// output tag is bound. If both MV and the command group are bound, both are written. Only
        /// one message is logged per command, with MV taking precedence. A command without a case
        /// here, such as NoCommand, writes nothing.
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
                            // The two inactive tags are cleared before the active one is set to 1.
                            // If the writes are applied in this order, the reader never sees two
                            // active inputs, which CommandProcessing would treat as NoCommand.
                            ServiceContext.DataAccessProvider.Write(CmdOffBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdStopBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdOnBinding.CurrentBinding, 1);

                        }
                        if (IsEnabledAlarmsLog)
                        {
                            if (MVBinding.IsSet)
                            {
                                AddMessage(ControlCommandTypes.WRITE_NEW_COMMAND, MVBinding.Scale.Maximum, DateTime.Now.Ticks, MVBinding);
                            }
                            else if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                            {
                                AddMessage(ControlCommandTypes.WRITE_BIN_VALVE_OPEN, 1, DateTime.Now.Ticks, CmdOnBinding);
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
                                AddMessage(ControlCommandTypes.WRITE_NEW_COMMAND, MVBinding.Scale.Minimum, DateTime.Now.Ticks, MVBinding);
                            }
                            else if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                            {
                                AddMessage(ControlCommandTypes.WRITE_BIN_VALVE_CLOSE, 1, DateTime.Now.Ticks, CmdOffBinding);
                            }
                        }
                        break;
                    }
                case ValveCommands.Stop:
                    {
                        // Writes the MV scale midpoint, for example 50 on a 0..100 scale, which
                        // CommandProcessing(mv) maps back to Stop.
                        double deadZone = (MVBinding.Scale.Maximum - MVBinding.Scale.Minimum) / 2 + MVBinding.Scale.Minimum;
                        if (MVBinding.IsSet)
                        {
                            ServiceContext.DataAccessProvider.Write(MVBinding.CurrentBinding, deadZone);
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
                                AddMessage(ControlCommandTypes.WRITE_NEW_COMMAND, deadZone, DateTime.Now.Ticks, MVBinding);
                            }
                            else if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                            {
                                AddMessage(ControlCommandTypes.WRITE_VALVE_STOP_COMMAND, 1, DateTime.Now.Ticks, CmdStopBinding);
                            }
                        }
                        break;
                    }
            }
        }
        #endregion write process command

        /// <summary>
        /// Runs the base reset, then restores remote mode with notification. The remaining state
        /// and command fields are written straight to their backing fields, so no change
        /// notifications are raised for them here.
        /// </summary>
        public override void ResetState()
        {
            base.ResetState();
            SetValue(ref _selectedRMode, RemoteMode, nameof(SelectedRMode));

            _currentState = ValveStates.Closed;
            _currentStateColor = ClosedColor;
            _currentStateText = ClosedText;
            _currentStateTextColor = ClosedTextColor;
            _currentCommand = ValveCommands.Close;
            _currentCommandColor = CloseCommandColor;
            _currentCommandText = ClosingText;
            _currentAlarmCode = 0;
        }

        /// <summary>
        /// Builds a blank alarm item for the binding and formats the value in that binding's
        /// engineering units. It routes the item by command type: mode, the four valve command
        /// types, and intermediate-state messages each go to their own collection, and unknown
        /// types get a generic text. Every item is then added to the ambient alarm storage.
        /// </summary>
        protected override void AddMessage(ControlCommandTypes controlCommandType, IComparable value, long tripTicks, TagBindingViewModel binding)
        {
            AlarmItem blankAlarm = CreateBlankMessage(tripTicks, binding);
            blankAlarm.ActionValue = binding.ToEUFormattedString(value);

            switch (controlCommandType)
            {
                case ControlCommandTypes.WRITE_SELECTED_MODE:
                    {
                        ModeMessages.MessageConfigure(blankAlarm, this);
                        break;
                    }
                case ControlCommandTypes.WRITE_NEW_COMMAND:
                case ControlCommandTypes.WRITE_BIN_VALVE_OPEN:
                case ControlCommandTypes.WRITE_BIN_VALVE_CLOSE:
                case ControlCommandTypes.WRITE_VALVE_STOP_COMMAND:
                    {
                        ValveCommandMessages.MessageConfigure(blankAlarm, this);
                        break;
                    }
                case ControlCommandTypes.WRITE_INTERMEDIATE_STATE:
                    {
                        StateMessages.MessageConfigure(blankAlarm, this);
                        break;
                    }
                case ControlCommandTypes.WRITE_BLOCK_COMMAND:
                    {
                        BlockCommandMessages.MessageConfigure(blankAlarm, (IBlockCommandMessage)this);
                        break;
                    }
                case ControlCommandTypes.WRITE_POWER_LEVEL:
                    {
                        PowerMessages.MessageConfigure(blankAlarm, (IPowerMessage)this);
                        break;
                    }
                default:
                    {
                        blankAlarm.SetDefault($"{controlCommandType} = {value}");
                        break;
                    }
            }
            AmbientContext.AlarmStorageContext.Storage.Add(blankAlarm);
        }

        /// <summary>
        /// Fixed display label for this faceplate type.
        /// </summary>
        public override string ToString()
        {
            return "Custom Valve 01";
        }

        #region event handlers

        /// <summary>
        /// Does not set CurrentState directly. The computed state is written to the STT tag, and
        /// STTReadedHandler then updates the display from that tag. When MV is bound, it also
        /// decides between Opening and Closing. If reading PV or MV throws, nothing is written.
        /// </summary>
        private void PVReadedHandler(object sender, ValueReadedEventArgs args)
        {
            ValveStates processingState = ValveStates.Intermediate;
            try
            {
                double pv = args.ToDouble();
                if (MVBinding.IsSet)
                {
                    double mv = MVBinding.ToDouble();
                    processingState = StateProcessing(pv, mv);
                }
                else
                {
                    processingState = StateProcessing(pv);
                }
            }
            catch { return; }
            if (STTBinding.IsSet)
            {
                ServiceContext.DataAccessProvider.Write(STTBinding.CurrentBinding, (int)processingState);
            }
        }

        /// <summary>
        /// Logs on every STT reading when logging is enabled, even if the state did not change.
        /// Only the display update is filtered by the CurrentState setter.
        /// </summary>
        private void STTReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                int sttInt = args.ToInt();
                CurrentState = (ValveStates)sttInt;
                if (IsEnabledAlarmsLog)
                    AddMessage(ControlCommandTypes.WRITE_INTERMEDIATE_STATE, sttInt, args.Ticks, STTBinding);
            }
            catch { }
        }

        /// <summary>
        /// Attached only when the command-tag group is incomplete. It maps the MV value to a
        /// command through the scale midpoint and ends.
        /// </summary>
        private void MVReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                double mv = args.ToDouble();
                CurrentCommand = CommandProcessing(mv);
            }
            catch { }
        }

        /// <summary>
        /// Shared by all three command tags. It re-reads the whole group on any single change, so
        /// it always judges a consistent set of three values.
        /// </summary>
        private void CmdReadedHandler(object sender, ValueReadedEventArgs args)
        {
            CurrentCommand = CmdBindingProcessing();
        }

        /// <summary>
        /// The tag value is cast to ValveStates and used only to pick the command color.
        /// </summary>
        private void SetReadedHandler(object sender, ValueReadedEventArgs args)
        {
            int setInt = args.ToInt();
            SwitchValveColor((ValveStates)setInt);
        }

        private void AlarmReadedHandler(object sender, ValueReadedEventArgs args)
        {
            CurrentAlarmCode = args.ToInt();
        }

        /// <summary>
        /// After applying the remote mode, it re-runs InitState and InitCommand so state, command
        /// and color are refreshed from the current tag values. This happens even when the mode
        /// value could not be converted.
        /// </summary>
        private void RModeReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                int iRMode = args.ToInt();
                RModeProcessing(iRMode);
            }
            catch { }
            InitState();
            InitCommand();
        }

        #endregion event handlers

        #region commands handlers

        /// <summary>
        /// Outside the viewer this does nothing, so design-time clicks write no tags. The same
        /// holds for Close and Stop.
        /// </summary>
        private void Open(object parameter)
        {
            if (BaseViewModel.UsedInViewer)
            {
                WriteValveCommand(ValveCommands.Open);
            }
        }

        /// <summary>
        /// Allowed only when manual mode is both selected and enabled, and remote mode is both
        /// selected and enabled. Close, Stop and Deblock use the same rule.
        /// </summary>
        private bool CanOpen(object parameter)
        {
            if (this.SelectedMode == this.MANMode && this.MANMode.IsEnabled  && this.SelectedRMode == this.RemoteMode && RemoteMode.IsEnabled)
            {
                return true;
            }
            return false;

        }

        private void Close(object parameter)
        {
            if (BaseViewModel.UsedInViewer)
            {
                WriteValveCommand(ValveCommands.Close);
            }
        }

        private bool CanClose(object parameter)
        {
            if (this.SelectedMode == this.MANMode && this.MANMode.IsEnabled  && this.SelectedRMode == this.RemoteMode && RemoteMode.IsEnabled)
            {
                return true;
            }
            return false;
        }

        private void Stop(object parameter)
        {
            if (BaseViewModel.UsedInViewer)
            {
                WriteValveCommand(ValveCommands.Stop);
            }
        }

        private bool CanStop(object parameter)
        {
            if (this.SelectedMode == this.MANMode && this.MANMode.IsEnabled  && this.SelectedRMode == this.RemoteMode && RemoteMode.IsEnabled)
            {
                return true;
            }
            return false;
        }

        private void Deblock(object parameter)
        {

        }

        private bool CanDeblock(object parameter)
        {
            if (this.SelectedMode == this.MANMode && this.MANMode.IsEnabled  && this.SelectedRMode == this.RemoteMode && RemoteMode.IsEnabled)
            {
                return true;
            }
            return false;
        }
        #endregion
        /// <summary>
        /// Returns the same model instance that the constructor received.
        /// </summary>
        public override BaseControlProcess GetModel()
        {
            return _valve;
        }
    }
}
