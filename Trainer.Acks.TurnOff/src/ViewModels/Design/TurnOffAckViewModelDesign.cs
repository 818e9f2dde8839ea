/*
 * Supplies fixed sample data for design-time previews of the turn-off acknowledgement, with names,
 * an empty tag binding, message settings and codes 1 for turn-off and 0 for turn-on.
 * TurnOffCommand is the current command, and both command properties hold ViewCommand.ClampCan, so
 * nothing here writes to a tag. It mirrors most of the runtime view model's bindable members so
 * that view bindings can resolve.
 */
using System.Windows.Input;
using DataAccess.CommonBinding.ViewModel.Design;
using Shared.MvvmHelpers;
using Trainer.Alarm.Storage;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Model;
using Trainer.Acks.Base.ViewModels.Design;

namespace Trainer.Acks.TurnOff.ViewModels.Design
{
    public sealed class TurnOffAckViewModelDesign : AckBaseViewModelDesign, ISwitchCommandMessage, INameMessage
    {
        #region properties
        public TagBindingViewModelDesign TurnOffBinding { get; set; }

        public int TurnOffCode { get; set; }

        public int TurnOnCode { get; set; }

        public SwitchCommand CurrentSwitchCommand { get; set; }

        public SwitchMessagesViewModelDesign TurnOffMessages { get; }

        public override bool IsNone => false;

        public override bool IsTurnOffAck => true;
        #endregion properties

        #region constructors
        public TurnOffAckViewModelDesign()
        {
            Name = "Paz Reset";
            Description = "Paz Reset";

            TurnOffBinding = new TagBindingViewModelDesign(string.Empty);
            TurnOffCommand = ViewCommand.ClampCan;
            TurnOnCommand = ViewCommand.ClampCan;
            TurnOffMessages = SwitchMessagesViewModelDesign.TurnOnOffCommandMessages();

            // With TurnOffCode 1 and TurnOnCode 0, the preview shows the state in which turn-off
            // has just been sent.
            CurrentSwitchCommand = SwitchCommand.TurnOffCommand;
            TurnOffCode = 1;
            TurnOnCode = 0;
        }
        #endregion constructors

        #region commands
        public ICommand TurnOffCommand { get; private set; }
        public ICommand TurnOnCommand { get; private set; }
        #endregion commands

        /// <summary>
        /// Explicit implementations forward to the base Name and Description, so INameMessage
        /// consumers see the same text as the view.
        /// </summary>
        string INameMessage.Name => Name;

        string INameMessage.Description => Description;
    }
}
