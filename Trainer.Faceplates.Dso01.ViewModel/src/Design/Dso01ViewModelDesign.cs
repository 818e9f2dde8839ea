using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using DataAccess.CommonBinding.ViewModel.Design;
using Shared.MvvmHelpers;
using Trainer.Faceplates.Base.ViewModel.Design;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Model;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.Dso01.ViewModel.Design;

public sealed class Dso01ViewModelDesign : BaseControlProcessViewModelDesign
{
    public TagBindingViewModelDesign STTBinding { get; set; }

    public Color OnColor { get; set; }

    public Color OffColor { get; set; }

    public TagBindingViewModelDesign CmdSetBinding { get; set; }

    public SwitchState CurrentSwitchState { get; set; }

    public Color CurrentSwitchStateColor { get; set; }

    public SwitchCommand CurrentSwitchCommand { get; set; }

    public Color CurrentSwitchCommandColor { get; set; }

    public SwitchMessagesViewModelDesign CommandMessages { get; }

    public SwitchMessagesViewModelDesign StateMessages { get; }

    public double ItemWidth { get; set; }

    public double ItemHeight { get; set; }

    public override bool IsDso01 => true;

    public ICommand SwitchViewCommand { get; private set; }

    public Dso01ViewModelDesign()
    {
        // Plain fixed values set in place of the model-backed item size that the runtime view
        // model reads from its faceplate.
        ItemWidth = 90.0;
        ItemHeight = 85.0;
        Name = "38604_FS";
        Description = "Искровой розжиг. Горелка 4";
        Title = $"{Name}/Dso";
        SwitchViewCommand = ViewCommand.ClampCan;
        IsModeChangable = false;
        // Both message sets must be assigned before the text assignments below, which read their
        // OnMessage entries.
        CommandMessages = SwitchMessagesViewModelDesign.DsoCommandMessages();
        StateMessages = SwitchMessagesViewModelDesign.Dso01StateMessages();
        STTBinding = TagBindingViewModelDesign.Empty;
        CmdSetBinding = TagBindingViewModelDesign.Empty;
        // The colors are assigned before the current-state colors, which copy OnColor. Swapping
        // the order would copy the default color instead.
        OnColor = Colors.Green;
        OffColor = Colors.Gray;
        CurrentSwitchState = SwitchState.On;
        CurrentSwitchStateColor = OnColor;
        CurrentSwitchCommand = SwitchCommand.On;
        CurrentSwitchCommandColor = OnColor;
        CurrentCommandText = CommandMessages.OnMessage.Message;
        CurrentStateText = StateMessages.OnMessage.Message;
        Variant = 1;
        Variants = GetVariants();
        // Variant is 1, so this picks the first entry of the list. FirstOrDefault would give null
        // if no entry matched.
        SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);
    }

    public override string ToString() => "Dso 01";

    public override List<VariantViewModel> GetVariants() =>
        [
            new VariantViewModel(1, "Обычный"),
            new VariantViewModel(2, "УПН")
        ];
}
