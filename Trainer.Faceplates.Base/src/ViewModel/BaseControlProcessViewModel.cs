/*
 * View model of a control faceplate wrapped around a BaseControlProcess model. Most properties
 * read from and write to the model and raise change notifications. Each tag-binding view model is
 * built from a source string on the model and writes later source changes back to it. In the
 * viewer, the constructor subscribes to reads of the mode, block, power and MOS tags and to
 * alarm-storage events, so tag values drive the selected mode and the flags. Operator commands
 * close any open panel before opening another. Mode, value and command changes are written through
 * ServiceContext.DataAccessProvider and, when alarm logging is enabled, recorded as event messages
 * in the alarm storage. Subclasses change behavior through the many virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using Shared.MvvmHelpers;
using Trainer.Alarm.Controls.Interfaces;
using Trainer.Alarm.Controls;
using Trainer.Alarm.Storage;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base.Interfaces;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.GroupIndicator.ViewModels;
using Trainer.Helpers;
using Trainer.Model;
using Trainer.Model.Valves;
using Trainer.Model.ViewModel;
using Trainer.Pcs7Trends.ViewModel;
using Trainer.Settings.Common;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Faceplates.Base.ViewModel
{
    /// <summary>
    /// Общая модель представления фейсплейта: режимы, команды, панели ввода, сообщения, алармы, тренды.
    /// </summary>
    public class BaseControlProcessViewModel : ViewModelBase, INameMessage, IModeStateMessage, ICommandStateMessage,
        ISetValueMessage, IBlockCommandMessage, IPowerMessage, IFaceplateType, IViewVariant, IChangeValuePropertiesViewModel
    {
        #region Поля

        /// <summary>
        /// The constructor rejects null, so the pass-through properties can dereference this
        /// without checks.
        /// </summary>
        private readonly BaseControlProcess _model;

        /// <summary>
        /// Passed on to the group indicator. It is not checked for null here.
        /// </summary>
        protected readonly WeakEventsBus _eventsBus;

        /// <summary>
        /// Holds one of MANMode, AUTOMode or CASMode. It starts as MANMode and is changed by the
        /// SelectedMode setter, ModeProcessing and ResetState.
        /// </summary>
        protected TextDiscreteStateViewModel _selectedMode;
        /// <summary>
        /// Holds RemoteMode, LocalMode or DetachMode. It starts as RemoteMode and is changed only
        /// through RModeProcessing.
        /// </summary>
        protected TextDiscreteStateViewModel _selectedRMode;

        protected Color _currentStateColor;
        protected string _currentStateText;
        protected Color _currentCommandColor;
        protected string _currentCommandText;
        /// <summary>
        /// Starts as NoCommand, so the first Open, Close or Stop passes the equality check in the
        /// CurrentCommand setter.
        /// </summary>
        protected ValveCommands _currentCommand = ValveCommands.NoCommand;

        protected ChangeValueViewModel _changeValue;
        private ChangeModeViewModel _changeMode;
        private SwitchViewModel _switch;
        private SetImpulseCommandViewModel _setImpulseViewModel;
        private bool _isPumpCommandState;
        private bool _hasBlockCommand;
        /// <summary>
        /// Starts as true, so power counts as present until a zero is read. ResetState restores it
        /// to true.
        /// </summary>
        private bool _hasPower = true;

        protected IAlarmItemViewModel _alarm;
        /// <summary>
        /// Toggled by MOSActivate and MOSInactivate when the MOS tag is read. This class only
        /// stores it.
        /// </summary>
        protected bool _isMaintenanceMode;

        private VariantViewModel _selectedVariant;

        #endregion

        #region Модель

        /// <summary>
        /// Pass-through pattern used by the properties below: the setter writes to the model and
        /// then raises the notification, even when the value has not changed.
        /// </summary>
        public string Name { get => _model.Name; set { _model.Name = value; OnPropertyChanged(nameof(Name)); } }
        public string Description { get => _model.Description; set { _model.Description = value; OnPropertyChanged(nameof(Description)); } }
        /// <summary>
        /// Set once from the model's Name in the constructor and stored separately. Later changes
        /// to Name do not update it.
        /// </summary>
        public string Title { get; set; }
        public bool IsModeChangable { get => _model.IsModeChangable; set { _model.IsModeChangable = value; OnPropertyChanged(nameof(IsModeChangable)); } }
        public bool IsEnabledAlarmsLog { get => _model.IsEnabledAlarmsLog; set { _model.IsEnabledAlarmsLog = value; OnPropertyChanged(nameof(IsEnabledAlarmsLog)); } }
        public string PVSource { get => _model.PVSource; set { _model.PVSource = value; OnPropertyChanged(nameof(PVSource)); } }
        public string SVSource { get => _model.SVSource; set { _model.SVSource = value; OnPropertyChanged(nameof(SVSource)); } }
        public string MVSource { get => _model.MVSource; set { _model.MVSource = value; OnPropertyChanged(nameof(MVSource)); } }
        public string MDSource { get => _model.MDSource; set { _model.MDSource = value; OnPropertyChanged(nameof(MDSource)); } }
        public string MOSSource { get => _model.MOSSource; set { _model.MOSSource = value; OnPropertyChanged(nameof(MOSSource)); } }
        public string RModeSource { get => _model.RModeSource; set { _model.RModeSource = value; OnPropertyChanged(nameof(RModeSource)); } }
        public string OutSource { get => _model.OutSource; set { _model.OutSource = value; OnPropertyChanged(nameof(OutSource)); } }
        public string BlockCommandSource { get => _model.BlockCommandSource; set { _model.BlockCommandSource = value; OnPropertyChanged(nameof(BlockCommandSource)); } }
        public string PowerSource { get => _model.PowerSource; set { _model.PowerSource = value; OnPropertyChanged(nameof(PowerSource)); } }
        public Color OpenCommandColor { get => _model.OpenCommandColor; set { _model.OpenCommandColor = value; OnPropertyChanged(nameof(OpenCommandColor)); } }
        public Color CloseCommandColor { get => _model.CloseCommandColor; set { _model.CloseCommandColor = value; OnPropertyChanged(nameof(CloseCommandColor)); } }
        public Color StopCommandColor { get => _model.StopCommandColor; set { _model.StopCommandColor = value; OnPropertyChanged(nameof(StopCommandColor)); } }
        public Color DetachCommandColor { get => _model.DetachCommandColor; set { _model.DetachCommandColor = value; OnPropertyChanged(nameof(DetachCommandColor)); } }
        public string OpeningText { get => _model.OpeningText; set { _model.OpeningText = value; OnPropertyChanged(nameof(OpeningText)); } }
        public string ClosingText { get => _model.ClosingText; set { _model.ClosingText = value; OnPropertyChanged(nameof(ClosingText)); } }
        public string StoppingText { get => _model.StoppingText; set { _model.StoppingText = value; OnPropertyChanged(nameof(StoppingText)); } }
        public double MaxPercentageStepInChangeValuePanel { get => _model.MaxPercentageStepInChangeValuePanel; set { _model.MaxPercentageStepInChangeValuePanel = value; OnPropertyChanged(nameof(MaxPercentageStepInChangeValuePanel)); } }
        public bool IsPercentageChangeValuePanel { get => _model.IsPercentageChangeValuePanel; set { _model.IsPercentageChangeValuePanel = value; OnPropertyChanged(nameof(IsPercentageChangeValuePanel)); } }

        /// <summary>
        /// Equal values are ignored. After a change, the model is updated, the notification is
        /// raised, and then FaceplateKindChanged fires so that listeners can swap the view. For
        /// example, going from variant 1 to 2 raises both events, and setting 2 again raises
        /// neither.
        /// </summary>
        public int Variant
        {
            get => _model.Variant;
            set
            {
                if (_model.Variant == value) return;
                _model.Variant = value;
                OnPropertyChanged(nameof(Variant));
                FaceplateKindChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Привязки

        /// <summary>
        /// Created in the constructor from the model's source strings. A later source change flows
        /// back to the model through the matching property.
        /// </summary>
        public TagBindingViewModel PVBinding { get; set; }
        public TagBindingViewModel SVBinding { get; set; }
        public TagBindingViewModel MVBinding { get; set; }
        public TagBindingViewModel MDBinding { get; set; }
        public TagBindingViewModel MOSBinding { get; set; }
        public TagBindingViewModel RModeBinding { get; set; }
        public TagBindingViewModel OutBinding { get; set; }
        public TagBindingViewModel BlockCommandBinding { get; set; }
        public TagBindingViewModel PowerBinding { get; set; }

        #endregion

        #region Режимы

        public TextDiscreteStateViewModel MANMode { get; }
        public TextDiscreteStateViewModel AUTOMode { get; }
        public TextDiscreteStateViewModel CASMode { get; }
        public TextDiscreteStateViewModel RemoteMode { get; }
        public TextDiscreteStateViewModel LocalMode { get; }
        public TextDiscreteStateViewModel DetachMode { get; }
        /// <summary>
        /// Holds only MAN, AUTO and CAS. ModeProcessing searches only this list, so a code that
        /// matches only Remote, Local or Detach is not taken from the MD tag.
        /// </summary>
        public List<TextDiscreteStateViewModel> ModeItems { get; }

        /// <summary>
        /// Ignored when the mode cannot be changed or the value is the same. Otherwise the value is
        /// stored, its Code is written to the MD tag if that tag is bound, an event is logged if
        /// logging is enabled, and the six mode flags are refreshed. A null value is stored but not
        /// written.
        /// </summary>
        public virtual TextDiscreteStateViewModel SelectedMode
        {
            get => _selectedMode;
            set
            {
                if (!IsModeChangable || value == _selectedMode)
                    return;

                SetValue(ref _selectedMode, value);

                // This runs after SetValue, so _selectedMode already holds the new value. The null
                // check keeps a null value from reaching the write.
                if (MDBinding.IsSet && _selectedMode != null)
                {
                    ServiceContext.DataAccessProvider.Write(MDBinding.CurrentBinding, _selectedMode.Code);
                    if (IsEnabledAlarmsLog)
                        AddMessage(ControlCommandTypes.MODE, _selectedMode.Code, DateTime.Now.Ticks, MDBinding);
                }

                OnModesChanged();
            }
        }

        /// <summary>
        /// Unlike SelectedMode, this ignores IsModeChangable. It writes the code to the RMode tag
        /// when that tag is bound and then lets RModeProcessing set the field. A code that is not
        /// Local or Detach becomes RemoteMode there.
        /// </summary>
        public virtual TextDiscreteStateViewModel SelectedRMode
        {
            get => _selectedRMode;
            set
            {
                // Null and the current mode are ignored, so neither causes a tag write nor a
                // detach re-run.
                if (value == null || value == _selectedRMode)
                    return;

                if (RModeBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.Write(RModeBinding.CurrentBinding, value.Code);
                    if (IsEnabledAlarmsLog)
                        AddMessage(ControlCommandTypes.MODE, value.Code, DateTime.Now.Ticks, RModeBinding);
                }

                RModeProcessing(value.Code);
            }
        }

        /// <summary>
        /// These compare references against the mode instances taken from the model in the
        /// constructor, so a different object with the same code is not treated as selected.
        /// </summary>
        public virtual bool IsManModeSelected => _selectedMode == MANMode;
        public virtual bool IsAutoModeSelected => _selectedMode == AUTOMode;
        public virtual bool IsCasModeSelected => _selectedMode == CASMode;
        public virtual bool IsRemoteModeSelected => _selectedRMode == RemoteMode;
        public virtual bool IsLocalModeSelected => _selectedRMode == LocalMode;
        public virtual bool IsDetachModeSelected => _selectedRMode == DetachMode;

        #endregion

        #region Состояние и команда

        /// <summary>
        /// Display values for state and command. SwitchValveCommand and DetachProcessing fill them,
        /// and subclasses may set them too.
        /// </summary>
        public Color CurrentStateColor { get => _currentStateColor; set => SetValue(ref _currentStateColor, value); }
        public string CurrentStateText { get => _currentStateText; set => SetValue(ref _currentStateText, value); }
        public Color CurrentCommandColor { get => _currentCommandColor; set => SetValue(ref _currentCommandColor, value); }
        public string CurrentCommandText { get => _currentCommandText; set => SetValue(ref _currentCommandText, value); }

        /// <summary>
        /// The setter does not store the value itself. SwitchValveCommand does. An override that
        /// skips storing it leaves the equality check comparing against the old command.
        /// </summary>
        public ValveCommands CurrentCommand
        {
            get => _currentCommand;
            set
            {
                if (_currentCommand == value) return;
                SwitchValveCommand(value);
            }
        }

        /// <summary>
        /// Filled by the read handlers. They change only when the tag's zero or nonzero status
        /// flips.
        /// </summary>
        public bool HasBlockCommand { get => _hasBlockCommand; set => SetValue(ref _hasBlockCommand, value); }
        public bool HasPower { get => _hasPower; set => SetValue(ref _hasPower, value); }

        public SwitchMessagesViewModel BlockCommandMessages { get; }
        public SwitchMessagesViewModel PowerMessages { get; }

        #endregion

        #region Панели

        public ChangeModeViewModel ChangeMode
        {
            get => _changeMode;
            // IsChangeModeState is derived from this property, so it is notified as well.
            set { SetValue(ref _changeMode, value); OnPropertyChanged(nameof(IsChangeModeState)); }
        }

        public virtual ChangeValueViewModel ChangeValue
        {
            get => _changeValue;
            set
            {
                // All three derived flags depend on this panel and on which binding it edits, so
                // each one is notified.
                SetValue(ref _changeValue, value);
                OnPropertyChanged(nameof(IsChangeValueState));
                OnPropertyChanged(nameof(IsChangeMVValueState));
                OnPropertyChanged(nameof(IsChangeSPValueState));
            }
        }

        public SwitchViewModel Switch
        {
            get => _switch;
            set { SetValue(ref _switch, value); OnPropertyChanged(nameof(IsSwitchState)); }
        }

        public SetImpulseCommandViewModel SetImpulseViewModel
        {
            get => _setImpulseViewModel;
            // No derived flag depends on this, so only its own notification is raised.
            set => SetValue(ref _setImpulseViewModel, value);
        }

        public bool IsChangeModeState => ChangeMode != null;
        public bool IsChangeValueState => ChangeValue != null;
        /// <summary>
        /// A reference comparison: true only when the open panel edits MVBinding itself. The next
        /// line works the same way for SVBinding.
        /// </summary>
        public bool IsChangeMVValueState => ChangeValue != null && ChangeValue.ValueChangedBinding == MVBinding;
        public bool IsChangeSPValueState => ChangeValue != null && ChangeValue.ValueChangedBinding == SVBinding;
        public bool IsSwitchState => Switch != null;
        /// <summary>
        /// A plain flag. PumpCommandCommand sets it and CloseAllChangePanels clears it.
        /// </summary>
        public bool IsPumpCommandState { get => _isPumpCommandState; set => SetValue(ref _isPumpCommandState, value); }

        #endregion

        #region Команды

        public ICommand ChangeModeCommand { get; }
        public ICommand ChangeValueCommand { get; }
        public ICommand ChangeValueAlwaysAvailableCommand { get; }
        public ICommand ChangeSetpointCommand { get; }
        public ICommand PumpCommandCommand { get; }
        public ICommand ChangeImitationModeCommand { get; }
        public ICommand AcknowledgeCommand { get; }
        public ICommand ValveCommandCommand { get; }
        public ICommand SetImpulseCommand { get; }
        /// <summary>
        /// Keyed by keyboard key. InitFuncKeyCommands rebuilds it.
        /// </summary>
        public Dictionary<Key, ICommand> FuncKeyCommands { get; } = new Dictionary<Key, ICommand>();

        #endregion

        #region Окно, страницы, тип

        /// <summary>
        /// Forwarded from BaseViewModel. Most commands' CanExecute checks UsedInViewer, so these
        /// commands are disabled in the editor.
        /// </summary>
        public static bool UsedInViewer => BaseViewModel.UsedInViewer;
        public static bool UsedInEditor => BaseViewModel.UsedInEditor;

        /// <summary>
        /// Identifies the item in alarm messages and in Acknowledge. When it is null or empty,
        /// Acknowledge does nothing.
        /// </summary>
        public string ItemFullName { get; set; }
        public string Location { get; set; }
        public bool IsPinnable { get; set; } = true;

        public Pcs7TrendCollectionViewModel Trend { get; set; }
        public GroupIndicatorViewModel GroupIndicator { get; }

        /// <summary>
        /// Set from outside this class. GetVariants supplies the base list.
        /// </summary>
        public List<VariantViewModel> Variants { get; set; }

        /// <summary>
        /// The selection is always stored. Only a non-null value pushes its number into Variant,
        /// which in turn ignores a number it already has.
        /// </summary>
        public VariantViewModel SelectedVariant
        {
            get => _selectedVariant;
            set
            {
                SetValue(ref _selectedVariant, value);
                if (value != null) Variant = value.Variant;
            }
        }

        /// <summary>
        /// Page and type flags. The base returns false for all of them, and subclasses override the
        /// ones that apply.
        /// </summary>
        public virtual bool IsAllowedTrendsPage => false;
        public virtual bool IsAllowedLimitsPage => false;
        public virtual bool IsAllowedParametersPage => false;
        public virtual bool IsSPID => false;
        public virtual bool IsAnalogControl => false;
        public virtual bool IsDiscreteControl => false;
        public virtual bool IsElectroValve01 => false;
        public virtual bool IsElectroValve02 => false;
        public virtual bool IsRegValve01 => false;
        public virtual bool IsRegValve02 => false;
        public virtual bool IsRegValve03 => false;
        public virtual bool IsPump01 => false;
        public virtual bool IsPump02 => false;
        public virtual bool IsPump03 => false;
        public virtual bool IsAVO01 => false;
        public virtual bool IsCustomValve01 => false;
        public virtual bool IsLouvers01 => false;
        public virtual bool IsLouvers02 => false;
        public virtual bool IsDso01 => false;
        public virtual bool IsSafe01 => false;
        public virtual bool IsDso02 => false;
        public virtual bool IsPulseValve01 => false;

        #endregion

        #region Алармы

        public virtual IAlarmItemViewModel Alarm
        {
            get => _alarm;
            set => SetValue(ref _alarm, value);
        }

        /// <summary>
        /// Raised through OnAlarmChanged by derived classes.
        /// </summary>
        public event EventHandler<AlarmChangedEventArgs> AlarmChanged;

        /// <summary>
        /// Raised only by the Variant setter, and only when the value actually changes.
        /// </summary>
        public event EventHandler FaceplateKindChanged;

        #endregion

        #region Конструктор

        public BaseControlProcessViewModel(BaseControlProcess model, WeakEventsBus eventsBus)
        {
            // A null model throws here, before any other member reads the model.
            _model = model ?? throw new ArgumentNullException(nameof(model));
            _eventsBus = eventsBus;

            Title = model.Name;
            GroupIndicator = new GroupIndicatorViewModel(model.GroupIndicator, eventsBus);

            // The mode view models are taken from the model itself, so the Is*Selected comparisons
            // and ModeItems all refer to these same instances.
            MANMode = model.MANMode.ViewModel;
            AUTOMode = model.AUTOMode.ViewModel;
            CASMode = model.CASMode.ViewModel;
            RemoteMode = model.RemoteMode.ViewModel;
            LocalMode = model.LocalMode.ViewModel;
            DetachMode = model.DetachMode.ViewModel;
            // Only MAN, AUTO and CAS go here. The remote group is handled separately in
            // RModeProcessing.
            ModeItems = new List<TextDiscreteStateViewModel> { MANMode, AUTOMode, CASMode };

            // Each binding starts from the model's current source string. The callback stores a
            // changed source back on the model through the pass-through property.
            PVBinding = new TagBindingViewModel(PVSource).Subscribe(source => PVSource = source);
            SVBinding = new TagBindingViewModel(SVSource).Subscribe(source => SVSource = source);
            MVBinding = new TagBindingViewModel(MVSource).Subscribe(source => MVSource = source);
            MDBinding = new TagBindingViewModel(MDSource).Subscribe(source => MDSource = source);
            MOSBinding = new TagBindingViewModel(MOSSource).Subscribe(source => MOSSource = source);
            RModeBinding = new TagBindingViewModel(RModeSource).Subscribe(source => RModeSource = source);
            OutBinding = new TagBindingViewModel(OutSource).Subscribe(source => OutSource = source);
            BlockCommandBinding = new TagBindingViewModel(BlockCommandSource).Subscribe(source => BlockCommandSource = source);
            PowerBinding = new TagBindingViewModel(PowerSource).Subscribe(source => PowerSource = source);

            BlockCommandMessages = new SwitchMessagesViewModel(model.BlockCommandMessages);
            PowerMessages = new SwitchMessagesViewModel(model.PowerMessages);

            // Most CanExecute predicates require the viewer. ChangeMode also requires
            // IsModeChangable, and SetImpulse requires a pulse-valve subclass.
            ChangeModeCommand = new ViewCommand(ExecuteChangeModeCommand, p => UsedInViewer && IsModeChangable);
            ChangeValueCommand = new ViewCommand(ExecuteChangeValue, CanChangeValue);
            ChangeValueAlwaysAvailableCommand = new ViewCommand(ExecuteChangeValue, CanChangeValueAlwaysAvailable);
            ChangeSetpointCommand = new ViewCommand(ExecuteChangeValue, CanChangeSetpoint);
            // Other panels are closed first so that only the pump-command panel is shown.
            PumpCommandCommand = new ViewCommand(p => { CloseAllChangePanels(); IsPumpCommandState = true; }, CanPumpCommandCommand);
            ChangeImitationModeCommand = new ViewCommand(ChangeImitationMode, CanChangeImitationMode);
            AcknowledgeCommand = new ViewCommand(Acknowledge, p => UsedInViewer);
            // The command parameter may be a ValveCommands value or its name. ToValveCommand turns
            // anything else into NoCommand.
            ValveCommandCommand = new ViewCommand(p => WriteValveCommand(ToValveCommand(p)), CanValveCommand);
            SetImpulseCommand = new ViewCommand(p => { CloseAllChangePanels(); SetImpulseViewModel = new SetImpulseCommandViewModel(this); }, p => UsedInViewer && IsPulseValve01);

            // The fields are assigned directly: nothing is written to the tags and no change
            // notification is raised.
            _selectedMode = MANMode;
            _selectedRMode = RemoteMode;

            // Tag reads and alarm events are wired up only in the viewer. In the editor, the view
            // model just edits the model.
            if (UsedInViewer)
            {
                // Each MD read is converted to an int and matched against ModeItems.
                Subscribe(MDBinding, (s, a) => ModeProcessing(a.ToInt()));
                Subscribe(BlockCommandBinding, BlockCommandReadedHandler);
                Subscribe(PowerBinding, PowerReadedHandler);
                // MOS gets only a read binding, unlike the tags passed to Subscribe, which also
                // get a write binding. A value above 0 activates maintenance mode, and 0 or a
                // negative value clears it.
                if (MOSBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(MOSBinding.CurrentBinding);
                    MOSBinding.ValueReaded += (s, a) => { if (a.ToInt() > 0) MOSActivate(); else MOSInactivate(); };
                }
                AlarmStorageSubscribe();
            }
        }

        #endregion

        #region Обработка чтения

        /// <summary>
        /// Unbound tags are skipped silently. A bound tag is registered for both reading and
        /// writing before its handler is attached.
        /// </summary>
        private static void Subscribe(TagBindingViewModel binding, EventHandler<ValueReadedEventArgs> handler)
        {
            if (!binding.IsSet) return;
            ServiceContext.DataAccessProvider.AddReadBinding(binding.CurrentBinding);
            ServiceContext.DataAccessProvider.AddWriteBinding(binding.CurrentBinding);
            binding.ValueReaded += handler;
        }

        /// <summary>
        /// When there is no storage, nothing is subscribed. The lambdas forward to virtual methods,
        /// so subclass overrides receive the events. The handlers are not detached here.
        /// </summary>
        private void AlarmStorageSubscribe()
        {
            var storage = AmbientContext.AlarmStorageContext.Storage;
            if (storage == null) return;
            storage.AddItemEvent += (s, e) => AddItemEventHandler(s, e);
            storage.UpdateItemEvent += (s, e) => UpdateItemEventHandler(s, e);
            storage.UpdateItemsEvent += (s, e) => UpdateItemsEventHandler(s, e);
            storage.RemovedItemsEvent += (s, e) => RemovedItemsEventHandler(s, e);
            storage.UndefinedStateItemEvent += (s, e) => UndefinedStateItemEventHandler(s, e);
        }

        /// <summary>
        /// Used for tag reads. It finds the mode by code among MAN, AUTO and CAS and ignores
        /// unknown codes and the current mode. It sets the field and raises the SelectedMode
        /// notification without writing back to the tag. For example, with AUTOMode coded 2,
        /// reading 2 while in MAN selects AUTO.
        /// </summary>
        private void ModeProcessing(int code)
        {
            var mode = ModeItems.FirstOrDefault(item => item.Code == code);
            if (mode == null || mode == _selectedMode) return;
            SetValue(ref _selectedMode, mode, nameof(SelectedMode));
            OnModesChanged();
        }

        /// <summary>
        /// Runs even when the mode is unchanged and always refreshes the flags. An unknown code,
        /// such as 0, falls back to RemoteMode. Detach paints the detach colors. Any other mode
        /// calls InitCommand to reapply the MD state.
        /// </summary>
        protected void RModeProcessing(int code)
        {
            var mode = new[] { RemoteMode, LocalMode, DetachMode }.FirstOrDefault(item => item.Code == code) ?? RemoteMode;
            SetValue(ref _selectedRMode, mode, nameof(SelectedRMode));
            OnModesChanged();
            if (mode == DetachMode)
                DetachProcessing();
            else
                InitCommand();
        }

        /// <summary>
        /// Any nonzero value counts as blocked. With the default of false, reading 0 changes
        /// nothing. Reading 5 sets the flag and logs 5. A later 3 is still nonzero and is ignored.
        /// </summary>
        private void BlockCommandReadedHandler(object sender, ValueReadedEventArgs args)
        {
            var has = args.ToInt() != 0;
            if (has == HasBlockCommand) return;
            HasBlockCommand = has;
            if (IsEnabledAlarmsLog)
                AddMessage(ControlCommandTypes.BLOCK, args.ToInt(), args.Ticks, BlockCommandBinding);
        }

        /// <summary>
        /// The default is true, so a first nonzero read changes nothing. A 0 clears the flag, runs
        /// the PowerProcessing hook and then logs the raw value.
        /// </summary>
        private void PowerReadedHandler(object sender, ValueReadedEventArgs args)
        {
            var has = args.ToInt() != 0;
            if (has == HasPower) return;
            HasPower = has;
            PowerProcessing();
            if (IsEnabledAlarmsLog)
                AddMessage(ControlCommandTypes.POWER, args.ToInt(), args.Ticks, PowerBinding);
        }

        /// <summary>
        /// Both groups are notified each time, because a change in either the MAN/AUTO/CAS group or
        /// the Remote/Local/Detach group can flip a flag.
        /// </summary>
        private void OnModesChanged()
        {
            OnPropertyChanged(nameof(IsManModeSelected));
            OnPropertyChanged(nameof(IsAutoModeSelected));
            OnPropertyChanged(nameof(IsCasModeSelected));
            OnPropertyChanged(nameof(IsRemoteModeSelected));
            OnPropertyChanged(nameof(IsLocalModeSelected));
            OnPropertyChanged(nameof(IsDetachModeSelected));
        }

        #endregion

        #region Виртуальные методы

        /// <summary>
        /// Empty hook for subclasses. This class never calls it.
        /// </summary>
        protected virtual void InitState()
        {
        }

        /// <summary>
        /// Reapplies the mode from the last MD value, but only in the viewer with MD bound.
        /// </summary>
        protected virtual void InitCommand()
        {
            if (!UsedInViewer || MDBinding.IsNotSet) return;
            try { ModeProcessing(MDBinding.ToInt()); }
            catch { /* значение ещё не прочитано */ }
        }

        /// <summary>
        /// Closes the panels, selects MAN without writing the tag, clears the block flag, restores
        /// power, refreshes the flags and resets the group indicator. The remote mode and the
        /// current command are left unchanged.
        /// </summary>
        public virtual void ResetState()
        {
            CloseAllChangePanels();
            SetValue(ref _selectedMode, MANMode, nameof(SelectedMode));
            HasBlockCommand = false;
            HasPower = true;
            OnModesChanged();
            GroupIndicator.Reset();
        }

        /// <summary>
        /// The command color and the state color both take the detach color. The texts are not
        /// changed.
        /// </summary>
        protected virtual void DetachProcessing()
        {
            CurrentCommandColor = DetachCommandColor;
            CurrentStateColor = DetachCommandColor;
        }

        protected virtual void PowerProcessing()
        {
        }

        /// <summary>
        /// The command is stored before the switch. NoCommand and other values not listed in the
        /// switch keep the previous color and text.
        /// </summary>
        protected virtual void SwitchValveCommand(ValveCommands processingCommand)
        {
            SetValue(ref _currentCommand, processingCommand, nameof(CurrentCommand));
            switch (processingCommand)
            {
                case ValveCommands.Open: CurrentCommandColor = OpenCommandColor; CurrentCommandText = OpeningText; break;
                case ValveCommands.Close: CurrentCommandColor = CloseCommandColor; CurrentCommandText = ClosingText; break;
                case ValveCommands.Stop: CurrentCommandColor = StopCommandColor; CurrentCommandText = StoppingText; break;
            }
        }

        /// <summary>
        /// In the base class this only updates the displayed command through the CurrentCommand
        /// setter. Nothing is written to a tag here.
        /// </summary>
        public virtual void WriteValveCommand(ValveCommands command)
        {
            CurrentCommand = command;
        }

        /// <summary>
        /// Импульс: длительность (с) пишется в привязку {Impulse}, затем подаётся команда открыть/закрыть.
        /// </summary>
        public virtual void WriteImpulseCommand(ImpulseCommands command)
        {
            // OneSeconds commands give 1, FiveSeconds commands give 5, and plain Open or Close
            // give 0, which skips the duration write. For example, FiveSecondsClose writes 5 and
            // then issues Close.
            var seconds = command == ImpulseCommands.OneSecondsOpen || command == ImpulseCommands.OneSecondsClose ? 1
                : command == ImpulseCommands.FiveSecondsOpen || command == ImpulseCommands.FiveSecondsClose ? 5 : 0;
            // The base GetBindingByTemplate does not know {Impulse} and returns null, so the
            // duration is written only when an override maps that template.
            var impulse = GetBindingByTemplate("{Impulse}");
            if (seconds > 0 && impulse != null && impulse.IsSet)
                ServiceContext.DataAccessProvider.Write(impulse.CurrentBinding, seconds);

            // The duration has already been written by this point, so it is in place before the
            // open or close command is issued.
            switch (command)
            {
                case ImpulseCommands.Open:
                case ImpulseCommands.OneSecondsOpen:
                case ImpulseCommands.FiveSecondsOpen:
                    WriteValveCommand(ValveCommands.Open);
                    break;
                case ImpulseCommands.Close:
                case ImpulseCommands.OneSecondsClose:
                case ImpulseCommands.FiveSecondsClose:
                    WriteValveCommand(ValveCommands.Close);
                    break;
            }
        }

        public virtual BaseControlProcess GetModel()
        {
            return _model;
        }

        /// <summary>
        /// The argument includes the braces. {SV} and {SP} both return SVBinding, and any other
        /// template returns null.
        /// </summary>
        public virtual TagBindingViewModel GetBindingByTemplate(string template)
        {
            switch (template)
            {
                case "{PV}": return PVBinding;
                case "{SV}": case "{SP}": return SVBinding;
                case "{MV}": return MVBinding;
                case "{MD}": return MDBinding;
                case "{OUT}": return OutBinding;
                default: return null;
            }
        }

        public virtual List<VariantViewModel> GetVariants()
        {
            // A single entry, number 1, which equals FaceplateVariant.Regular.
            return new List<VariantViewModel> { new VariantViewModel(1, "Обычный") };
        }

        public virtual List<Pcs7Trend> GetTrendItems()
        {
            return new List<Pcs7Trend>();
        }

        public virtual void WriteSetpointsToServer()
        {
        }

        public void InitFuncKeyCommands(List<FuncKey> funcKeys)
        {
            // The map is rebuilt from scratch. A null list is treated as empty, and when a key
            // appears twice the later entry wins.
            FuncKeyCommands.Clear();
            foreach (var key in funcKeys ?? new List<FuncKey>())
                FuncKeyCommands[key.KeyValue] = key.ViewModel.ExecuteCommand;
        }

        /// <summary>
        /// Clears every panel so that at most one is open. Each setter raises its own derived-state
        /// notifications.
        /// </summary>
        protected internal virtual void CloseAllChangePanels()
        {
            ChangeMode = null;
            ChangeValue = null;
            Switch = null;
            SetImpulseViewModel = null;
            IsPumpCommandState = false;
        }

        protected virtual void ExecuteChangeModeCommand(object parameter)
        {
            CloseAllChangePanels();
            // A bound RMode tag selects the valve variant of the mode panel, and otherwise the
            // plain mode panel is used.
            ChangeMode = RModeBinding.IsSet ? new ValveChangeModeViewModel(this) : new ChangeModeViewModel(this);
        }

        /// <summary>
        /// The parameter is a template name without braces. For example, "MV" becomes "{MV}" and
        /// resolves to MVBinding. A parameter that is not a string, or a binding that is unknown or
        /// unbound, is ignored without closing the current panel. Changes made through SVBinding
        /// are logged as SV, and all others as MV.
        /// </summary>
        protected virtual void ExecuteChangeValue(object parameter)
        {
            if (!UsedInViewer || !(parameter is string name)) return;
            var binding = GetBindingByTemplate("{" + name + "}");
            if (binding == null || binding.IsNotSet) return;
            CloseAllChangePanels();
            ChangeValue = new OriginChangeValueViewModel(name, binding, this);
            var type = binding == SVBinding ? ControlCommandTypes.SV : ControlCommandTypes.MV;
            ChangeValue.ExtendedProcessing = value => { if (IsEnabledAlarmsLog) AddMessage(type, value, DateTime.Now.Ticks, binding); };
        }

        protected virtual bool CanChangeValue(object parameter)
        {
            // Value edits through this command require MAN mode. The always-available variant
            // checks only the viewer, and the setpoint variant requires a bound SV tag.
            return UsedInViewer && IsManModeSelected;
        }

        protected virtual bool CanChangeValueAlwaysAvailable(object parameter)
        {
            return UsedInViewer;
        }

        protected virtual bool CanChangeSetpoint(object parameter)
        {
            return UsedInViewer && SVBinding.IsSet;
        }

        protected virtual bool CanPumpCommandCommand(object parameter)
        {
            return UsedInViewer && IsManModeSelected;
        }

        protected virtual void ChangeImitationMode(object parameter)
        {
        }

        protected virtual bool CanChangeImitationMode(object parameter)
        {
            return false;
        }

        protected virtual void Acknowledge(object parameter)
        {
            // Uses ItemFullName as the storage key. If there is no storage or no name, the call
            // does nothing.
            if (!string.IsNullOrEmpty(ItemFullName))
                AmbientContext.AlarmStorageContext.Storage?.Acknowledge(ItemFullName);
        }

        private bool CanValveCommand(object parameter)
        {
            // All four conditions must hold: viewer, MAN selected, MAN enabled and Remote
            // selected. Local or Detach therefore blocks valve commands.
            return UsedInViewer && IsManModeSelected && MANMode.IsEnabled && IsRemoteModeSelected;
        }

        private static ValveCommands ToValveCommand(object parameter)
        {
            // A ValveCommands value passes through unchanged. A name such as "Open" is parsed, and
            // null or unparsable input gives NoCommand.
            if (parameter is ValveCommands command) return command;
            return Enum.TryParse(parameter?.ToString(), out ValveCommands parsed) ? parsed : ValveCommands.NoCommand;
        }

        protected virtual void MOSActivate()
        {
            _isMaintenanceMode = true;
        }

        protected virtual void MOSInactivate()
        {
            _isMaintenanceMode = false;
        }

        protected virtual void UpdateAlarm()
        {
        }

        /// <summary>
        /// Empty alarm-storage hooks, reached through the lambdas registered in
        /// AlarmStorageSubscribe.
        /// </summary>
        protected virtual void AddItemEventHandler(object sender, AlarmItemEventArgs e)
        {
        }

        protected virtual void UpdateItemEventHandler(object sender, AlarmItemEventArgs e)
        {
        }

        protected virtual void UpdateItemsEventHandler(object sender, AlarmItemsEventArgs e)
        {
        }

        protected virtual void RemovedItemsEventHandler(object sender, AlarmItemsEventArgs e)
        {
        }

        protected virtual void UndefinedStateItemEventHandler(object sender, UndefinedStateItemEventArgs e)
        {
        }

        protected void OnAlarmChanged(IAlarmItemViewModel alarm)
        {
            // The event argument carries the alarm that was passed in. This class never calls this
            // method itself.
            AlarmChanged?.Invoke(this, new AlarmChangedEventArgs(alarm));
        }

        protected virtual void OnAlarmChangedToFailed()
        {
        }

        protected virtual void OnAlarmChangedToNormal()
        {
        }

        #endregion

        #region Сообщения

        /// <summary>
        /// Builds a low-priority, normal, active, unshelved event stamped with the given ticks and
        /// the current user. The binding is dereferenced for its Source, so it must not be null.
        /// FaceplateType comes from ToString, which reads "Pump 01" for a Pump 01 model.
        /// </summary>
        public AlarmItem CreateBlankMessage(long tripTicks, TagBindingViewModel binding)
        {
            return new AlarmItem
            {
                ItemFullName = ItemFullName,
                Priority = AlarmPriority.Low,
                State = AlarmState.Normal,
                Status = AlarmStatus.Active,
                Shelve = AlarmShelve.Unshelved,
                Location = Location,
                Source = binding.Source,
                Condition = AlarmCondition.Event,
                TripTicks = tripTicks,
                Username = CommonSettings.Username,
                Name = Name,
                Description = Description,
                FaceplateType = ToString(),
            };
        }

        protected virtual void AddMessage(ControlCommandTypes controlCommandType, IComparable value, long tripTicks, TagBindingViewModel binding)
        {
            var message = CreateBlankMessage(tripTicks, binding);
            // The binding formats the value as its ActionValue text.
            message.ActionValue = binding.ToEUFormattedString(value);

            // BLOCK and POWER get their texts from their switch message sets. Every other type
            // gets a default text such as "MODE = 2".
            switch (controlCommandType)
            {
                case ControlCommandTypes.BLOCK:
                    BlockCommandMessages.MessageConfigure(message, (IBlockCommandMessage)this);
                    break;
                case ControlCommandTypes.POWER:
                    PowerMessages.MessageConfigure(message, (IPowerMessage)this);
                    break;
                default:
                    message.SetDefault($"{controlCommandType} = {value}");
                    break;
            }

            AmbientContext.AlarmStorageContext.Storage.Add(message);
        }

        public override string ToString()
        {
            // Delegates to GetModel, so the result follows any override of GetModel and the
            // model's own ToString.
            return GetModel().ToString();
        }

        #endregion
    }
}
