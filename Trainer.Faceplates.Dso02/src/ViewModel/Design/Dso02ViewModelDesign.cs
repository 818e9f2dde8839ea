/*
 * Supplies fixed sample data for the designer view of the faceplate. It sets a preset tag name,
 * description and title, two placeholder commands and the message sets. It also sets an empty mode
 * tag binding, an enabled mode with its matching state text, an already open mode panel, and font
 * settings for the button caption. Its properties mirror those of the runtime view model, so
 * designer bindings resolve without live data.
 */
using Trainer.Faceplates.Base.ViewModel.Design;
using DataAccess.CommonBinding.ViewModel.Design;
using System.Windows.Input;
using Shared.MvvmHelpers;
using Trainer.Model;
using System;
using System.Linq;
using System.Collections.Generic;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.Dso02.ViewModel.Design
{
    public sealed class Dso02ViewModelDesign : BaseControlProcessViewModelDesign
    {
        #region Object model properies
        public string ButtonText { get; set; }
        public System.Windows.Media.FontFamily FontFamilyName { get; set; }
        public double FontSize { get; set; }
        public System.Windows.FontWeight TextFontWeight { get; set; }
        public System.Windows.FontStyle TextFontStyle { get; set; }
        public TagBindingViewModelDesign ModeSwitchBinding { get; set; }
        #endregion

        public SwitchState CurrentSwitchState { get; set; }
        public SwitchMode CurrentSwitchMode { get; set; }
        public SwitchMessagesViewModelDesign ModeMessages { get; }
        public SwitchMessagesViewModelDesign StateMessages { get; }

        /// <summary>
        /// This is true here because the constructor always assigns a panel, so the designer shows
        /// the mode change panel open.
        /// </summary>
        public bool IsChangeSwitchModeState => ChangeSwitchMode != null;
        public SwitchViewModelDesign ChangeSwitchMode { get; set; }

        public override bool IsDso02 => true;

        public ICommand ChangeSwitchModeCommand { get; private set; }
        public ICommand SwitchViewCommand { get; private set; }
        public Dso02ViewModelDesign()
        {
            Name = "_1TIC8104_HH";
            Description = "ПАЗ Авар. Макс. Темп. конд. на вых. 2-линия";

            Title = Name + @"/Safe";

            ChangeSwitchModeCommand = ViewCommand.ClampCan;
            SwitchViewCommand = ViewCommand.ClampCan;

            IsModeChangable = false;

            ModeMessages = SwitchMessagesViewModelDesign.DsoModeMessages();
            StateMessages = SwitchMessagesViewModelDesign.Dso02StateMessages();

            ModeSwitchBinding = TagBindingViewModelDesign.Empty;
            CurrentSwitchState = SwitchState.OnOff;
            CurrentSwitchMode = SwitchMode.Enabled;
            // The state text is taken from the on message so it agrees with the OnOff state set
            // just above.
            CurrentStateText = StateMessages.OnMessage.Message;

            ChangeSwitchMode = new Dso02SwitchModeViewModelDesign();
            // The caption spans two lines, split by the platform newline.
            ButtonText = " СТОП " + Environment.NewLine + "1-Н-2.1";
            FontFamilyName = new System.Windows.Media.FontFamily("Arial");
            FontSize = 11;
            TextFontWeight = System.Windows.FontWeights.SemiBold;
            TextFontStyle = System.Windows.FontStyles.Normal;

            // Variants must be built before the lookup below. With Variant at 1, the lookup picks
            // the first entry; an unmatched value would leave SelectedVariant null.
            Variant = 1;
            Variants = GetVariants();
            SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);
        }
        public override string ToString()
        {
            return "Dso 02";
        }
        /// <summary>
        /// Returns a new list on each call, with variants numbered 1 and 2, the same pair the
        /// runtime view model offers.
        /// </summary>
        public override List<VariantViewModel> GetVariants()
        {
            return new List<VariantViewModel>
            {
                new VariantViewModel(1, "Обычный"),
                new VariantViewModel(2, "УПН")
            };
        }
    }
}
