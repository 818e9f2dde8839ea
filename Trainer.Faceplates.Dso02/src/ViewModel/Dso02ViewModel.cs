/*
 * Wraps a faceplate model, exposing its caption and font settings as bindable properties that
 * write straight through to the model. It also tracks a switch state and a two-valued mode. In the
 * viewer the mode follows a bound tag: reads arrive through ModeSwitchReadedHandler. ChangeModeTo,
 * called from the mode panel, updates the local mode, writes its integer code to the tag and can
 * log an alarm message. ChangeSwitchModeCommand opens the mode panel and stores it in
 * ChangeSwitchMode, whose null value marks the panel closed. In the designer the mode tag is
 * clamped to the enabled code and the state is preset.
 */
using Shared.FontOptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Shared.MvvmHelpers;
using Trainer.Alarm.Storage;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Helpers;
using Trainer.Model;
using Trainer.Model.ViewModel;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using Trainer.CustomEventArgs;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Faceplates.Dso02.ViewModel
{
    public sealed class Dso02ViewModel : BaseControlProcessViewModel, ISwitchStateMessage, INameMessage, ISwitchModeMessage
    {
        /// <summary>
        /// The faceplate model behind every object-model property. The constructor rejects null, so
        /// it is never null afterwards.
        /// </summary>
        private readonly Dso02Faceplate _dso;

        private SwitchState _currentSwitchState;
        private SwitchMode _currentSwitchMode;
        private SwitchViewModel _changeSwitchMode;

        #region Object model properies

        public string ButtonText
        {
            get => _dso.ButtonText;
            set
            {
                _dso.ButtonText = value;
                OnPropertyChanged(nameof(ButtonText));
            }
        }

        public System.Windows.Media.FontFamily FontFamilyName
        {
            // A new FontFamily is built from the stored name on each read, and the setter stores
            // the family's string form.
            get => new System.Windows.Media.FontFamily(_dso.FontFamilyName);
            set
            {
                _dso.FontFamilyName = value.ToString();
                OnPropertyChanged(nameof(FontFamilyName));
            }
        }

        public double FontSize
        {
            get => _dso.FontSize;
            set
            {
                _dso.FontSize = value;
                OnPropertyChanged(nameof(FontSize));
            }
        }

        public FontWeight TextFontWeight
        {
            // Weight and style are kept in the model as strings from ToString and turned back into
            // WPF values by FontHelper.
            get => FontHelper.GetFontWeight(_dso.TextFontWeight);
            set
            {
                _dso.TextFontWeight = value.ToString();
                OnPropertyChanged(nameof(TextFontWeight));
            }
        }

        public FontStyle TextFontStyle
        {
            get => FontHelper.GetFontStyle(_dso.TextFontStyle);
            set
            {
                _dso.TextFontStyle = value.ToString();
                OnPropertyChanged(nameof(TextFontStyle));
            }
        }

        /// <summary>
        /// Created in the constructor from ModeSwitchSource; its subscription writes any newly
        /// chosen source back into ModeSwitchSource.
        /// </summary>
        public TagBindingViewModel ModeSwitchBinding { get; set; }
        public string ModeSwitchSource
        {
            get => _dso.ModeSwitchSource;
            set
            {
                _dso.ModeSwitchSource = value;
                OnPropertyChanged(nameof(ModeSwitchSource));
            }
        }
        #endregion

        public SwitchState CurrentSwitchState
        {
            get => _currentSwitchState;
            set
            {
                // Setting the same state does nothing. A new state goes through
                // SwitchStateProcess, which also updates the state text.
                if (_currentSwitchState != value)
                    SwitchStateProcess(value);
            }
        }
        public SwitchMode CurrentSwitchMode
        {
            get => _currentSwitchMode;
            set
            {
                if (_currentSwitchMode != value)
                    SetValue(ref _currentSwitchMode, value);
            }
        }
        public SwitchMessagesViewModel ModeMessages { get; }
        public SwitchMessagesViewModel StateMessages { get; }

        /// <summary>
        /// Doubles as the open-panel flag: CanChangeSwitchMode allows opening a new panel only
        /// while this is false.
        /// </summary>
        public bool IsChangeSwitchModeState => ChangeSwitchMode != null;
        public SwitchViewModel ChangeSwitchMode
        {
            get => _changeSwitchMode;
            set
            {
                // Both notifications are raised, so views bound to either property see the panel
                // open or close.
                _changeSwitchMode = value;
                OnPropertyChanged(nameof(ChangeSwitchMode));
                OnPropertyChanged(nameof(IsChangeSwitchModeState));
            }
        }

        public override bool IsDso02 => true;

        public ICommand ChangeSwitchModeCommand { get; private set; }
        public ICommand SwitchViewCommand { get; private set; }

        public Dso02ViewModel(Dso02Faceplate dso, WeakEventsBus eventsBus)
            : base(dso, eventsBus)
        {
            if (dso == null)
                throw new ArgumentNullException("Dso02ViewModel argument dso is null.");

            _dso = dso;

            // This must follow the _dso assignment, because ModeSwitchSource reads from the model.
            ModeSwitchBinding = new TagBindingViewModel(ModeSwitchSource).Subscribe(source => ModeSwitchSource = source);

            Title = Name + @"/DsO";
            ChangeSwitchModeCommand = new ViewCommand(ExecuteChangeSwitchMode, CanChangeSwitchMode);
            SwitchViewCommand = new ViewCommand(ExecuteSwitch, CanSwitch);

            ModeMessages = new SwitchMessagesViewModel("Режимы", _dso.ModeMessages);
            StateMessages = new SwitchMessagesViewModel("Управление", _dso.StateMessages);

            // Only in the viewer, and only with a bound source, is the tag registered for both
            // reading and writing, with its reads routed to ModeSwitchReadedHandler.
            if (BaseViewModel.UsedInViewer)
            {
                if (ModeSwitchBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(ModeSwitchBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(ModeSwitchBinding.CurrentBinding);
                    ModeSwitchBinding.ValueReaded += ModeSwitchReadedHandler;
                }
            }
            else
            {
                // для дизайнера
                ModeSwitchBinding.SetClampValue(SwitchModeToCode(SwitchMode.Enabled));
                // Together with the clamp value above (code 1, the enabled mode), the backing
                // fields are set directly rather than through the property setters.
                _currentSwitchState = SwitchState.OnOff;
                _currentSwitchMode = SwitchMode.Enabled;
                CurrentStateText = StateMessages.OnMessage.Message;
            }
            // Variants are built before SelectedVariant is looked up, and an unmatched Variant
            // leaves it null. InitState runs last, so it sees the bindings registered above.
            Variants = GetVariants();
            SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);
            InitState();
        }
 
        private void SwitchStateProcess(SwitchState switchState)
        {
            // The property name is passed explicitly because this runs outside the
            // CurrentSwitchState setter.
            SetValue(ref _currentSwitchState, switchState, nameof(CurrentSwitchState));

            // Only Off and OnOff change the text; any other state keeps the previous text.
            switch (switchState)
            {
                case SwitchState.Off:
                    CurrentStateText = StateMessages.OffMessage.Message;
                    break;
                case SwitchState.OnOff:
                    CurrentStateText = StateMessages.OnMessage.Message;
                    break;
            }
        }

        private SwitchMode CodeToSwitchMode(int modeCode)
        {
            // Code 0 gives Disabled and 1 gives Enabled; any other code, for example 5, also falls
            // back to Disabled.
            SwitchMode switchMode = SwitchMode.Disabled;
            switch (modeCode)
            {
                case 0:
                    switchMode = SwitchMode.Disabled;
                    break;
                case 1:
                    switchMode = SwitchMode.Enabled;
                    break;
            } return switchMode;
        }

        private int SwitchModeToCode(SwitchMode switchMode)
        {
            // Inverse of CodeToSwitchMode: Enabled gives 1, while Disabled and any other mode give
            // 0.
            int modeCode = 0;
            switch (switchMode)
            {
                case SwitchMode.Disabled:
                    modeCode = 0;
                    break;
                case SwitchMode.Enabled:
                    modeCode = 1;
                    break;
            }
            return modeCode;
        }

        protected override void InitState()
        {
            base.InitState();

            if (BaseViewModel.UsedInViewer)
            {
                // In the viewer the state text starts at the off message, unlike the designer path
                // in the constructor, which uses the on message.
                CurrentStateText = StateMessages.OffMessage.Message;
                if (ModeSwitchBinding.IsSet)
                {
                    try
                    {
                        // The mode is read from the tag's current value. If the conversion throws,
                        // the mode keeps its prior value.
                        int modeCode = ModeSwitchBinding.ToInt();
                        var modeState = CodeToSwitchMode(modeCode);
                        SetValue(ref _currentSwitchMode, modeState, nameof(CurrentSwitchMode));
                    }
                    catch { /* ignored */}
                }
            }
        }

        public void ChangeModeTo(SwitchMode mode)
        {
            // Choosing the current mode again neither writes the tag nor logs a message.
            if (mode != _currentSwitchMode)
            {
                // The local mode is updated before the write, so it changes even when no tag is
                // bound.
                SetValue(ref _currentSwitchMode, mode, nameof(CurrentSwitchMode));
                if (ModeSwitchBinding.IsSet)
                {
                    int modeCode = SwitchModeToCode(mode);
                    ServiceContext.DataAccessProvider.Write(ModeSwitchBinding.CurrentBinding, modeCode);
                    // The logged value is the written code, for example 0 when switching to
                    // Disabled.
                    if (IsEnabledAlarmsLog)
                        AddMessage(ControlCommandTypes.ChangeModeTo, modeCode, DateTime.Now.Ticks, ModeSwitchBinding);
                }
            }
        }

        public override void ResetState()
        {
            // After the base reset, the backing fields are assigned directly, so state, text and
            // mode return to OnOff, the on message and Enabled without going through the setters.
            // Setting ChangeSwitchMode to null drops the panel reference.
            base.ResetState();
            ChangeSwitchMode = null;
            _currentSwitchState = SwitchState.OnOff;
            _currentStateText = StateMessages.OnMessage.Message;
            _currentSwitchMode = SwitchMode.Enabled;
        }

        protected override void AddMessage(ControlCommandTypes controlCommandType, IComparable value, long tripTicks, TagBindingViewModel binding)
        {
            // Starts from the base blank alarm item and formats the value in engineering units
            // through the binding.
            AlarmItem message = CreateBlankMessage(tripTicks, binding);
            message.ActionValue = binding.ToEUFormattedString(value);

            // Mode changes take their text from the mode message set, configured with this view
            // model as the mode source. Other commands get a plain "type = value" text.
            if (controlCommandType == ControlCommandTypes.ChangeModeTo)
                ModeMessages.MessageConfigure(message, (ISwitchModeMessage)this);
            else
                message.SetDefault($"{controlCommandType} = {value}");

            // The message is stored through the ambient alarm storage context.
            AmbientContext.AlarmStorageContext.Storage.Add(message);
        }

        protected override void CloseAllChangePanels()
        {
            base.CloseAllChangePanels();
            // Cancelling the mode panel clears ChangeSwitchMode and unsubscribes the panel.
            // Nothing happens when no panel is open.
            ChangeSwitchMode?.CancelCommand.Execute(null);
        }

        public override string ToString()
        {
            return "Dso 02";
        }

        private void ExecuteChangeSwitchMode()
        {
            // Outside the viewer the command does nothing. Other panels are closed first, so only
            // the new mode panel remains open.
            if (BaseViewModel.UsedInViewer)
            {
                CloseAllChangePanels();
                ChangeSwitchMode = new Dso02SwitchModeViewModel(this);
            }
        }

        private bool CanChangeSwitchMode() => !IsChangeSwitchModeState;

        private void ExecuteSwitch() { }

        private bool CanSwitch() => false;

        private void ModeSwitchReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                // Each tag read drives the mode through the CurrentSwitchMode setter, so an
                // unchanged code is ignored. A failed conversion leaves the mode as it was.
                var modeCode = args.ToInt();
                CurrentSwitchMode = CodeToSwitchMode(modeCode);
            }
            catch { /* ignored */}
        }

        /// <summary>
        /// Returns a new list on each call, with variants 1 and 2.
        /// </summary>
        public override List<VariantViewModel> GetVariants()
        {
            return new List<VariantViewModel>
            {
                new VariantViewModel(1, "Обычный"),
                new VariantViewModel(2, "УПН")
            };
        }

        /// <summary>
        /// Returns the same model instance that was passed to the constructor.
        /// </summary>
        public override BaseControlProcess GetModel() => _dso;
    }
}
