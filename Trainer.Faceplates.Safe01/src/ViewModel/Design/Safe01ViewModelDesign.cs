/*
 * Supplies fixed sample data for a Safe01 faceplate at design time, with bindable members that
 * mirror Safe01ViewModel so views can be laid out against them. The constructor fills in the name,
 * description, title, message sets, empty tag bindings and an active, enabled state, then selects
 * variant 1 from the list GetVariants builds. Both commands are ViewCommand.ClampCan instead of
 * real handlers. ChangeSwitchMode starts as null, so the mode panel is hidden. NoSwitch starts
 * filled, so the deblock panel is shown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Trainer.Faceplates.Base.ViewModel.Design;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Faceplates.MessageInfo.ViewModel.Design;
using Trainer.Model;
using Trainer.Model.ViewModel;
using DataAccess.CommonBinding.ViewModel.Design;
using Shared.MvvmHelpers;

namespace Trainer.Faceplates.Safe01.ViewModel.Design
{
    public sealed class Safe01ViewModelDesign : BaseControlProcessViewModelDesign
    {
        public TagBindingViewModelDesign STTBinding { get; set; }

        public TagBindingViewModelDesign CmdSetBinding { get; set; }

        public TagBindingViewModelDesign ModeSwitchBinding { get; set; }

        public SwitchState CurrentSwitchState { get; set; }

        public SwitchMode CurrentSwitchMode { get; set; }

        public bool IsImitationMode => true;

        public SwitchMessagesViewModelDesign ModeMessages { get; }

        public SwitchMessagesViewModelDesign DeblockAccessMessages { get; }

        public MessageViewInfoViewModelDesign DeblockMessage { get; }

        public SwitchMessagesViewModelDesign ImitationMessages { get; }

        /// <summary>
        /// This is true only when ChangeSwitchMode is assigned. With its default of null, the
        /// mode-change panel does not appear in the designer.
        /// </summary>
        public bool IsChangeSwitchModeState => ChangeSwitchMode != null;

        public SwitchViewModelDesign ChangeSwitchMode { get; set; } = null;

        public bool IsNoSwitchState => NoSwitch != null;

        public override bool IsSafe01 => true;

        public ICommand ChangeSwitchModeCommand { get; private set; }

        public ICommand DeblockCommand { get; private set; }

        /// <summary>
        /// Because this starts as a panel instance, IsNoSwitchState is true at design time, so
        /// views bound to it render the deblock panel.
        /// </summary>
        public NoSwitchViewModelDesign NoSwitch { get; set; } = new NoSwitchViewModelDesign()
        {
            ButtonText = "Деблокировать"
        };

        public Safe01ViewModelDesign()
        {
            Name = "_1TIC8104_HH";
            Description = "ПАЗ Авар. Макс. Темп. конд. на вых. 2-линия";
            // Name must be set first. With the name above, the title reads "_1TIC8104_HH/Safe".
            Title = Name + "/Safe";

            ChangeSwitchModeCommand = ViewCommand.ClampCan;
            DeblockCommand = ViewCommand.ClampCan;
            IsModeChangable = false;
            ModeMessages = SwitchMessagesViewModelDesign.SafeModeMessages();
            DeblockAccessMessages = SwitchMessagesViewModelDesign.DeblockAccessMessages();
            DeblockMessage = new MessageViewInfoViewModelDesign("Имитация", "Деблокировать");
            ImitationMessages = SwitchMessagesViewModelDesign.SwitchImitationMessages();

            STTBinding = TagBindingViewModelDesign.Empty;
            CmdSetBinding = TagBindingViewModelDesign.Empty;
            ModeSwitchBinding = TagBindingViewModelDesign.Empty;

            CurrentSwitchState = SwitchState.IsActive;
            CurrentSwitchMode = SwitchMode.Enabled;

            // The OnMessage text goes with the IsActive state set above, which is the same pairing
            // the runtime SwitchStateProcess uses.
            CurrentStateText = DeblockAccessMessages.OnMessage.Message;

            Variant = 1;
            Variants = GetVariants();
            // Variant must be assigned before this lookup. If no variant matched (for example
            // Variant = 3), FirstOrDefault would return null.
            SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);
        }

        public override string ToString()
        {
            return "Safe 01";
        }

        /// <summary>
        /// Builds the same two variants, numbered 1 and 2, as Safe01ViewModel.GetVariants, so
        /// variant numbers agree between design and runtime.
        /// </summary>
        public override List<VariantViewModel> GetVariants()
        {
            return new List<VariantViewModel>()
            {
                new VariantViewModel(1, "Обычный"),
                new VariantViewModel(2, "УПН")
            };
        }
    }
}
