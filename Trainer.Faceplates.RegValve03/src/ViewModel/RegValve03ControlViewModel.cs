/*
 * Presents one regulating valve on a faceplate and keeps it in sync with process tags. Nearly
 * every property forwards to the wrapped RegValve03Control model and raises a change notification.
 * The constructor turns each configured source string into a tag binding and, inside the viewer,
 * registers those tags with the data access provider and hooks read handlers. PV reads are turned
 * into a state code written to the STT tag, and STT reads set the displayed state, colour and
 * text. Commands come either from one analog MVCmd tag (scale maximum opens, minimum closes,
 * midpoint stops) or from three discrete On/Off/Stop tags, and operator actions are written back
 * and optionally logged to alarm storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.Base;
using Trainer.Helpers;
using Trainer.Model.ViewModel;
using DataAccess.CommonBinding.ViewModel;
using System.Windows.Media;
using System.ComponentModel;
using Trainer.Faceplates.MessageInfo;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Alarm.Storage;
using Shared.Utils;
using Trainer.Pcs7Trends.ViewModel;
using DataAccess.Service;
using Trainer.Model.Valves;
using Trainer.Faceplates.MessageInfo.Interfaces;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Faceplates.RegValve03.ViewModel
{
    public sealed class RegValve03ControlViewModel : BaseControlProcessViewModel, IValveStateMessage, INameMessage
    {
        /// <summary>
        /// Parameter string that ExecuteChangeValue and CanChangeValue compare against to tell the
        /// command-value panel apart from the "MV" and "CV" panels.
        /// </summary>
        const string MVCmdName = "MVCmd";

        /// <summary>
        /// Backing model for all forwarded properties. The constructor rejects null, so every
        /// getter and setter can dereference it without checks.
        /// </summary>
        readonly RegValve03Control _reg;
        /// <summary>
        /// Stays at Stopped until InitState reads STT in the viewer. Outside the viewer, the
        /// constructor sets it to Closed.
        /// </summary>
        private ValveStates _currentState = ValveStates.Stopped;
        /// <summary>
        /// Starts transparent, so nothing is shown until SwitchValveCommand or the constructor
        /// assigns a configured colour.
        /// </summary>
        private Color _currentCommandTextColor = Colors.Transparent;
        private Color _currentStateTextColor = Colors.Transparent;

        /// <summary>
        /// The trends page is always offered. In the viewer it is filled by GetTrendItems, which
        /// yields at most one trend.
        /// </summary>
        public override bool IsAllowedTrendsPage => true;

        #region Properties

        /// <summary>
        /// Binding to the state tag. PVReadedHandler and MVCmdReadedHandler write the state code to
        /// it, and STTReadedHandler reads it back to drive CurrentState.
        /// </summary>
        public TagBindingViewModel STTBinding { get; set; }
        /// <summary>
        /// Setting the source only updates the model. The binding is created once in the
        /// constructor, and its Subscribe callback is what pushes later source changes back through
        /// this setter.
        /// </summary>
        public string STTSource
        {
            get => _reg.STTSource;
            set
            {
                _reg.STTSource = value;

                OnPropertyChanged();
            }
        }

        public Color ClosedColor
        {
            get => _reg.ClosedColor;
            set { _reg.ClosedColor = value; OnPropertyChanged(); }
        }
        public Color IntermediateColor
        {
            get => _reg.IntermediateColor;
            set { _reg.IntermediateColor = value; OnPropertyChanged(); }
        }
        public Color OpenedColor
        {
            get => _reg.OpenedColor;
            set { _reg.OpenedColor = value; OnPropertyChanged(); }
        }

        public Color ClosedTextColor
        {
            get => _reg.ClosedTextColor;
            set { _reg.ClosedTextColor = value; OnPropertyChanged(); }
        }
        public Color IntermediateTextColor
        {
            get => _reg.IntermediateTextColor;
            set { _reg.IntermediateTextColor = value; OnPropertyChanged(); }
        }
        public Color OpenedTextColor
        {
            get => _reg.OpenedTextColor;
            set { _reg.OpenedTextColor = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// StateProcessing uses this limit only while IsEnabledCloseLimit is true, but always uses
        /// it to compute the midpoint. The same holds for OpenLimit.
        /// </summary>
        public double CloseLimit
        {
            get => _reg.CloseLimit;
            set { _reg.CloseLimit = value; OnPropertyChanged(); }
        }
        public double OpenLimit
        {
            get => _reg.OpenLimit;
            set { _reg.OpenLimit = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// When false, StateProcessing reports Closed only when PV is below the limit midpoint and
        /// close to the PV scale minimum.
        /// </summary>
        public bool IsEnabledCloseLimit
        {
            get => _reg.IsEnabledCloseLimit;
            set { _reg.IsEnabledCloseLimit = value; OnPropertyChanged(); }
        }
        public bool IsEnabledOpenLimit
        {
            get => _reg.IsEnabledOpenLimit;
            set { _reg.IsEnabledOpenLimit = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// One of three discrete command tags. They are used only when all three have a source. A
        /// write sets exactly one of them to 1 and clears the other two.
        /// </summary>
        public TagBindingViewModel CmdOnBinding { get; set; }
        public string CmdOnSource
        {
            get => _reg.CmdOnSource;
            set
            {
                _reg.CmdOnSource = value;

                OnPropertyChanged();
            }
        }

        public TagBindingViewModel CmdOffBinding { get; set; }
        public string CmdOffSource
        {
            get => _reg.CmdOffSource;
            set
            {
                _reg.CmdOffSource = value;

                OnPropertyChanged();
            }
        }

        public TagBindingViewModel CmdStopBinding { get; set; }
        public string CmdStopSource
        {
            get => _reg.CmdStopSource;
            set
            {
                _reg.CmdStopSource = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Analog command tag. In StateProcessing its value also serves as the setpoint that PV is
        /// compared against.
        /// </summary>
        public TagBindingViewModel MVCmdBinding { get; set; }



        public string MVCmdSource
        {
            get => _reg.MVCmdSource;
            set
            {
                _reg.MVCmdSource = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Ignores the assignment unless mode changes are allowed and the value differs. It then
        /// writes the mode code to the MD tag and logs the change if alarm logging is on.
        /// </summary>
        public override TextDiscreteStateViewModel SelectedMode
        {
            get { return _selectedMode; }
            set
            {
                if (IsModeChangable && value != _selectedMode)
                {
                    SetValue(ref _selectedMode, value);
                    // A null mode is stored but never written to the tag.
                    if (MDBinding.IsSet && _selectedMode != null)
                    {
                        ServiceContext.DataAccessProvider.Write(MDBinding.CurrentBinding, _selectedMode.Code);
                        // регистрация
                        if (IsEnabledAlarmsLog)
                            AddMessage(ControlCommandTypes.Mode, _selectedMode.Code, DateTime.Now.Ticks, MDBinding);


                    }

                    // The three mode flags below are computed from SelectedMode, so they are
                    // notified by hand after every change.
                    OnPropertyChanged(nameof(IsManModeSelected));
                    OnPropertyChanged(nameof(IsAutoModeSelected));
                    OnPropertyChanged(nameof(IsCasModeSelected));
                }
            }
        }
        public override bool IsManModeSelected => SelectedMode == MANMode;
        public override bool IsAutoModeSelected => SelectedMode == AUTOMode;
        public override bool IsCasModeSelected => SelectedMode == CASMode;
        /// <summary>
        /// The remote, local and detach flags are constant true for this valve, whatever mode is
        /// selected.
        /// </summary>
        public override bool IsRemoteModeSelected => true;
        public override bool IsLocalModeSelected => true;
        public override bool IsDetachModeSelected => true;
        public Color OpenCommandTextColor
        {
            get => _reg.OpenCommandTextColor;
            set { _reg.OpenCommandTextColor = value; OnPropertyChanged(); }
        }
        public Color CloseCommandTextColor
        {
            get => _reg.CloseCommandTextColor;
            set { _reg.CloseCommandTextColor = value; OnPropertyChanged(); }
        }
        public Color StopCommandTextColor
        {
            get => _reg.StopCommandTextColor;
            set { _reg.StopCommandTextColor = value; OnPropertyChanged(); }
        }

        public string OpenedText
        {
            get => _reg.OpenedText;
            set { _reg.OpenedText = value; OnPropertyChanged(); }
        }
        public string ClosedText
        {
            get => _reg.ClosedText;
            set { _reg.ClosedText = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Setting the same state again does nothing. Only a real change calls SwitchValveState,
        /// which also refreshes the state colour and text.
        /// </summary>
        public ValveStates CurrentState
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

        /// <summary>
        /// The private setter lets only the command switching code and the constructor change it,
        /// and each assignment raises a notification.
        /// </summary>
        public Color CurrentCommandTextColor
        {
            get => _currentCommandTextColor;
            private set
            {
                _currentCommandTextColor = value;
                OnPropertyChanged();
            }
        }

        public Color CurrentStateTextColor
        {
            get => _currentStateTextColor;
            private set
            {
                _currentStateTextColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Cascade value binding. In the viewer it is registered for both reading and writing when
        /// set, but nothing else here uses it.
        /// </summary>
        public TagBindingViewModel MVCASBinding { get; set; }
        public TagBindingViewModel CVBinding { get; set; }

        public string MVCASSource
        {
            get => _reg.MVCASSource;
            set
            {
                _reg.MVCASSource = value;

                OnPropertyChanged();
            }
        }

        public string CVSource
        {
            get => _reg.CVSource;
            set
            {
                _reg.CVSource = value;

                OnPropertyChanged();
            }
        }

        public string MVText
        {
            get => _reg.MVText;
            set
            {
                _reg.MVText = value;

                OnPropertyChanged();
            }
        }
        public string CVText
        {
            get => _reg.CVText;
            set
            {
                _reg.CVText = value;

                OnPropertyChanged();
            }
        }

        public int MVMaximumViewRow
        {
            get => _reg.MVMaximumViewRow;
            set { _reg.MVMaximumViewRow = value; OnPropertyChanged(); }
        }

        public int CVValueViewRow
        {
            get => _reg.CVValueViewRow;
            set { _reg.CVValueViewRow = value; OnPropertyChanged(); }
        }

        public int MVValueViewRow
        {
            get => _reg.MVValueViewRow;
            set { _reg.MVValueViewRow = value; OnPropertyChanged(); }
        }

        public int MVMinimumViewRow
        {
            get => _reg.MVMinimumViewRow;
            set { _reg.MVMinimumViewRow = value; OnPropertyChanged(); }
        }

        public bool IsEnabledMvInput
        {
            get => _reg.IsEnabledMvInput;
            set { _reg.IsEnabledMvInput = value; OnPropertyChanged(); }
        }

        public bool IsEnabledCvInput
        {
            get => _reg.IsEnabledCvInput;
            set { _reg.IsEnabledCvInput = value; OnPropertyChanged(); }
        }


        #endregion

        #region IdentifyListMessages

        /// <summary>
        /// These wrappers over the model's message definitions are built once in the constructor.
        /// AddMessage picks one of them by command type to fill each logged alarm item.
        /// </summary>
        public ModeMessagesViewModel ModeMessages { get; }
        public ValveCommandMessagesViewModel ValveCommandMessages { get; }
        public ValveStateMessagesViewModel StateMessages { get; }

        public MessageViewInfoViewModel SetMVMessage { get; }
        public MessageViewInfoViewModel SetCVMessage { get; }

        /// <summary>
        /// Кнопка открытия дополнительной панели
        /// для изменения MV значения
        /// </summary>
        public override ChangeValueViewModel ChangeValue
        {
            // Opening or closing a panel changes which value is being edited, so the flags derived
            // from ChangeValue are notified along with it.
            get => _changeValue;
            set
            {
                _changeValue = value;

                OnPropertyChanged();
                OnPropertyChanged(nameof(IsChangeValueState));
                OnPropertyChanged(nameof(IsChangeMVValueState));
                OnPropertyChanged(nameof(IsChangeCVValueState));
            }
        }

        /// <summary>
        /// Compares by reference with CVBinding. It is true only while the open panel edits that
        /// binding, and false when no panel is open.
        /// </summary>
        public bool IsChangeCVValueState => ChangeValue != null && ChangeValue.ValueChangedBinding == CVBinding;

        #endregion

        #region Subordinate faceplates
        /// <summary>
        /// Read straight from the model's subordinate faceplate each time it is accessed.
        /// </summary>
        public FaceplateDisplayButtonViewModel PidFaceplateDisplayButton => _reg.PidFaceplateDisplayButton.ViewModel;
        #endregion

        #region View properties

        public override bool IsRegValve03 => true;

        #endregion

        #region Binding Properties

        /// <summary>
        /// Returns the same instance the view model was built with.
        /// </summary>
        public override BaseControlProcess GetModel()
        {
            return _reg;
        }

        #region Init Fields

        #endregion
        #endregion

        /// <summary>
        /// The base constructor runs first with the same model. Setup order matters: bindings must
        /// exist before subscriptions, clamp values, trends, InitState and InitCommand, all of
        /// which read them.
        /// </summary>
        public RegValve03ControlViewModel(RegValve03Control reg, WeakEventsBus eventsBus) : base(reg, eventsBus)
        {
            // The null check runs after the base constructor, which already received reg.
            _reg = reg ?? throw new ArgumentNullException("RegValve03ControlViewModel argument reg is null.");

            #region Binding VM 

            // Each binding starts from the source stored in the model. Subscribe routes later
            // source edits back through the matching property, so the model and binding stay in
            // step. Analog tags get scale clamping, while state and command tags do not.
            PVBinding = new TagBindingViewModel(PVSource) { IsEnabledClampScale = true }.Subscribe(source => PVSource = source);
            MVBinding = new TagBindingScaleViewModel(MVSource) { IsEnabledClampScale = true }.Subscribe(source => MVSource = source);           
            MVCASBinding = new TagBindingViewModel(MVCASSource) { IsEnabledClampScale = true }.Subscribe(source => MVCASSource = source);
            CVBinding = new TagBindingScaleViewModel(CVSource) { IsEnabledClampScale = true }.Subscribe(source => CVSource = source);
            STTBinding = new TagBindingViewModel(STTSource).Subscribe(source => STTSource = source);
            CmdOnBinding = new TagBindingViewModel(CmdOnSource).Subscribe(source => CmdOnSource = source);
            CmdOffBinding = new TagBindingViewModel(CmdOffSource).Subscribe(source => CmdOffSource = source);
            CmdStopBinding = new TagBindingViewModel(CmdStopSource).Subscribe(source => CmdStopSource = source);
            MVCmdBinding = new TagBindingViewModel(MVCmdSource) { IsEnabledClampScale = true }.Subscribe(source => MVCmdSource = source);

            #endregion

            // Title appends a fixed suffix to the base Name. For a valve named V1 the title is
            // "V1/VlvMotL".
            Title = $"{Name}/VlvMotL";

            #region Cascade link between MV and CV
            // MV is cascaded to CV only when MV is checked and CV is not.
            if (!CVBinding.IsChecked && MVBinding.IsChecked)
                MVBinding.SetCascade(CVBinding);
            #endregion

            #region Init message types

            // Each message wrapper is built over the definition held by the model. The MV and CV
            // wrappers also get the captions shown for their log entries.
            ModeMessages = new ModeMessagesViewModel(_reg.ModeMessages);
            ValveCommandMessages = new ValveCommandMessagesViewModel(_reg.ValveCommandMessages);
            StateMessages = new ValveStateMessagesViewModel(_reg.StateMessages);
            SetMVMessage = new MessageViewInfoViewModel("Изменение MV", _reg.SetMVMessage);
            SetCVMessage = new MessageViewInfoViewModel("Изменение CV", _reg.SetCVMessage);


            #endregion


            #region Initializing

            // Live data handling applies only in the viewer. Otherwise the else branch fills in
            // fixed clamp values and a fixed display state.
            if (UsedInViewer)
            {
                #region Data subscription

                #region Subscribe tag value changed
            
                // PV is not registered here, but its reads drive the state computation in
                // PVReadedHandler.
                if (PVBinding.IsSet)
                {
                    PVBinding.ValueReaded += PVReadedHandler;
                }
                // STT is always read. It is writable only when PV is set, because PVReadedHandler
                // is what writes the computed state code into it.
                if (STTBinding.IsSet)
                {                   
                    ServiceContext.DataAccessProvider.AddReadBinding(STTBinding.CurrentBinding);
                    if (PVBinding.IsSet)
                        ServiceContext.DataAccessProvider.AddWriteBinding(STTBinding.CurrentBinding);
                    STTBinding.ValueReaded += STTReadedHandler;
                }
                // The MVCAS and CV tags are registered for read and write but get no read handler
                // here.
                if (MVCASBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(MVCASBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(MVCASBinding.CurrentBinding);
                }
                if (CVBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(CVBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(CVBinding.CurrentBinding);
                }
                // The analog command is monitored only when the three-tag scheme is incomplete.
                // The condition is the exact opposite of the one below, so at most one command
                // scheme gets a read handler.
                if(MVCmdBinding.IsSet)
                    //если задан упрощённый режим управления,
                    //то старые бинды недоступны для записи
                    if (CmdOnBinding.IsNotSet || CmdOffBinding.IsNotSet || CmdStopBinding.IsNotSet)                    
                    {
                        ServiceContext.DataAccessProvider.AddReadBinding(MVCmdBinding.CurrentBinding);
                        ServiceContext.DataAccessProvider.AddWriteBinding(MVCmdBinding.CurrentBinding);
                        MVCmdBinding.ValueReaded += MVCmdReadedHandler;
                    }
                // All three discrete tags share one handler, which re-reads all three on every
                // event.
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

                #endregion

                #endregion
            }
            else
            {             
                // Outside the viewer, the analog tags are pinned to their scale maximum, STT to
                // the Opened code (2), CmdOn to 1 and the others to 0.
                PVBinding.SetClampValue(PVBinding.Scale.Maximum);
                MVBinding.SetClampValue(MVBinding.Scale.Maximum);
                MVCASBinding.SetClampValue(MVCASBinding.Scale.Maximum);
                CVBinding.SetClampValue(CVBinding.Scale.Maximum);
                // Converts through ValveStateToCode so the pinned value follows the same code
                // table that STTReadedHandler reads.
                STTBinding.SetClampValue(ValveStateToCode(ValveStates.Opened));
                CmdOnBinding.SetClampValue(1);
                CmdOffBinding.SetClampValue(0);
                CmdStopBinding.SetClampValue(0);
                MVCmdBinding.SetClampValue(MVCmdBinding.Scale.Maximum);

                // The selection fields are assigned directly rather than through SelectedMode, so
                // no mode write or log entry happens.
                MDBinding.SetClampValue(MANMode.Code);
                _selectedMode = MANMode;
                _selectedRMode = RemoteMode;
                // The displayed state and command are fixed to Closed and Closing here, even
                // though STT is pinned to the Opened code. The colours and texts are set to match
                // Closed and Closing.
                _currentState = ValveStates.Closed;
                CurrentStateColor = ClosedColor;
                CurrentStateText = ClosedText;
                CurrentStateTextColor = ClosedTextColor;
                _currentCommand = ValveCommands.Closing;
                CurrentCommandColor = CloseCommandColor;
                CurrentCommandText = ClosingText;
                CurrentCommandTextColor = CloseCommandTextColor;
            }

            #endregion         

            #region Init trend
            // Trend items are built from the live MVCmd binding, so the trend collection exists
            // only in the viewer.
            if (UsedInViewer)
                Trend = new Pcs7TrendCollectionViewModel(GetTrendItems());
            #endregion

            var variants = GetVariants();

            Variants = variants;
            // Picks the variant whose number equals the configured Variant. It is null when none
            // matches, since GetVariants only offers variant 1.
            SelectedVariant = variants.FirstOrDefault(variant => variant.Variant == Variant);            
                 
            // Runs after all bindings exist. InitState sets the display state from STT, and
            // InitCommand sets the command from whichever scheme is active.
            InitState();
            InitCommand();
        }

        /// <summary>
        /// Derives a valve state from position PV and an optional setpoint mv, checking the end
        /// positions first. With CloseLimit 5 and OpenLimit 95, the midpoint is 50. PV 97 gives
        /// Opened. PV 3 gives Closed. PV 40 with mv 60 gives Opening, and PV 40 with mv 30 gives
        /// Closing. PV 40 with no mv, or with mv 40, gives Stopped.
        /// </summary>
        private ValveStates StateProcessing(double pv, double? mv = null)
        {
            // The midpoint of the two limits is computed even when the limits are disabled. It
            // then decides which end of the PV scale is tested.
            double mid = ((OpenLimit - CloseLimit) / 2) + CloseLimit;

            // Open is tested before closed, so if both limit tests could hold, Opened wins.
            if (IsEnabledOpenLimit)
            {
                if (pv >= OpenLimit)
                    return ValveStates.Opened;
            }
            else
            {
                // Without an open limit, Opened requires PV in the upper half and close to the PV
                // scale maximum. For example, 99.5 on a 0–100 scale still falls through unless
                // DoubleUtil treats it as close.
                if (pv > mid)
                    if (DoubleUtil.AreClose(pv, PVBinding.Scale.Maximum))
                        return ValveStates.Opened;
            }

            // With CloseLimit 5, PV 5 is Closed because the bound is inclusive.
            if (IsEnabledCloseLimit)
            {
                if (pv <= CloseLimit)
                    return ValveStates.Closed;
            }
            else
            {
                if (pv < mid)
                    if (DoubleUtil.AreClose(pv, PVBinding.Scale.Minimum))
                        return ValveStates.Closed;
            }

            #region Нет концевиков и трапезоидов, то сравниваем положение со значением задания

            // When PV sits between the end positions, its direction is taken from the setpoint. PV
            // above mv means closing, below means opening, and equal (or no mv) means Stopped.
            if (mv != null)
            {
                if (pv > mv)
                    return ValveStates.Closing;

                if (pv < mv)
                    return ValveStates.Opening;
            }

            #endregion

            // Stopped is also the result when no limit matches and mv is null or equals PV
            // exactly.
            return ValveStates.Stopped;
        }

        /// <summary>
        /// Maps an analog command value on the MVCmd scale to a command. On a 0–100 scale the
        /// midpoint is 50. A value of 50 gives Stop, 100 gives Opening, and 0 gives Closing. Any
        /// other value, such as 70 or 20, gives Stopping.
        /// </summary>
        private ValveCommands CommandProcessing(double mv)
        {
            // The midpoint is the same value WriteValveCommand writes for Stop, so a written Stop
            // reads back as Stop.
            var mid = ((MVCmdBinding.Scale.Maximum - MVCmdBinding.Scale.Minimum) / 2) + MVCmdBinding.Scale.Minimum;
            // Values close to the midpoint are treated as Stop before the direction checks.
            if (DoubleUtil.AreClose(mv, mid))
                return ValveCommands.Stop;
            else if (mv > mid)
            {
                if (DoubleUtil.AreClose(mv, MVCmdBinding.Scale.Maximum))
                    return ValveCommands.Opening;
            }
            else if (mv < mid)
            {
                if (DoubleUtil.AreClose(mv, MVCmdBinding.Scale.Minimum))
                    return ValveCommands.Closing;
            }

            // Stopping marks a value that is not one of the three exact positions.
            return ValveCommands.Stopping;
        }

        /// <summary>
        /// Decodes the three discrete command tags. (1,0,0) gives Opening, (0,1,0) gives Closing
        /// and (0,0,1) gives Stop. None set, or more than one set such as (1,1,0), gives Stopping.
        /// </summary>
        private ValveCommands CommandProcessing(int cmdOn, int cmdOff, int cmdStop)
        {
            #region Нормализация целочисленных значений

            // Any positive value counts as active. Zero and negative values count as inactive, so
            // (5,0,-1) decodes as Opening.
            cmdOn = cmdOn > 0 ? 1 : 0;
            cmdOff = cmdOff > 0 ? 1 : 0;
            cmdStop = cmdStop > 0 ? 1 : 0;

            #endregion

            // The sum is 1 only when exactly one tag is active, which rules out conflicting
            // commands.
            if (cmdOn + cmdOff + cmdStop == 1)
            {
                if (cmdOn == 1) return ValveCommands.Opening;
                if (cmdOff == 1) return ValveCommands.Closing;
                if (cmdStop == 1) return ValveCommands.Stop;
            }

            // Stopping is returned when none or several of the command tags are active.
            return ValveCommands.Stopping;
        }

        #region states and commands switching

        /// <summary>
        /// Stores the state and updates its colour, text and text colour. Closing and Opening reuse
        /// the closed and opened colours but show the motion texts. Stopped uses the intermediate
        /// colours with the stopping text.
        /// </summary>
        private void SwitchValveState(ValveStates processingState)
        {
            // Passing the CurrentState name makes the notification name the public property rather
            // than this method.
            SetValue(ref _currentState, processingState, nameof(CurrentState));
            switch (processingState)
            {
                case ValveStates.Closed:
                    CurrentStateColor = ClosedColor;
                    CurrentStateText = ClosedText;
                    CurrentStateTextColor = ClosedTextColor;
                    break;
                // Closing uses the closed colours with the closing text, so colour shows the
                // target end and text shows the motion.
                case ValveStates.Closing:
                    CurrentStateColor = ClosedColor;
                    CurrentStateText = ClosingText;
                    CurrentStateTextColor = ClosedTextColor;
                    break;
                case ValveStates.Opened:
                    CurrentStateColor = OpenedColor;
                    CurrentStateText = OpenedText;
                    CurrentStateTextColor = OpenedTextColor;
                    break;
                case ValveStates.Opening:
                    CurrentStateColor = OpenedColor;
                    CurrentStateText = OpeningText;
                    CurrentStateTextColor = OpenedTextColor;
                    break;
                // Stopped is also what unknown STT codes and the fallback in StateProcessing map
                // to, so it covers both a halted and an unknown valve.
                case ValveStates.Stopped:
                    CurrentStateColor = IntermediateColor;
                    CurrentStateText = StoppingText;
                    CurrentStateTextColor = IntermediateTextColor;
                    break;
                // Any state not listed keeps the previous colour and text while the stored state
                // still changes.
                default:
                    break;
            }
        }

        /// <summary>
        /// Stores the command and updates the command colour, text and text colour for Closing,
        /// Opening and Stop.
        /// </summary>
        protected override void SwitchValveCommand(ValveCommands processingCommand)
        {
            SetValue(ref _currentCommand, processingCommand, nameof(CurrentCommand));

            switch (processingCommand)
            {
                case ValveCommands.Closing:
                    CurrentCommandColor = CloseCommandColor;
                    CurrentCommandText = ClosingText;
                    CurrentCommandTextColor = CloseCommandTextColor;
                    break;
                case ValveCommands.Opening:
                    CurrentCommandColor = OpenCommandColor;
                    CurrentCommandText = OpeningText;
                    CurrentCommandTextColor = OpenCommandTextColor;
                    break;
                case ValveCommands.Stop:
                    CurrentCommandColor = StopCommandColor;
                    CurrentCommandText = StoppingText;
                    CurrentCommandTextColor = StopCommandTextColor;
                    break;
                // Stopping falls here. The command value becomes Stopping, but colour and text
                // keep showing the previous command.
                default:
                    break;
            }
        }

        #endregion

        #region Init AO/BO values from control variables

        /// <summary>
        /// In the viewer, seeds the displayed state from the current STT value once, before any
        /// read event arrives.
        /// </summary>
        protected override void InitState()
        {
            base.InitState();
            if (UsedInViewer)
            {
                if (STTBinding.IsSet)
                {
                    // If STT has no readable value, the exception is swallowed and the state stays
                    // at its field default, Stopped.
                    try
                    {
                        var value = STTBinding.ToInt();
                        SwitchValveState(CodeToValveState(value));
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Seeds the displayed command from the active command scheme in the viewer. The two
        /// conditions below exclude each other, so at most one scheme sets the command.
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            if (UsedInViewer)
            {
                #region Приоритет на "Уставке" если определен обобщенный бинд "{MVCMD}" - MVCmdBinding 

                // Uses the analog command only while the three discrete tags are not all
                // configured. This matches the subscription rule in the constructor.
                if (MVCmdBinding.IsSet)
                    //если задан упрощённый режим управления,
                    //то старые бинды недоступны для записи
                    if (CmdOnBinding.IsNotSet || CmdOffBinding.IsNotSet || CmdStopBinding.IsNotSet)
                    {
                        try
                        {
                            var cmdValue = MVCmdBinding.ToDouble();
                            var processingCommand = CommandProcessing(cmdValue);
                            SwitchValveCommand(processingCommand);
                        }
                        catch (Exception) { }
                    }
                #endregion

                // A read failure on any of the three tags leaves the command as set by the base
                // class.
                if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                {
                    try
                    {
                        var cmdOn = CmdOnBinding.ToInt();
                        var cmdOff = CmdOffBinding.ToInt();
                        var cmdStop = CmdStopBinding.ToInt();
                        var processingCommand = CommandProcessing(cmdOn, cmdOff, cmdStop);
                        SwitchValveCommand(processingCommand);
                    }
                    catch (Exception) { }
                }                
            }
        }

        /// <summary>
        /// Reads all three discrete tags and decodes them. If not all three are set, or a read
        /// fails, it returns Stopping.
        /// </summary>
        private ValveCommands CmdBindingProcessing()
        {
            if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
            {
                try
                {
                    var cmdOn = CmdOnBinding.ToInt();
                    var cmdOff = CmdOffBinding.ToInt();
                    var cmdStop = CmdStopBinding.ToInt();
                    return CommandProcessing(cmdOn, cmdOff, cmdStop);
                }
                catch (Exception) { }
            }
            return ValveCommands.Stopping;
        }

        /// <summary>
        /// Records the command and writes it to every configured scheme. When both schemes are
        /// configured, both the MVCmd tag and the discrete tags are written. Only the analog write
        /// is logged in that case.
        /// </summary>
        public override void WriteValveCommand(ValveCommands command)
        {
            // Only CurrentCommand is assigned for commands other than Opening, Closing and Stop.
            // For those, such as Stopping, nothing is written or logged.
            CurrentCommand = command;
            switch (command)
            {
                // Opening writes the MVCmd scale maximum, which CommandProcessing reads back as
                // Opening.
                case ValveCommands.Opening:
                    {
                        if (MVCmdBinding.IsSet)
                            ServiceContext.DataAccessProvider.Write(MVCmdBinding.CurrentBinding, MVCmdBinding.Scale.Maximum);

                        if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                        {
                            // The other two tags are cleared before CmdOn is set to 1, so in this
                            // write order no two command tags are 1 together.
                            ServiceContext.DataAccessProvider.Write(CmdOffBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdStopBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdOnBinding.CurrentBinding, 1);
                        }

                        // The log entry follows the analog scheme when it is set. The discrete
                        // entry is written only when MVCmd is not set.
                        if (IsEnabledAlarmsLog)
                        {
                            if (MVCmdBinding.IsSet)
                                AddMessage(ControlCommandTypes.CommandSetPointValue, MVCmdBinding.Scale.Maximum, DateTime.Now.Ticks, MVCmdBinding);
                            else if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                                AddMessage(ControlCommandTypes.CommandOn, 1, DateTime.Now.Ticks, CmdOnBinding);
                        }


                        break;
                    }
                // Closing mirrors Opening. It writes the scale minimum to MVCmd, clears CmdOn and
                // CmdStop, and then sets CmdOff to 1.
                case ValveCommands.Closing:
                    {
                        if (MVCmdBinding.IsSet)
                            ServiceContext.DataAccessProvider.Write(MVCmdBinding.CurrentBinding, MVCmdBinding.Scale.Minimum);

                        if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                        {
                            ServiceContext.DataAccessProvider.Write(CmdOnBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdStopBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdOffBinding.CurrentBinding, 1);
                        }

                        if (IsEnabledAlarmsLog)
                        {
                            if (MVCmdBinding.IsSet)
                                AddMessage(ControlCommandTypes.CommandSetPointValue, MVCmdBinding.Scale.Minimum, DateTime.Now.Ticks, MVCmdBinding);
                            else if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                                AddMessage(ControlCommandTypes.CommandOff, 1, DateTime.Now.Ticks, CmdOffBinding);
                        }

                        break;
                    }
                // Stop writes the scale midpoint. On a 0–100 scale that is 50, which
                // CommandProcessing decodes back as Stop.
                case ValveCommands.Stop:
                    {
                        // The midpoint is computed from the MVCmd scale before checking whether
                        // MVCmd is set.
                        var mid = ((MVCmdBinding.Scale.Maximum - MVCmdBinding.Scale.Minimum) / 2) + MVCmdBinding.Scale.Minimum;
                        if (MVCmdBinding.IsSet)
                            ServiceContext.DataAccessProvider.Write(MVCmdBinding.CurrentBinding, mid);

                        if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                        {
                            ServiceContext.DataAccessProvider.Write(CmdOnBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdOffBinding.CurrentBinding, 0);
                            ServiceContext.DataAccessProvider.Write(CmdStopBinding.CurrentBinding, 1);
                        }

                        if (IsEnabledAlarmsLog)
                        {
                            if (MVCmdBinding.IsSet)
                                AddMessage(ControlCommandTypes.CommandSetPointValue, mid, DateTime.Now.Ticks, MVCmdBinding);
                            else if (CmdOnBinding.IsSet && CmdOffBinding.IsSet && CmdStopBinding.IsSet)
                                AddMessage(ControlCommandTypes.CommandStop, 1, DateTime.Now.Ticks, CmdStopBinding);
                        }

                        break;
                    }
                // Stopping and any other command only update CurrentCommand.
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns the display to Closed and Closing by assigning backing fields directly. Unlike
        /// the property setters, this raises no change notifications for these values.
        /// </summary>
        public override void ResetState()
        {
            base.ResetState();
            // These are the same values the constructor uses outside the viewer.
            _currentState = ValveStates.Closed;
            _currentStateColor = ClosedColor;
            _currentStateText = ClosedText;
            _currentStateTextColor = ClosedTextColor;
            _currentCommand = ValveCommands.Closing;
            _currentCommandColor = CloseCommandColor;
            _currentCommandText = ClosingText;
            _currentCommandTextColor = CloseCommandTextColor;
        }

        /// <summary>
        /// Builds one alarm item from a blank message for the binding and routes it to the matching
        /// message wrapper by command type. It then stores the item, or uses a generic text for
        /// unknown types.
        /// </summary>
        protected override void AddMessage(ControlCommandTypes controlCommandType, IComparable value, long tripTicks,
            TagBindingViewModel binding)
        {
            AlarmItem message = CreateBlankMessage(tripTicks, binding);

            // The action value is formatted by the binding in its own engineering units, so the
            // logged value matches the tag's scale.
            message.ActionValue = binding.ToEUFormattedString(value);

            switch (controlCommandType)
            {
                case ControlCommandTypes.Mode:
                    ModeMessages.MessageConfigure(message, this);
                    break;
                case ControlCommandTypes.SetPointValue:
                    SetMVMessage.MessageConfigure(message, this, binding);
                    break;
                case ControlCommandTypes.CVValue:
                    SetCVMessage.MessageConfigure(message, this, binding);
                    break;
                case ControlCommandTypes.CommandOn:
                case ControlCommandTypes.CommandOff:
                case ControlCommandTypes.CommandSetPointValue:
                case ControlCommandTypes.CommandStop:
                    ValveCommandMessages.MessageConfigure(message, this);
                    break;
                case ControlCommandTypes.State:
                    StateMessages.MessageConfigure(message, this);
                    break;
                case ControlCommandTypes.BlockCommand:
                    // The block-command and power cases cast this instance to their message
                    // interfaces, which the class does not list among its own interfaces.
                    BlockCommandMessages.MessageConfigure(message, (IBlockCommandMessage)this);
                    break;
                case ControlCommandTypes.Power:
                    PowerMessages.MessageConfigure(message, (IPowerMessage)this);
                    break;
                // An unrecognised type still produces a log entry, with text such as "Mode = 2"
                // built from the enum name and value.
                default:
                    message.SetDefault($"{controlCommandType} = {value}");
                    break;
            }

            // Every path reaches this point, so each call stores exactly one message.
            AmbientContext.AlarmStorageContext.Storage.Add(message);
        }

        #endregion

        /// <summary>
        /// Resolves placeholder strings to bindings. Only the five listed templates are known, and
        /// any other string, including "{PV}", returns null.
        /// </summary>
        public override TagBindingViewModel GetBindingByTemplate(string template)
        {
            switch (template)
            {
                case "{MV}":
                    return this.MVBinding;
                case "{CV}":
                    return this.CVBinding;
                case "{MD}":
                    return this.MDBinding;
                case "{MOS}":
                    return this.MOSBinding;
                case "{MVCMD}":
                    return MVCmdBinding;
                // Callers must handle null for unlisted templates.
                default:
                    return null;
            }
        }

        #region Override methods

        /// <summary>
        /// Builds trend items from the current bindings. The result holds at most one entry, for
        /// the analog command, and is empty when MVCmd is unchecked or has no scale.
        /// </summary>
        public override List<Pcs7Trend> GetTrendItems()
        {
            var trends = new List<Pcs7Trend>();

            #region Configure MV

            // The scale is checked because the trend needs a scaled binding, and a checked binding
            // might still lack a scale.
            if (MVCmdBinding.IsChecked && MVCmdBinding.Scale != null)
            {
                var trend = new Pcs7Trend(MVCmdBinding.CurrentBinding, Description,
                    (Color)ColorConverter.ConvertFromString("#ffc74e"));
                trends.Add(trend);
            }
            #endregion

            return trends;
        }

        #endregion

        /// <summary>
        /// Decodes an STT value into a state. Codes 0–4 map to Closed, Stopped, Opened, Closing and
        /// Opening. Any other code, such as 7 or −1, reads as Stopped.
        /// </summary>
        private ValveStates CodeToValveState(int code)
        {
            switch (code)
            {
                case 0: return ValveStates.Closed;                                      // Клапан закрыт           
                case 1: return ValveStates.Stopped;                                     // Останов     
                case 2: return ValveStates.Opened;                                      // Клапан открыт 
                case 3: return ValveStates.Closing;                                     // Закрывание 
                case 4: return ValveStates.Opening;                                     // Открывание
                // Unknown codes are not rejected, so a bad STT value shows the intermediate state
                // rather than throwing.
                default: return ValveStates.Stopped;                                    // Значения не соответствуют известным состояниям
            }
        }

        /// <summary>
        /// Inverse of CodeToValveState for the five listed states. Round-tripping any code outside
        /// 0–4 gives 1.
        /// </summary>
        private int ValveStateToCode(ValveStates state)
        {
            switch (state)
            {
                case ValveStates.Closed: return 0;                                      // Клапан закрыт           
                case ValveStates.Stopped: return 1;                                     // Останов     
                case ValveStates.Opened: return 2;                                      // Клапан открыт 
                case ValveStates.Closing: return 3;                                     // Закрывание 
                case ValveStates.Opening: return 4;                                     // Открывание
                default: return 1;                                                      // Значения не соответствуют известным состояниям
            }
        }

        #region Override methods

        /// <summary>
        /// Fixed display name, whatever the valve's name or configuration.
        /// </summary>
        public override string ToString()
        {
            return "Reg Valve 03";
        }

        /// <summary>
        /// Opens the valve mode panel only in the viewer, closing any other open panel first so
        /// only one change panel shows at a time.
        /// </summary>
        protected override void ExecuteChangeModeCommand(object parameter)
        {
            if (UsedInViewer)
            {
                CloseAllChangePanels();
                ChangeMode = new ValveChangeModeViewModel(this);
            }
        }

        /// <summary>
        /// The setpoint panel is never available for this valve. MV and CV edits go through
        /// ExecuteChangeValue instead.
        /// </summary>
        protected override bool CanChangeSetpoint(object parameter)
        {
            return false;
        }     

        /// <summary>
        /// Метод выполняет команду [Открыть дополнительную панель изменения значений]
        /// </summary>
        /// <param name="parameter"></param>
        protected override void ExecuteChangeValue(object parameter)
        {
            // Opens one of three value panels, chosen by the string parameter. Any other
            // parameter, or a call outside the viewer, does nothing.
            if (UsedInViewer)
            {
                // The command panel is not gated by an input-enable flag, but the MV and CV panels
                // require IsEnabledMvInput and IsEnabledCvInput.
                if (parameter is string str)
                {
                    //#command binding 
                    if (str.Equals(MVCmdName))
                    {
                        // Closing other panels first keeps a single ChangeValue active, which the
                        // IsChange flags depend on.
                        CloseAllChangePanels();
                        ChangeValue = new OriginChangeValueViewModel("Команда", MVCmdBinding, this);
                        // A value entered in the command panel is decoded as an analog command and
                        // then written. On a 0–100 scale, 100 opens, 0 closes and 50 stops, while
                        // 70 becomes Stopping and writes nothing.
                        ChangeValue.ExtendedProcessing = (mv) => 
                        { 
                            WriteValveCommand(CommandProcessing(mv));
                        };
                    }
                    else if (IsEnabledMvInput && str.Equals("MV"))
                    {
                        // The MV panel only logs the entered value as a setpoint change. The write
                        // itself is left to the panel with MVBinding.
                        CloseAllChangePanels();
                        ChangeValue = new OriginChangeValueViewModel(MVText, MVBinding, this);
                        ChangeValue.ExtendedProcessing = (mv) =>
                        {
                            AddMessage(ControlCommandTypes.SetPointValue, mv, DateTime.Now.Ticks, MVBinding);
                        };
                    }
                    else if (IsEnabledCvInput && str.Equals("CV"))
                    {
                        // The CV panel logs the entered value as a CV change against CVBinding.
                        CloseAllChangePanels();
                        ChangeValue = new OriginChangeValueViewModel(CVText, CVBinding, this);
                        ChangeValue.ExtendedProcessing = (cv) =>
                        {
                            AddMessage(ControlCommandTypes.CVValue, cv, DateTime.Now.Ticks, CVBinding);
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a value panel may open. In the viewer, "MV" and "CV" are allowed while
        /// their input is enabled and their panel is not already open, unless AUTO mode is selected
        /// and enabled. Anything else falls through to the general rule below.
        /// </summary>
        protected override bool CanChangeValue(object parameter)
        {
            if (UsedInViewer)
            {
                //changing MV and CV
                if (parameter is string str)
                {
                    // The MV panel is refused in enabled AUTO mode so the operator cannot override
                    // the automatic value.
                    if (IsEnabledMvInput && str.Equals("MV") && !IsChangeMVValueState)
                    {
                        // AUTOMode.IsEnabled is checked too, so a disabled AUTO mode never blocks
                        // input.
                        if (SelectedMode == AUTOMode && AUTOMode.IsEnabled)
                            return false;

                        return true;
                    }
                    else if (IsEnabledCvInput && str.Equals("CV") && !IsChangeCVValueState)
                    {
                        if (SelectedMode == AUTOMode && AUTOMode.IsEnabled)
                            return false;

                        return true;
                    }
                }
            }

            // General rule: while no change panel is open, allow the action, except "MV" in
            // enabled AUTO mode. With a panel already open, refuse.
            if (!IsChangeValueState)
            {
                #region Не допускать изменения задания (CAS mode)
                // This also covers "MV" arriving here from outside the viewer, or with MV input
                // disabled or its panel already open.
                if (SelectedMode == AUTOMode && AUTOMode.IsEnabled)
                {
                    if (parameter is string param && param.Equals("MV"))
                        return false;
                }
                #endregion

                return true;
            }
                   

            // A panel is already open, so a second one is not allowed.
            return false;
        }

        #endregion

        #region EventHandlers
        /// <summary>
        /// Turns a PV reading into a state code and writes it to STT. The displayed state then
        /// follows from STTReadedHandler rather than being set here.
        /// </summary>
        private void PVReadedHandler(object sender, CustomEventArgs.ValueReadedEventArgs args)
        {
            ValveStates processingState = ValveStates.Stopped;
            try
            {
                // If PV or MVCmd cannot be read as a number, the handler returns before touching
                // STT, so the last written code stays in place.
                var pv = args.ToDouble();
                // The analog command value serves as the setpoint only when MVCmd is configured.
                // Otherwise only the end-position checks can give a state other than Stopped.
                if (MVCmdBinding.IsSet)
                {
                    var mv = MVCmdBinding.ToDouble();
                    processingState = StateProcessing(pv, mv);
                }
                else 
                {
                    processingState = StateProcessing(pv);
                }
            }
            catch (Exception) { return; }

            #region Update STT
            // Without STT the computed state is discarded, since this handler never sets
            // CurrentState directly.
            if (STTBinding.IsSet)
            {
                ServiceContext.DataAccessProvider.Write(STTBinding.CurrentBinding, ValveStateToCode(processingState));              
            }
            #endregion
        }

        /// <summary>
        /// Applies an STT reading to the displayed state and logs it, using the reading's own
        /// timestamp rather than the current time.
        /// </summary>
        private void STTReadedHandler(object sender, CustomEventArgs.ValueReadedEventArgs args)
        {
            try
            {
                var state = args.ToInt();

                // CurrentState only switches on a change, but the log entry below is added on
                // every call, even when the code has not changed.
                CurrentState = CodeToValveState(state);
                // Parse failures are swallowed, so neither the state nor the log changes for an
                // unreadable value.
                if (IsEnabledAlarmsLog)
                    AddMessage(ControlCommandTypes.State, state, args.Ticks, STTBinding);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Reacts to an analog command reading. It updates the command, recomputes the state
        /// against the current PV, and forwards the value to the Out tag.
        /// </summary>
        private void MVCmdReadedHandler(object sender, CustomEventArgs.ValueReadedEventArgs args)
        {
            try
            {
                var mv = args.ToDouble();
                // Assigned through the property, so the usual command switching and notifications
                // apply.
                CurrentCommand = CommandProcessing(mv);

                // The state is recomputed here because the setpoint changed, even though PV did
                // not. For example, PV 40 with a new command of 100 gives Opening.
                if (PVBinding.IsSet)
                {
                    var pv = PVBinding.ToDouble();
                    var processingState = StateProcessing(pv, mv);

                    if (STTBinding.IsSet)
                        ServiceContext.DataAccessProvider.Write(STTBinding.CurrentBinding, ValveStateToCode(processingState));
                }
                
                // Any exception earlier in the handler, such as an unreadable PV, also skips this
                // forward to the Out tag.
                if (OutBinding.IsSet)
                    ServiceContext.DataAccessProvider.Write(OutBinding.CurrentBinding, mv);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shared by all three discrete tags. It ignores which tag changed and decodes all three
        /// together, so a transient state with two tags set gives Stopping.
        /// </summary>
        private void CmdReadedHandler(object sender, CustomEventArgs.ValueReadedEventArgs args)
        {
            CurrentCommand = CmdBindingProcessing();
        }
        #endregion

        #region Filter
        /// <summary>
        /// Метод возвращает лист вариантов для RegValve03
        /// </summary>
        /// <returns></returns>
        public override List<VariantViewModel> GetVariants()
        {
            // Only one variant, number 1, is offered, so the constructor finds a selected variant
            // only when Variant is 1.
            var variants = new List<VariantViewModel>
            {
                new VariantViewModel(1, "УПН"),  
            };

            return variants;
        }        
        #endregion
    }
}
