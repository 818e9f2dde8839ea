/*
 * Runtime view model for a Safe01 protection faceplate that wraps a Safe01Faceplate model. It
 * exposes three tag sources (state, deblock command, mode) through TagBindingViewModel objects
 * that write source changes back to the model. In the viewer, the constructor registers these
 * bindings with the data access provider, and read handlers map incoming codes to SwitchState and
 * SwitchMode. Outside the viewer, the bindings are clamped to fixed values. The two commands open
 * one change panel at a time, and the panels call ChangeModeTo or Deblock, which write tag values
 * and, when alarm logging is on, store an alarm entry built by AddMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Trainer.Alarm.Storage;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Helpers;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Model;
using Trainer.Model.ViewModel;
using DataAccess.Service;
using DataAccess.CommonBinding.ViewModel;
using Shared.MvvmHelpers;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Faceplates.Safe01.ViewModel
{
    public sealed class Safe01ViewModel : BaseControlProcessViewModel, ISwitchStateMessage, INameMessage,
        ISwitchModeMessage
    {
        /// <summary>
        /// Holds the source strings and message sets. The constructor rejects null, so later
        /// members dereference it without checks.
        /// </summary>
        private readonly Safe01Faceplate _safe;

        private SwitchState _currentSwitchState;

        public TagBindingViewModel STTBinding { get; set; }

        /// <summary>
        /// The binding subscription created in the constructor assigns a newly chosen source
        /// through this setter, which stores it on the model and raises the change.
        /// </summary>
        public string STTSource
        {
            get => _safe.STTSource;
            set
            {
                _safe.STTSource = value;
                OnPropertyChanged("STTSource");
            }
        }

        public TagBindingViewModel CmdSetBinding { get; set; }

        public string CmdSetSource
        {
            get => _safe.CmdSetSource;
            set
            {
                _safe.CmdSetSource = value;
                OnPropertyChanged("CmdSetSource");
            }
        }

        public TagBindingViewModel ModeSwitchBinding { get; set; }

        public string ModeSwitchSource
        {
            get => _safe.ModeSwitchSource;
            set
            {
                _safe.ModeSwitchSource = value;
                OnPropertyChanged("ModeSwitchSource");
            }
        }

        /// <summary>
        /// SwitchStateProcess runs only when the value really changes, so CurrentStateText is
        /// refreshed only then. InitState calls SwitchStateProcess directly to skip this check.
        /// </summary>
        public SwitchState CurrentSwitchState
        {
            get => _currentSwitchState;
            set
            {
                if (_currentSwitchState != value)
                {
                    SwitchStateProcess(value); 
                }
            }
        }

        /// <summary>
        /// Defaults to Enabled, the mode that code 0 maps to.
        /// </summary>
        private SwitchMode _currentSwitchMode = SwitchMode.Enabled;
        public SwitchMode CurrentSwitchMode
        {
            get => _currentSwitchMode;
            set
            {
                if (_currentSwitchMode != value)
                {
                    SetValue(ref _currentSwitchMode, value, "CurrentSwitchMode");
                }
            }
        }

        private bool _isImitationMode;
        public bool IsImitationMode
        {
            get => _isImitationMode;
            set
            {
                if (_isImitationMode != value)
                {
                    SetValue(ref _isImitationMode, value, "IsImitationMode");
                }
            }
        }

        public SwitchMessagesViewModel ModeMessages { get; }

        public SwitchMessagesViewModel DeblockAccessMessages { get; }

        public MessageViewInfoViewModel DeblockMessage { get; }

        public SwitchMessagesViewModel ImitationMessages { get; }

        public bool IsChangeSwitchModeState => ChangeSwitchMode != null;

        private SwitchViewModel _changeSwitchMode;

        /// <summary>
        /// The setter raises IsChangeSwitchModeState as well because that flag is derived from this
        /// field. CanChangeSwitchMode depends on it.
        /// </summary>
        public SwitchViewModel ChangeSwitchMode
        {
            get => _changeSwitchMode;
            set
            {
                _changeSwitchMode = value;
                OnPropertyChanged("ChangeSwitchMode");
                OnPropertyChanged("IsChangeSwitchModeState");
            }
        }

        public bool IsNoSwitchState => NoSwitch != null;

        private NoSwitchViewModel _noSwitch;

        /// <summary>
        /// The setter raises IsNoSwitchState alongside NoSwitch. CanDeblock reads that flag.
        /// </summary>
        public NoSwitchViewModel NoSwitch
        {
            get => _noSwitch;
            set
            {
                _noSwitch = value;
                OnPropertyChanged("NoSwitch");
                OnPropertyChanged("IsNoSwitchState");
            }
        }

        public override bool IsSafe01 => true;

        public ICommand ChangeSwitchModeCommand { get; private set; }

        public ICommand DeblockCommand { get; private set; }

        public Safe01ViewModel(Safe01Faceplate safe, WeakEventsBus eventsBus) : base(safe, eventsBus)
        {
            // _safe must be assigned before the bindings below, because the source getters read
            // from it.
            _safe = safe ?? throw new ArgumentNullException("Safe01ViewModel argument safe is null.");

            STTBinding = new TagBindingViewModel(STTSource)
                .Subscribe((string source) => { STTSource = source; });

            CmdSetBinding = new TagBindingViewModel(CmdSetSource)
                .Subscribe((string source) => { CmdSetSource = source; });

            ModeSwitchBinding = new TagBindingViewModel(ModeSwitchSource)
                .Subscribe((string source) => { ModeSwitchSource = source; });

            Title = Name + "/Safe";

            ChangeSwitchModeCommand = new ViewCommand(ExecuteChangeSwitchMode, CanChangeSwitchMode);
            DeblockCommand = new ViewCommand(ExecuteDeblock, CanDeblock);

            ModeMessages = new SwitchMessagesViewModel("Режимы", _safe.ModeMessages);
            DeblockAccessMessages = new SwitchMessagesViewModel("Доступность деблокировки", _safe.DeblockAccessMessages);
            DeblockMessage = new MessageViewInfoViewModel("Деблокировка", _safe.DeblockMessage);
            ImitationMessages = new SwitchMessagesViewModel("Имитация", _safe.ImitationMessages);

            // In the viewer, STT is registered for reading only and CmdSet for writing only.
            // ModeSwitch is registered for both, since it is read back and also written by
            // ChangeModeTo.
            if (BaseViewModel.UsedInViewer == true)
            {
                if (STTBinding.IsSet == true)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(STTBinding.CurrentBinding);
                    STTBinding.ValueReaded += STTReadedHandler;
                }

                if (CmdSetBinding.IsSet == true)
                {
                    ServiceContext.DataAccessProvider.AddWriteBinding(CmdSetBinding.CurrentBinding);
                }

                if (ModeSwitchBinding.IsSet == true)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(ModeSwitchBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(ModeSwitchBinding.CurrentBinding);
                    ModeSwitchBinding.ValueReaded += ModeSwitchReadedHandler;
                }
            }
            else
            {
                // Outside the viewer, the bindings are clamped: STT 1 (IsActive per
                // SttProcessing), CmdSet 1, and mode code 0 for Enabled. The fields are set
                // directly, so no change notifications are raised.
                STTBinding.SetClampValue(1);
                CmdSetBinding.SetClampValue(1);
                ModeSwitchBinding.SetClampValue(SwitchModeToCode(SwitchMode.Enabled));

                _currentSwitchState = SwitchState.IsActive;
                _currentSwitchMode = SwitchMode.Enabled;

                CurrentStateText = DeblockAccessMessages.OnMessage.Message;
            }

            Variants = GetVariants();
            // Variant comes from the base class. SelectedVariant is null when no built variant
            // carries that number.
            SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);

            // InitState runs last, after the bindings have been registered, so it reads their
            // current values.
            InitState();
        }

        private void SwitchStateProcess(SwitchState switchState)
        {
            // The field is stored and notified before the text is chosen. SwitchState values other
            // than the two handled ones leave CurrentStateText unchanged.
            SetValue(ref _currentSwitchState, switchState, "CurrentSwitchState");
            switch (switchState)
            {
                case SwitchState.IsNoActive:
                    CurrentStateText = DeblockAccessMessages.OffMessage.Message;
                    break;
                case SwitchState.IsActive:
                    CurrentStateText = DeblockAccessMessages.OnMessage.Message;
                    break;
            }
        }

        /// <summary>
        /// Maps state codes: 0 gives IsNoActive and 1 gives IsActive. Any other code, for example
        /// 5, falls back to IsNoActive.
        /// </summary>
        private SwitchState SttProcessing(int sttCode)
        {
            SwitchState result = SwitchState.IsNoActive;

            switch (sttCode)
            {
                case 0:
                    result = SwitchState.IsNoActive;
                    break;
                case 1:
                    result = SwitchState.IsActive;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Maps mode codes: 0 gives Enabled and 1 gives Disabled. Any other code, for example 2,
        /// falls back to Enabled.
        /// </summary>
        private SwitchMode CodeToSwitchMode(int modeCode)
        {
            SwitchMode result = SwitchMode.Enabled;

            switch (modeCode)
            {
                case 0:
                    result = SwitchMode.Enabled;
                    break;
                case 1:
                    result = SwitchMode.Disabled;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Inverse of CodeToSwitchMode for the two modes, so Disabled gives 1, which maps back to
        /// Disabled.
        /// </summary>
        private int SwitchModeToCode(SwitchMode switchMode)
        {
            int result = 0;

            switch (switchMode)
            {
                case SwitchMode.Disabled:
                    result = 1;
                    break;
                case SwitchMode.Enabled:
                    result = 0;
                    break;
            }

            return result;
        }

        protected override void InitState()
        {
            base.InitState();

            if (BaseViewModel.UsedInViewer == true)
            {
                if (STTBinding.IsSet == true)
                {
                    // A value that cannot be converted is ignored, and the default state stays in
                    // place.
                    try
                    {
                        int sttCode = STTBinding.ToInt();
                        SwitchState state = SttProcessing(sttCode);
                        SwitchStateProcess(state); 
                    }
                    catch
                    {
                    }
                }

                if (ModeSwitchBinding.IsSet == true)
                {
                    try
                    {
                        int modeCode = ModeSwitchBinding.ToInt();
                        SwitchMode mode = CodeToSwitchMode(modeCode);
                        // SetValue is used directly here, so the mode field is stored and notified
                        // without the setter's change check.
                        SetValue(ref _currentSwitchMode, mode, "CurrentSwitchMode");
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on a real change. The field is stored and notified before the write, so the
        /// panel indicators update even without a binding. For example, choosing Disabled writes 1
        /// to the mode tag and logs a SafeModeSwitch entry when logging is enabled.
        /// </summary>
        public void ChangeModeTo(SwitchMode mode)
        {
            if (mode != _currentSwitchMode)
            {
                SetValue(ref _currentSwitchMode, mode, "CurrentSwitchMode");

                if (ModeSwitchBinding.IsSet == true)
                {
                    int modeCode = SwitchModeToCode(mode);
                    ServiceContext.DataAccessProvider.Write(ModeSwitchBinding.CurrentBinding, modeCode);

                    if (IsEnabledAlarmsLog == true)
                    {
                        AddMessage(ControlCommandTypes.SafeModeSwitch, modeCode, DateTime.Now.Ticks, ModeSwitchBinding);
                    }
                }
            }
        }

        /// <summary>
        /// Writes 1 to the command tag, or does nothing if that binding is not set. No local state
        /// changes here; the state changes only when a later STT read arrives.
        /// </summary>
        public void Deblock()
        {
            if (CmdSetBinding.IsSet == true)
            {
                int value = 1;
                ServiceContext.DataAccessProvider.Write(CmdSetBinding.CurrentBinding, value);

                if (IsEnabledAlarmsLog == true)
                {
                    AddMessage(ControlCommandTypes.SafeDeblock, value, DateTime.Now.Ticks, CmdSetBinding);
                }
            }
        }

        public override void ResetState()
        {
            base.ResetState();

            // The panels are cleared through their setters, which raise notifications. The state,
            // text and mode backing fields are assigned directly, so no notifications are raised
            // for them.
            ChangeSwitchMode = null;
            NoSwitch = null;

            _currentSwitchState = SwitchState.IsActive;
            _currentStateText = DeblockAccessMessages.OnMessage.Message;
            _currentSwitchMode = SwitchMode.Enabled;
        }

        protected override void AddMessage(ControlCommandTypes controlCommandType, IComparable value, long tripTicks,
            TagBindingViewModel binding)
        {
            // Builds a blank alarm, formats the value with the binding, and lets the matching
            // message set fill in its text. Unlisted command types get the default text "<type> =
            // <value>". Every alarm is then added to the ambient alarm storage.
            AlarmItem alarm = CreateBlankMessage(tripTicks, binding);
            alarm.ActionValue = binding.ToEUFormattedString(value);

            switch (controlCommandType)
            {
                case ControlCommandTypes.SafeDeblock:
                    DeblockMessage.MessageConfigure(alarm, this, binding);
                    break;
                case ControlCommandTypes.SafeAccessDeblockSwitch:
                    // The casts pick the interface that each message set's MessageConfigure
                    // expects.
                    DeblockAccessMessages.MessageConfigure(alarm, (ISwitchStateMessage)this);
                    break;
                case ControlCommandTypes.SafeModeSwitch:
                    ModeMessages.MessageConfigure(alarm, (ISwitchModeMessage)this);
                    break;
                default:
                    alarm.SetDefault($"{controlCommandType} = {value}");
                    break;
            }

            AmbientContext.AlarmStorageContext.Storage.Add(alarm);
        }

        /// <summary>
        /// Cancelling an open panel clears the matching faceplate property. For the mode panel, it
        /// also removes its PropertyChanged handler.
        /// </summary>
        protected override void CloseAllChangePanels()
        {
            base.CloseAllChangePanels();
            ChangeSwitchMode?.CancelCommand.Execute(null);
            NoSwitch?.CancelCommand.Execute(null);
        }

        public override string ToString()
        {
            return "Safe 01";
        }

        private void ExecuteChangeSwitchMode()
        {
            if (BaseViewModel.UsedInViewer == true)
            {
                CloseAllChangePanels();
                ChangeSwitchMode = new Safe01SwitchModeViewModel(this);
            }
        }

        private bool CanChangeSwitchMode()
        {
            // Allows opening the mode panel only while none is open.
            return !IsChangeSwitchModeState;
        }

        private void ExecuteDeblock()
        {
            if (BaseViewModel.UsedInViewer == true)
            {
                CloseAllChangePanels();
                NoSwitch = new Safe01NoSwitchViewModel(this);
            }
        }

        private bool CanDeblock()
        {
            // Deblock is offered only when no deblock panel is open and the state is IsActive.
            return !IsNoSwitchState && CurrentSwitchState == SwitchState.IsActive;
        }

        protected override void ChangeImitationMode(object parameter)
        { }

        /// <summary>
        /// Always returns false, so the imitation command never runs and the empty
        /// ChangeImitationMode is never reached.
        /// </summary>
        protected override bool CanChangeImitationMode(object parameter)
        {
            return false;
        }

        private void STTReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                int sttCode = args.ToInt();
                // The state goes through the property, so the text changes only on a real change.
                // The alarm, however, is logged on every read while logging is on, even when the
                // code is unchanged.
                CurrentSwitchState = SttProcessing(sttCode);
                if (IsEnabledAlarmsLog == true)
                {
                    AddMessage(ControlCommandTypes.SafeAccessDeblockSwitch, sttCode, args.Ticks, STTBinding);
                }
            }
            catch { }
        }

        private void ModeSwitchReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                int modeCode = args.ToInt();
                // No alarm is logged for mode reads. Operator mode changes are logged in
                // ChangeModeTo instead.
                CurrentSwitchMode = CodeToSwitchMode(modeCode);
            }
            catch { }
        }

        public override List<VariantViewModel> GetVariants()
        {
            return new List<VariantViewModel>()
            {
                new VariantViewModel(1, "Обычный"),
                new VariantViewModel(2, "УПН")
            };
        }

        public override BaseControlProcess GetModel()
        {
            // Returns the model instance passed to the constructor.
            return _safe;
        }
    }
}
