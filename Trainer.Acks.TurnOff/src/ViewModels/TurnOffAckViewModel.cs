/*
 * Wraps a TurnOffAck model as an acknowledgement that sets one tag to either an integer turn-off
 * code or a turn-on code. The constructor builds the tag binding from the model's source, creates
 * the two commands and the message settings, and then either registers the binding for live reads
 * and writes in the viewer or, outside it, clamps the binding to the turn-off code.
 * CurrentSwitchCommand records which code was last read or written. CanTurnOff and CanTurnOn
 * enable the command opposite to it. A command writes the matching code, may log a message to
 * alarm storage, and then invokes Close.
 */
using System;
using System.Windows.Input;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using Shared.MvvmHelpers;
using Trainer.Acks.TurnOff;
using Trainer.Acks.Base;
using Trainer.Alarm.Storage;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Helpers;
using Trainer.Model;
using Trainer.Model.ViewModel;
using Trainer.Acks.Base.ViewModels;
using Trainer.CustomEventArgs;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Acks.TurnOff.ViewModels
{
    public sealed class TurnOffAckViewModel : AckBaseViewModel, ISwitchCommandMessage, INameMessage
    {
        #region fields
        /// <summary>
        /// Holds the source and both codes. The properties read from it and write through to it.
        /// </summary>
        private readonly global::Trainer.Acks.Base.TurnOffAck _baseModel;
        /// <summary>
        /// Starts as TurnOnCommand, so turn-off stays enabled until a read, a write or the
        /// constructor changes it.
        /// </summary>
        private SwitchCommand _currentSwitchCommand = SwitchCommand.TurnOnCommand;
        #endregion fields

        #region properties
        public global::DataAccess.CommonBinding.ViewModel.TagBindingViewModel TurnOffBinding { get; set; }

        /// <summary>
        /// The binding's Subscribe callback at construction calls this setter, so binding edits
        /// reach the model.
        /// </summary>
        public string TurnOffSource
        {
            get => _baseModel.TurnOffSource;
            set
            {
                _baseModel.TurnOffSource = value;
                OnPropertyChanged("TurnOffSource");
            }
        }

        public int TurnOffCode
        {
            get => _baseModel.TurnOffCode;
            set { _baseModel.TurnOffCode = value;
                OnPropertyChanged("TurnOffCode");
            }
        }

        public int TurnOnCode
        {
            get => _baseModel.TurnOnCode;
            set { _baseModel.TurnOnCode = value;
                OnPropertyChanged("TurnOnCode");
            }
        }

        /// <summary>
        /// Acts only on a real change and stores the value through SwitchTurnOffCommand, which
        /// calls SetValue under the name CurrentSwitchCommand.
        /// </summary>
        public SwitchCommand CurrentSwitchCommand
        {
            get => _currentSwitchCommand;
            set
            {
                if (_currentSwitchCommand != value)
                {
                    SwitchTurnOffCommand(value);
                }
            }
        }

        public SwitchMessagesViewModel TurnOffMessages { get; }

        public override bool IsNone => false;

        public override bool IsTurnOffAck => true;
        #endregion properties

        #region constructor
        public TurnOffAckViewModel(global::Trainer.Acks.Base.TurnOffAck baseModel,
                                   WeakEventsBus eventsBus) : base(baseModel, eventsBus)
        {
            _baseModel = baseModel ?? throw new ArgumentNullException(
                $"{nameof(TurnOffAckViewModel)} argument {nameof(baseModel)} is null.");

            // The binding starts from the model's stored source. Its subscription writes any
            // change back through TurnOffSource.
            TurnOffBinding = new TagBindingViewModel(TurnOffSource).Subscribe(source => TurnOffSource = source);
            TurnOffCommand = new ViewCommand(TurnOff, CanTurnOff);
            TurnOnCommand = new ViewCommand(TurnOn, CanTurnOn);
            TurnOffMessages = new SwitchMessagesViewModel("Отключение", _baseModel.TurnOffMessages);

            // In the viewer, the binding is registered for read and write and hooked to value
            // reads only when it is set. WriteCommand also skips the write when it is not set.
            if (BaseViewModel.UsedInViewer)
            {
                if (TurnOffBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(TurnOffBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(TurnOffBinding.CurrentBinding);
                    TurnOffBinding.ValueReaded += TurnOffReadedHandler;
                }
            }
            else
            {
                // Outside the viewer, the binding is clamped to TurnOffCode, for example 1, and
                // the state moves from the initial TurnOnCommand to TurnOffCommand, which enables
                // turn-on.
                TurnOffBinding.SetClampValue(TurnOffCode);
                CurrentSwitchCommand = SwitchCommand.TurnOffCommand;
            }

            // Runs after registration so the state matches the tag's current value. Outside the
            // viewer it does nothing.
            InitCommand();
        }

        /// <summary>
        /// A value equal to TurnOnCode gives TurnOnCommand and one equal to TurnOffCode gives
        /// TurnOffCommand. Any other value, or a failed conversion, leaves the state as it is. If
        /// both codes are equal, the turn-on branch wins.
        /// </summary>
        private void InitCommand()
        {
            if (BaseViewModel.UsedInViewer && TurnOffBinding.IsSet)
            {
                try
                {
                    var value = TurnOffBinding.ToInt();
                    if (value == TurnOnCode)
                    {
                        SwitchTurnOffCommand(SwitchCommand.TurnOnCommand);
                    }
                    else if (value == TurnOffCode)
                    {
                        SwitchTurnOffCommand(SwitchCommand.TurnOffCommand);
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }

        private void SwitchTurnOffCommand(SwitchCommand processingCommand)
        {
            SetValue(ref _currentSwitchCommand, processingCommand, nameof(CurrentSwitchCommand));
        }

        /// <summary>
        /// Unlike InitCommand, this maps unknown codes to TurnOnCommand. With TurnOnCode 0 and
        /// TurnOffCode 1, a read of 5 gives TurnOnCommand and enables turn-off.
        /// </summary>
        private SwitchCommand TurnOffProcessing(int cmdCode)
        {
            if (cmdCode == TurnOnCode)
            {
                return SwitchCommand.TurnOnCommand;
            }
            else if (cmdCode == TurnOffCode)
            {
                return SwitchCommand.TurnOffCommand;
            }
            return SwitchCommand.TurnOnCommand;
        }
        #endregion constructor

        #region methods
        /// <summary>
        /// After the base reset, the state returns to TurnOnCommand, the same as the field's
        /// starting value.
        /// </summary>
        public override void ResetState()
        {
            base.ResetState();
            SwitchTurnOffCommand(SwitchCommand.TurnOnCommand);
        }

        /// <summary>
        /// The state is set before the IsSet check, so command availability flips even when no tag
        /// is written. The code that is written matches the command, and the message, if enabled,
        /// is stamped with DateTime.Now.Ticks.
        /// </summary>
        private void WriteCommand(SwitchCommand command)
        {
            CurrentSwitchCommand = command;
            if (TurnOffBinding.IsSet)
            {
                if (command == SwitchCommand.TurnOffCommand)
                {
                    ServiceContext.DataAccessProvider.Write(TurnOffBinding.CurrentBinding, TurnOffCode);
                    if (IsEnabledMessagesLog)
                    {
                        AddMessage(AckTypes.CommonAckMessage, TurnOffCode, DateTime.Now.Ticks, TurnOffBinding);
                    }
                }
                else if (command == SwitchCommand.TurnOnCommand)
                {
                    ServiceContext.DataAccessProvider.Write(TurnOffBinding.CurrentBinding, TurnOnCode);
                    if (IsEnabledMessagesLog)
                    {
                        AddMessage(AckTypes.CommonAckMessage, TurnOnCode, DateTime.Now.Ticks, TurnOffBinding);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the message from a blank one with the tick time and binding, and formats the
        /// value with ToEUFormattedString. Common acknowledgements take their text from
        /// TurnOffMessages, and other types get default text such as "CommonAckMessage = 1". Within
        /// this class the only caller passes CommonAckMessage.
        /// </summary>
        private void AddMessage(AckTypes ackType, IComparable value, long tripTicks, TagBindingViewModel binding)
        {
            var message = CreateBlankMessage(tripTicks, binding);
            message.ActionValue = binding.ToEUFormattedString(value);
            if (ackType == AckTypes.CommonAckMessage)
            {
                TurnOffMessages.MessageConfigure(message, this);
            }
            else
            {
                message.SetDefault($"{ackType} = {value}");
            }
            AmbientContext.AlarmStorageContext.Storage.Add(message);
        }

        public override string ToString() => $"Paz On/Off";
        #endregion methods

        #region commands

        /// <summary>
        /// Outside the viewer it writes nothing and does not close. Close runs only after the
        /// write.
        /// </summary>
        private void TurnOff()
        {
            if (BaseViewModel.UsedInViewer)
            {
                WriteCommand(SwitchCommand.TurnOffCommand);
                Close?.Invoke();
            }
        }

        /// <summary>
        /// Turn-off is available only while the current command is TurnOnCommand.
        /// </summary>
        private bool CanTurnOff()
        {
            return CurrentSwitchCommand == SwitchCommand.TurnOnCommand;
        }

        private void TurnOn()
        {
            if (BaseViewModel.UsedInViewer)
            {
                WriteCommand(SwitchCommand.TurnOnCommand);
                Close?.Invoke();
            }
        }

        /// <summary>
        /// Turn-on is available only while the current command is TurnOffCommand.
        /// </summary>
        private bool CanTurnOn()
        {
            return CurrentSwitchCommand == SwitchCommand.TurnOffCommand;
        }

        public ICommand TurnOffCommand { get; private set; }
        public ICommand TurnOnCommand { get; private set; }

        /// <summary>
        /// Each value read from the tag goes through TurnOffProcessing. A conversion failure is
        /// swallowed, so the state stays unchanged.
        /// </summary>
        private void TurnOffReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                var value = args.ToInt();
                CurrentSwitchCommand = TurnOffProcessing(value);
            }
            catch
            {
                // ignored
            }
        }
        #endregion commands

        /// <summary>
        /// Forwards to the base Name and Description for INameMessage consumers.
        /// </summary>
        string INameMessage.Name => Name;

        string INameMessage.Description => Description;
    }
}
