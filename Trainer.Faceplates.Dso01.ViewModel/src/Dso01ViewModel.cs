/*
 * View model for a two-state (On/Off) faceplate backed by a Dso01Faceplate model, which stores tag
 * sources, colors and item size and raises change notifications. Two tag bindings drive it: STT is
 * read as the current state, and CmdSet is read and written as the current command. Inside the
 * viewer, the bindings are registered and each reading is mapped from 0/1 codes to Off/On, which
 * updates the current text and color. CmdSet writes commands and logs them as alarm messages.
 * Outside the viewer, both bindings are clamped to 1 and the faceplate shows a fixed On picture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using Shared.MvvmHelpers;
using Trainer.Alarm.Storage;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Helpers;
using Trainer.Model;
using Trainer.Model.ViewModel;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Faceplates.Dso01.ViewModel;

public sealed class Dso01ViewModel : 
    BaseControlProcessViewModel,
    ISwitchStateMessage,
    INameMessage,
    ISwitchCommandMessage
{
    /// <summary>
    /// Its source is kept in the model through the subscription set up in the constructor.
    /// </summary>
    public TagBindingViewModel STTBinding { get; set; }

    private Color _currentSwitchStateColor = Colors.Transparent;

    private Color _currentSwitchCommandColor = Colors.Transparent;

    /// <summary>
    /// Holds every persisted setting behind the wrapper properties, and GetModel hands it back.
    /// </summary>
    private readonly Dso01Faceplate _dso;

    public string STTSource
    {
        get => _dso.STTSource;
        set
        {
            _dso.STTSource = value;
            OnPropertyChanged(nameof(STTSource));
        }
    }

    public Color OnColor
    {
        get => _dso.OnColor;
        set
        {
            _dso.OnColor = value;
            OnPropertyChanged(nameof(OnColor));
        }
    }

    public Color OffColor
    {
        get => _dso.OffColor;
        set
        {
            _dso.OffColor = value;
            OnPropertyChanged(nameof(OffColor));
        }
    }

    public TagBindingViewModel CmdSetBinding { get; set; }

    public string CmdSetSource
    {
        get => _dso.CmdSetSource;
        set
        {
            _dso.CmdSetSource = value;
            OnPropertyChanged(nameof(CmdSetSource));
        }
    }

    private SwitchState _currentSwitchState;

    /// <summary>
    /// A change goes through SwitchStateProcess, so an equal value raises nothing and leaves the
    /// text and color as they are.
    /// </summary>
    public SwitchState CurrentSwitchState
    {
        get => _currentSwitchState;
        set
        {
            if (_currentSwitchState != value)
                SwitchStateProcess(value);
        }
    }

    /// <summary>
    /// The private setter is used by the process methods and the constructor. ResetState writes the
    /// backing field directly and so raises no notification.
    /// </summary>
    public Color CurrentSwitchStateColor
    {
        get => _currentSwitchStateColor;
        private set
        {
            _currentSwitchStateColor = value;
            OnPropertyChanged(nameof(CurrentSwitchStateColor));
        }
    }

    private SwitchCommand _currentSwitchCommand;

    public SwitchCommand CurrentSwitchCommand
    {
        get => _currentSwitchCommand;
        set
        {
            if (_currentSwitchCommand != value)
                SwitchCommandProcess(value);
        }
    }

    public Color CurrentSwitchCommandColor
    {
        get => _currentSwitchCommandColor;
        private set
        {
            _currentSwitchCommandColor = value;
            OnPropertyChanged(nameof(CurrentSwitchCommandColor));
        }
    }

    public SwitchMessagesViewModel CommandMessages { get; }

    public SwitchMessagesViewModel StateMessages { get; }

    public double ItemWidth
    {
        get => _dso.ItemSize.Width;
        set
        {
            _dso.ItemSize.Width = value;
            OnPropertyChanged(nameof(ItemWidth));
        }
    }

    public double ItemHeight
    {
        get => _dso.ItemSize.Height;
        set
        {
            _dso.ItemSize.Height = value;
            OnPropertyChanged(nameof(ItemHeight));
        }
    }

    public override bool IsDso01 => true;

    public ICommand SwitchViewCommand { get; private set; }

    public Dso01ViewModel(Dso01Faceplate dso, WeakEventsBus eventsBus)
        : base(dso, eventsBus)
    {
        // This must be assigned first, because the STTSource and CmdSetSource getters used just
        // below read from the model.
        _dso = dso ?? throw new ArgumentNullException("Dso01ViewModel argument dso is null.");
        // The binding starts from the stored source, and the callback writes any later source
        // change back into the model.
        STTBinding = new TagBindingViewModel(STTSource).Subscribe(source =>
        {
            STTSource = source;
        });
        CmdSetBinding = new TagBindingViewModel(CmdSetSource).Subscribe(source =>
        {
            CmdSetSource = source;
        });
        Title = $"{Name}/Dso";
        SwitchViewCommand = new ViewCommand(ExecuteSwitch, CanSwitch);
        // CAS mode is removed from the selectable modes for this faceplate.
        base.ModeItems.Remove(base.CASMode);
        CommandMessages = new SwitchMessagesViewModel("Команды управления", _dso.CommandMessages);
        StateMessages = new SwitchMessagesViewModel("Управление", _dso.StateMessages);
        // The CmdSet tag is also registered for writing because CmdSet writes to it. Read handlers
        // are attached only for bindings that have a source.
        if (BaseViewModel.UsedInViewer)
        {
            if (STTBinding.IsSet)
            {
                ServiceContext.DataAccessProvider.AddReadBinding(STTBinding.CurrentBinding);
                STTBinding.ValueReaded += STTReadedHandler;
            }
            if (CmdSetBinding.IsSet)
            {
                ServiceContext.DataAccessProvider.AddReadBinding(CmdSetBinding.CurrentBinding);
                ServiceContext.DataAccessProvider.AddWriteBinding(CmdSetBinding.CurrentBinding);
                CmdSetBinding.ValueReaded += CmdSetReadedHandler;
            }
        }
        else
        {
            // Both bindings are clamped to 1, which the code mappings treat as On. This matches
            // the On state set in the fields below, which bypasses the process methods, so the
            // colors and texts are set explicitly.
            STTBinding.SetClampValue(1);
            CmdSetBinding.SetClampValue(1);
            _currentSwitchState = SwitchState.On;
            CurrentSwitchStateColor = OnColor;
            _currentSwitchCommand = SwitchCommand.On;
            CurrentSwitchCommandColor = OnColor;
            base.CurrentCommandText = CommandMessages.OnMessage.Message;
            base.CurrentStateText = StateMessages.OnMessage.Message;
        }
        base.Variants = GetVariants();
        // Gives null if base.Variant matches neither entry.
        base.SelectedVariant = base.Variants.FirstOrDefault(variant => variant.Variant == base.Variant);
        // These run after the bindings exist. They do nothing outside the viewer or for an unset
        // binding.
        InitState();
        InitCommand();
    }

    private void SwitchStateProcess(SwitchState switchState)
    {
        // SetValue stores the value and notifies. Then the state text and color follow it. Enum
        // values other than Off and On leave the text and color unchanged.
        SetValue(ref _currentSwitchState, switchState, nameof(CurrentSwitchState));
        switch (switchState)
        {
            case SwitchState.Off:
                base.CurrentStateText = StateMessages.OffMessage.Message;
                CurrentSwitchStateColor = OffColor;
                break;
            case SwitchState.On:
                base.CurrentStateText = StateMessages.OnMessage.Message;
                CurrentSwitchStateColor = OnColor;
                break;
        }
    }

    private void SwitchCommandProcess(SwitchCommand switchCommand)
    {
        SetValue(ref _currentSwitchCommand, switchCommand, nameof(CurrentSwitchCommand));
        switch (switchCommand)
        {
            case SwitchCommand.Off:
                base.CurrentCommandText = CommandMessages.OffMessage.Message;
                CurrentSwitchCommandColor = OffColor;
                break;
            case SwitchCommand.On:
                base.CurrentCommandText = CommandMessages.OnMessage.Message;
                CurrentSwitchCommandColor = OnColor;
                break;
        }
    }

    /// <summary>
    /// Code 0 gives Off, and 1 gives On. Any other code falls to the initial Off, for example 5
    /// gives Off.
    /// </summary>
    private SwitchState SttProcessing(int sttCode)
    {
        var actionState = SwitchState.Off;
        switch (sttCode)
        {
            case 0:
                actionState = SwitchState.Off;
                break;
            case 1:
                actionState = SwitchState.On;
                break;
        }
        return actionState;
    }

    /// <summary>
    /// Same mapping as SttProcessing but for commands: 0 gives Off, 1 gives On, and anything else
    /// gives Off.
    /// </summary>
    private SwitchCommand CmdSetProcessing(int cmdCode)
    {
        var actionState = SwitchCommand.Off;
        switch (cmdCode)
        {
            case 0:
                actionState = SwitchCommand.Off;
                break;
            case 1:
                actionState = SwitchCommand.On;
                break;
        }
        return actionState;
    }

    protected override void InitState()
    {
        base.InitState();
        // This calls SwitchStateProcess directly, bypassing the setter's equality check, so the
        // text and color are applied even when the read state equals the current one. A failing
        // read or conversion is swallowed and leaves the state as it was.
        if (!BaseViewModel.UsedInViewer || !STTBinding.IsSet)
            return;
        try
        {
            var sttCode = STTBinding.ToInt();
            var state = SttProcessing(sttCode);
            SwitchStateProcess(state);
        }
        catch { }
    }

    protected override void InitCommand()
    {
        base.InitCommand();
        // This mirrors InitState for the command binding.
        if (!BaseViewModel.UsedInViewer || !CmdSetBinding.IsSet)
            return;
        try
        {
            var cmdSetCode = CmdSetBinding.ToInt();
            var command = CmdSetProcessing(cmdSetCode);
            SwitchCommandProcess(command);
        }
        catch { }
    }

    public void CmdSet(SwitchCommand switchCommand)
    {
        // The local command is updated first, so the faceplate shows it even when no tag is bound
        // and nothing gets written.
        CurrentSwitchCommand = switchCommand;
        if (!CmdSetBinding.IsSet)
            return;
        // The tag receives the enum's integer value, and the same value is logged.
        var cmd = (int) switchCommand;
        ServiceContext.DataAccessProvider.Write(CmdSetBinding.CurrentBinding, cmd);
        if (base.IsEnabledAlarmsLog)
            AddMessage(ControlCommandTypes.CurrentSwitchCommand, cmd, DateTime.Now.Ticks, CmdSetBinding);
    }

    public override void ResetState()
    {
        // The fields are assigned directly instead of through the setters, so these lines raise no
        // change notifications.
        base.ResetState();
        _currentSwitchState = SwitchState.On;
        _currentSwitchStateColor = OnColor;
        _currentSwitchCommand = SwitchCommand.On;
        _currentSwitchCommandColor = OnColor;
        _currentCommandText = CommandMessages.OnMessage.Message;
        _currentStateText = StateMessages.OnMessage.Message;
    }

    protected override void AddMessage(
        ControlCommandTypes controlCommandType,
        IComparable value,
        long tripTicks,
        TagBindingViewModel binding)
    {
        // The message gets the trip time and binding. Its action value is the raw value formatted
        // through the binding.
        var alarmItem = CreateBlankMessage(tripTicks, binding);
        alarmItem.ActionValue = binding.ToEUFormattedString(value);
        switch (controlCommandType)
        {
            case ControlCommandTypes.CurrentSwitchCommand:
                CommandMessages.MessageConfigure(alarmItem, (ISwitchCommandMessage)this);
                break;
            case ControlCommandTypes.SwitchState:
                StateMessages.MessageConfigure(alarmItem, (ISwitchStateMessage)this);
                break;
            // Any other type gets generic text, for example "SwitchState = 1" would read as
            // "<type> = <value>".
            default:
                alarmItem.SetDefault($"{controlCommandType} = {value}");
                break;
        }
        AmbientContext.AlarmStorageContext.Storage.Add(alarmItem);
    }

    public override string ToString() => "Dso 01";

    private void ExecuteSwitch()
    {
        // Outside the viewer, no change panel opens.
        if (!BaseViewModel.UsedInViewer)
            return;
        // Other change panels are closed first. The new panel subscribes to this view model's
        // PropertyChanged until it detaches.
        CloseAllChangePanels();
        base.Switch = new Dso01SwitchViewModel(this);
    }

    /// <summary>
    /// Switching is disabled while IsSwitchState is set.
    /// </summary>
    private bool CanSwitch() => !base.IsSwitchState;

    private void STTReadedHandler(object sender, Trainer.CustomEventArgs.ValueReadedEventArgs args)
    {
        try
        {
            var sttCode = args.ToInt();
            // The setter ignores an unchanged state, but the logging below still runs for every
            // reading while the alarm log is enabled. Conversion errors are swallowed, so the
            // reading is skipped.
            CurrentSwitchState = SttProcessing(sttCode);
            if (base.IsEnabledAlarmsLog)
                AddMessage(ControlCommandTypes.SwitchState, sttCode, args.Ticks, STTBinding);
        }
        catch { }
    }

    private void CmdSetReadedHandler(object sender, Trainer.CustomEventArgs.ValueReadedEventArgs args)
    {
        try
        {
            var cmdCode = args.ToInt();
            // Readings are not logged here, because commands are logged when CmdSet writes them.
            CurrentSwitchCommand = CmdSetProcessing(cmdCode);
        }
        catch { }
    }

    /// <summary>
    /// Variant numbers 1 and 2 match the design-time list, and the constructor's SelectedVariant
    /// lookup matches against them.
    /// </summary>
    public override List<VariantViewModel> GetVariants() =>
        [
            new VariantViewModel(1, "Обычный"),
            new VariantViewModel(2, "УПН")
        ];

    public override BaseControlProcess GetModel() => _dso;
}
