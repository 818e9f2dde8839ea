/*
 * View model for an acknowledgement that releases a block by writing a configured code to a bound
 * tag. DeblockSource and DeblockCode pass straight through to the wrapped DeblockAck. In the
 * viewer, the constructor registers read and write bindings for the tag and listens for read
 * values. Each value read is compared with DeblockCode to set CurrentSwitchCommand to On or Off.
 * DeblockCommand can run only while the state is Off; running it writes the code, logs a message
 * if logging is enabled, and closes the view.
 */
using DataAccess.CommonBinding.ViewModel;
using System;
using System.Windows.Input;
using Trainer.Acks.Base;
using Trainer.Acks.Base.ViewModels;
using Trainer.Alarm.Storage;
using Trainer.CustomEventArgs;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Helpers;
using Trainer.Model;
using Trainer.Model.ViewModel;
using DataAccess.Service;
using Trainer.Faceplates.MessageInfo.Interfaces;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Acks.Deblock.ViewModels
{
    public sealed class DeblockAckViewModel : AckBaseViewModel, ISetValueMessage, INameMessage
    {
        /// <summary>
        /// Backing model; DeblockSource and DeblockCode read and write it directly, so it must be
        /// assigned before either property is used.
        /// </summary>
        readonly DeblockAck _baseModel;

        /// <summary>
        /// Built from DeblockSource in the constructor; its subscription copies any source the
        /// binding reports back into DeblockSource.
        /// </summary>
        public TagBindingViewModel DeblockBinding { get; set; }

        public string DeblockSource
        {
            get => _baseModel.DeblockSource;
            set
            {
                _baseModel.DeblockSource = value;
                OnPropertyChanged(nameof(_baseModel.DeblockSource));
            }
        }
        public int DeblockCode
        {
            get => _baseModel.DeblockCode;
            set
            {
                _baseModel.DeblockCode = value;
                OnPropertyChanged(nameof(_baseModel.DeblockCode));
            }
        }

        /// <summary>
        /// Starts Off, which leaves DeblockCommand executable until a read or a write turns it On.
        /// </summary>
        private SwitchCommand _currentSwitchCommand = SwitchCommand.Off;
        public SwitchCommand CurrentSwitchCommand
        {
            get => _currentSwitchCommand;
            set
            {
                // Only a real change reaches SwitchDeblockCommand, which raises the change
                // notification through SetValue.
                if (_currentSwitchCommand != value)
                {
                    SwitchDeblockCommand(value);
                }
            }
        }
        public MessageViewInfoViewModel DeblockMessage { get; }

        public override bool IsNone => false;

        public override bool IsDeblockAck => true;

        public ICommand DeblockCommand { get; private set; }
        public DeblockAckViewModel(DeblockAck baseModel, WeakEventsBus eventsBus) : base(baseModel, eventsBus)
        {
            // Assigned first because the following steps read DeblockSource, DeblockCode and
            // DeblockMessage from the model.
            _baseModel = baseModel ?? throw new ArgumentNullException($"DeblockAckViewModel argument {nameof(baseModel)} is null.");

            DeblockBinding = new TagBindingViewModel(DeblockSource)
                .Subscribe((source) => DeblockSource = source);

            DeblockCommand = new Shared.MvvmHelpers.ViewCommand(Deblock, CanDeblock);

            DeblockMessage = new MessageViewInfoViewModel("Деблокировка", _baseModel.DeblockMessage);
            if (BaseViewModel.UsedInViewer)
            {
                // The tag is registered for reading and writing, and the handler is attached, only
                // when a source is configured.
                if (DeblockBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(DeblockBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(DeblockBinding.CurrentBinding);
                    DeblockBinding.ValueReaded += DeblockReadedHandler;
                }
            }
            else
            {
                // Outside the viewer there is no live tag, so the binding is clamped to the
                // configured code.
                DeblockBinding.SetClampValue(DeblockCode);
                CurrentSwitchCommand = SwitchCommand.Off;
            }

            // Runs after the bindings are registered so the current tag value can set the initial
            // state.
            InitCommand();
        }

        private void InitCommand()
        {
            if (BaseViewModel.UsedInViewer && DeblockBinding.IsSet)
            {
                try
                {
                    // Example: tag reads 3 and DeblockCode is 3, so the state is On and the
                    // command is disabled. If conversion throws, the exception is swallowed and
                    // the state stays as it was.
                    if (DeblockBinding.ToInt() == DeblockCode)
                    {
                        SwitchDeblockCommand(SwitchCommand.On);
                    }
                    else
                    {
                        SwitchDeblockCommand(SwitchCommand.Off);
                    }
                }
                catch (Exception) { }
            }
        }
        private void SwitchDeblockCommand(SwitchCommand processingCommand)
        {
            SetValue(ref _currentSwitchCommand, processingCommand, nameof(CurrentSwitchCommand));
        }

        /// <summary>
        /// Maps a read value to a state: equal to DeblockCode gives On, and any other value gives
        /// Off.
        /// </summary>
        private SwitchCommand DeblockProcessing(int cmdCode)
        {
            if (cmdCode == DeblockCode)
            {
                return SwitchCommand.On;
            }
            return SwitchCommand.Off;
        }

        public override void ResetState()
        {
            base.ResetState();
            // Resetting returns the state to Off, which lets CanDeblock allow the command again.
            SwitchDeblockCommand(SwitchCommand.Off);
        }

        /// <summary>
        /// The state is set first. Writing to the tag and logging happen only for On with a
        /// configured binding, so Off only changes local state.
        /// </summary>
        void WriteCommand(SwitchCommand command)
        {
            CurrentSwitchCommand = command;
            if (DeblockBinding.IsSet && command == SwitchCommand.On)
            {
                ServiceContext.DataAccessProvider.Write(DeblockBinding.CurrentBinding, DeblockCode);
                if (IsEnabledMessagesLog)
                {
                    AddMessage(AckTypes.Setter, DeblockCode, DateTime.Now.Ticks, DeblockBinding);
                }
            }
        }

        private void AddMessage(AckTypes ackType, IComparable value, long tripTicks, TagBindingViewModel binding)
        {
            var message = CreateBlankMessage(tripTicks, binding);
            message.ActionValue = binding.ToEUFormattedString(value);
            // Setter messages are filled in by DeblockMessage. Any other type gets the default
            // text "type = value".
            if (ackType == AckTypes.Setter)
            {
                DeblockMessage.MessageConfigure(message, this, binding);
            }
            else
            {
                message.SetDefault($"{ackType} = {value}");
            }
            // The message goes into the shared alarm storage that AmbientContext exposes.
            AmbientContext.AlarmStorageContext.Storage.Add(message);
        }
        public TagBindingViewModel GetBindingByTemplate(string template)
        {
            // Only the exact template "{Deblock}" resolves. Anything else returns null.
            if (template == "{Deblock}")
            {
                return DeblockBinding;
            }
            return null;
        }
        public override string ToString()
        {
            return "Paz Reset";
        }
        private void Deblock()
        {
            // Does nothing outside the viewer. In the viewer it writes On and then raises Close if
            // a handler is attached.
            if (BaseViewModel.UsedInViewer)
            {
                WriteCommand(SwitchCommand.On);
                Close?.Invoke();
            }
        }
        private Boolean CanDeblock()
        {
            return CurrentSwitchCommand == SwitchCommand.Off;
        }

        private void DeblockReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                // Conversion errors are swallowed, so a value that cannot be read leaves the
                // current state unchanged.
                var readedValue = args.ToInt();
                CurrentSwitchCommand = DeblockProcessing(readedValue);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Explicit interface members that expose the base Name and Description.
        /// </summary>
        string INameMessage.Name => Name;
        string INameMessage.Description => Description;
    }
}
