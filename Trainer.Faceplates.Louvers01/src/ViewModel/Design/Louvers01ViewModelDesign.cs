/*
 * Supplies fixed sample data for the louvers faceplate so that a designer shows a filled-in view
 * without live tags. The constructor sets a name, a description, item sizes, state and command
 * colors, a manual/auto mode list and 0–100 % scales for PV and MV. MV also gets a random value.
 * State colors are assigned before CurrentStateColor because that property copies one of them. The
 * variant list is built last, and the selected variant is looked up from it by number.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.CommonBinding.ViewModel.Design;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.Base.ViewModel.Design;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Faceplates.MessageInfo.ViewModel.Design;
using Trainer.Model;
using Trainer.Model.ViewModel;
using Trainer.Model.Valves;
using Trainer.Pcs7Trends.ViewModel;

namespace Trainer.Faceplates.Louvers01.ViewModel.Design
{
    /// <summary>
    /// Design-time counterpart of Louvers01ViewModel, exposing the same bindable property names
    /// with plain settable values.
    /// </summary>
    public sealed class Louvers01ViewModelDesign  : BaseControlProcessViewModelDesign
    {
        public override bool IsAllowedTrendsPage => true;

        public TagBindingViewModelDesign STTBinding { get; set; }

        public Color ClosedColor { get; set; }
        public Color IntermediateColor { get; set; }
        public Color OpenedColor { get; set; }

        public TagBindingViewModelDesign CmdSetBinding { get; set; }

        public TagBindingViewModelDesign AlarmBinding { get; set; }

        public ValveStates CurrentState { get; set; }
        public Color CurrentStateColor { get; set; }

        public ModeMessagesViewModelDesign ModeMessages { get; }
        public ValveCommandMessagesViewModelDesign ValveCommandMessages { get; }
        public ValveStateMessagesViewModelDesign StateMessages { get; }
        public MessageViewInfoViewModelDesign SetMVMessage { get; }

        public double ItemWidth { get; set; }
        public double ItemHeight { get; set; }
        public override bool IsLouvers01 => true;


        /// <summary>
        /// Statement order matters here: Title reads Name, and CurrentStateColor reads
        /// IntermediateColor, so both sources must be assigned first.
        /// </summary>
        public Louvers01ViewModelDesign()
        {
            ItemWidth = 130;
            ItemHeight = 55;

            Name = "1GV608";
            Description = "Нижние жалюзи 1АВО2/C";
            // With the name above, the title becomes "1GV608/Vlr".
            Title = Name + "/Vlr";

            ModeMessages = new ModeMessagesViewModelDesign();
            ValveCommandMessages = new ValveCommandMessagesViewModelDesign();
            StateMessages = new ValveStateMessagesViewModelDesign();
            SetMVMessage = new MessageViewInfoViewModelDesign("Изменение процента открытия", "Процент открытия - {MV}");

            // The existing PV scale is adjusted in place: format F0 shows whole numbers, and the
            // maximum is capped at 100 %.
            PVBinding.Scale.Format = "F0";
            PVBinding.Scale.MeasureUnit = "%";
            PVBinding.Scale.Maximum = 100;

            // The MV binding has an empty source, so it refers to no tag. Only its random Value
            // and its 0–100 % scale are shown.
            MVBinding = new TagBindingViewModelDesign(string.Empty)
            {
                Value = RandomValue.GetValue(),
                Scale = new ValueScaleViewModel(new ValueScale
                {
                    Format = "F0",
                    MeasureUnit = "%",
                    Maximum = 100.0,
                    Minimum = 0.0
                })
            };

            STTBinding = TagBindingViewModelDesign.Empty;
            CmdSetBinding = TagBindingViewModelDesign.Empty;
            AlarmBinding = TagBindingViewModelDesign.Empty;

            ClosedColor = Colors.Gray;
            IntermediateColor = Colors.Yellow;
            OpenedColor = Colors.Green;

            OpenCommandColor = Colors.Green;
            StopCommandColor = Colors.Yellow;
            CloseCommandColor = Colors.Gray;

            // Intermediate is chosen so that the preview shows the middle state and its yellow
            // color rather than an end position.
            CurrentState = ValveStates.Intermediate;
            CurrentStateColor = IntermediateColor;

            CurrentCommand = ValveCommands.Open;

            // Codes 0 and 1 tell the two modes apart. The runtime view model writes Code to the
            // mode tag when a mode is selected.
            MANMode = new TextDiscreteState
            {
                IsEnabled = true,
                Text = "Ручной",
                Code = 0
            }.ViewModel;

            AUTOMode = new TextDiscreteState
            {
                IsEnabled = true,
                Text = "Авт.(ПИД)",
                Code = 1
            }.ViewModel;

            // The selection is the same instance that is placed in ModeItems, so a list bound to
            // ModeItems highlights it.
            SelectedMode = MANMode;

            ModeItems = new List<TextDiscreteStateViewModel> { MANMode, AUTOMode };

            MaxPercentageStepInChangeValuePanel = 5;
            IsPercentageChangeValuePanel = false;

            HasBlockCommand = false;

            Variant = 1;
            Variants = GetVariants();
            // Picks the entry numbered 1 from the list below. The result would be null if no
            // variant carried that number.
            SelectedVariant = Variants.FirstOrDefault((variant) => variant.Variant == Variant);
        }

        public override string ToString()
        {
            return "Louvers 01";
        }

        #region Variant
        /// <summary>
        /// Two variants, numbered 1 and 2. The number is what Variant and SelectedVariant are
        /// matched on.
        /// </summary>
        public override List<VariantViewModel> GetVariants()
            => new List<VariantViewModel>
            {
                new VariantViewModel(1, "Обычный"),
                new VariantViewModel(2, "УПН")
            };
        #endregion
    }
}
