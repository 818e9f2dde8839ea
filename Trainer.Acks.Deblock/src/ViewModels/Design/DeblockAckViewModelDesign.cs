/*
 * Design-time counterpart of the deblock acknowledgement view model that supplies fixed sample
 * values for the designer. It has no data access, message logging or state logic; its properties
 * are plain auto-properties set once in the constructor.
 */
using System.Windows.Input;
using Trainer.Acks.Base.ViewModels.Design;
using DataAccess.CommonBinding.ViewModel.Design;
using Trainer.Model;
using Trainer.Faceplates.MessageInfo.ViewModel.Design;
using Trainer.Faceplates.MessageInfo.Interfaces;

namespace Trainer.Acks.Deblock.ViewModels.Design
{
    public sealed class DeblockAckViewModelDesign : AckBaseViewModelDesign, INameMessage
    {
        public TagBindingViewModelDesign DeblockBinding { get; set; }

        public int DeblockCode { get; set; }
        public SwitchCommand CurrentSwitchCommand { get; set; }
        public MessageViewInfoViewModelDesign DeblockMessage { get; }

        public override bool IsNone => false;

        public override bool IsDeblockAck => true;

        public ICommand DeblockCommand { get; private set; }
        /// <summary>
        /// Sample state: the name and description are "Paz Reset", the binding is empty, the code
        /// is 1 and the switch shows On.
        /// </summary>
        public DeblockAckViewModelDesign()
        {
            Name = "Paz Reset";
            Description = "Paz Reset";
            DeblockBinding = new TagBindingViewModelDesign(string.Empty);
            // Uses the shared ClampCan command instead of a real deblock action.
            DeblockCommand = Shared.MvvmHelpers.ViewCommand.ClampCan;
            DeblockMessage = new MessageViewInfoViewModelDesign("Деблокировка", "Деблокировка");
            CurrentSwitchCommand = SwitchCommand.On;
            DeblockCode = 1;
        }
        string INameMessage.Name => Name;
        string INameMessage.Description => Description;
    }
}
