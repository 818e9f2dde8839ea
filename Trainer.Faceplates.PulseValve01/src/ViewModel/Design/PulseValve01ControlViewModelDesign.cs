/*
 * Design-time view model for a pulse valve faceplate that fills every property with fixed sample
 * data. Everything is set in the constructor, and several steps depend on earlier ones. Title is
 * built from Name. CurrentStateColor copies a colour assigned just before it. SelectedMode refers
 * to an instance that is also placed in ModeItems. SelectedVariant is looked up in the list that
 * GetVariants returns, so Variants must be filled first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.Base.ViewModel.Design;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.Faceplates.MessageInfo.ViewModel.Design;
using Trainer.Model;
using Trainer.Model.ViewModel;
using DataAccess.CommonBinding;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.CommonBinding.ViewModel.Design;

namespace Trainer.Faceplates.PulseValve01.ViewModel.Design
{
    public sealed class PulseValve01ControlViewModelDesign : BaseControlProcessViewModelDesign
    {
        /// <summary>
        /// Overrides the base value so the trends page is allowed for this control.
        /// </summary>
        public override bool IsAllowedTrendsPage => true;

        #region Binding Properties
        public TagBindingViewModelDesign STTBinding { get; set; }
        public Color ClosedColor { get; set; }
        public Color IntermediateColor { get; set; }
        public Color OpenedColor { get; set; }
        public double CloseLimit { get; set; }
        public double OpenLimit { get; set; }
        public bool IsEnabledCloseLimit { get; set; }
        public bool IsEnabledOpenLimit { get; set; }
        public TagBindingViewModelDesign SetBinding { get; set; }
        public TagBindingViewModelDesign ErrorCloseBinding { get; set; }
        public TagBindingViewModelDesign ErrorOpenBinding { get; set; }
        public TagBindingViewModelDesign ImpulseBinding { get; set; }
        public Model.Valves.ValveStates CurrentState { get; set; }
        public Color CurrentStateColor { get; set; }
        public bool HasErrorClose { get; set; }
        public bool HasErrorOpen { get; set; }
        public ModeMessagesViewModelDesign ModeMessages { get; }
        public ValveCommandMessagesViewModelDesign ValveCommandMessages { get; }
        public ValveStateMessagesViewModelDesign StateMessages { get; }
        public MessageViewInfoViewModelDesign SetImpulseMessage { get; }
        #endregion
        public override bool IsPulseValve01 => true;

        #region Constructors
        public PulseValve01ControlViewModelDesign()
        {
            Name = "1NV805i";
            Description = "Отсечной клапан";
            // Interpolates Name, so Name must be assigned first; here it yields "1NV805i/VlvMotL".
            Title = $"{Name}/VlvMotL";
            ModeMessages = new ModeMessagesViewModelDesign();
            ValveCommandMessages = new ValveCommandMessagesViewModelDesign();
            StateMessages = new ValveStateMessagesViewModelDesign();
            SetImpulseMessage = new MessageViewInfoViewModelDesign("Изменение Impulse", "Импульс - {Impulse}");
            // Changes the scale of the inherited PVBinding in place, so the base constructor must
            // already have created PVBinding with a Scale.
            PVBinding.Scale.MeasureUnit = "%";
            // Replaces MVBinding with a new binding that holds a random sample value and a 0–100
            // scale formatted to one decimal.
            MVBinding = new TagBindingViewModelDesign(string.Empty)
            {
                Value = RandomValue.GetValue(),
                Scale = new ValueScaleViewModel(new ValueScale()
                {
                    Format = "F1",
                    MeasureUnit = string.Empty,
                    Maximum = 100.0,
                    Minimum = 0.0
                })
            };
            // Empty bindings stand in for tags that have no sample value.
            STTBinding = TagBindingViewModelDesign.Empty;
            SetBinding = TagBindingViewModelDesign.Empty;
            ErrorCloseBinding = TagBindingViewModelDesign.Empty;
            ErrorOpenBinding = TagBindingViewModelDesign.Empty;
            // The sample value comes from RandomValue.GetValue(1.0, 2.0) and is displayed on a 0–5
            // scale with one decimal.
            ImpulseBinding = new TagBindingViewModelDesign(string.Empty)
            {
                Value = RandomValue.GetValue(1.0, 2.0),
                Scale = new ValueScaleViewModel(new ValueScale()
                {
                    Format = "F1",
                    MeasureUnit = "сек.",
                    Maximum = 5.0,
                    Minimum = 0.0
                })
            };

            // Colours are assigned before CurrentStateColor below, which copies IntermediateColor;
            // moving them after it would leave that copy at the default Color.
            ClosedColor = Colors.Black;
            IntermediateColor = Colors.Yellow;
            OpenedColor = Colors.Green;
            // Both limits are sample values and are enabled on the next two lines.
            CloseLimit = 4.9;
            OpenLimit = 94.9;
            IsEnabledCloseLimit = true;
            IsEnabledOpenLimit = true;
            CurrentState = Model.Valves.ValveStates.Intermediate;
            // Matches the Intermediate state set on the line above.
            CurrentStateColor = IntermediateColor;

            // Each mode exposes the ViewModel of a new TextDiscreteState. SelectedMode and
            // ModeItems share these same instances, so the selection is one of the listed items.
            MANMode = new TextDiscreteState { IsEnabled = true, Text = "Ручной", Code = 0 }.ViewModel;
            AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "Авт.(ПИД)", Code = 1 }.ViewModel;
            SelectedMode = MANMode;
            ModeItems = new List<TextDiscreteStateViewModel> { MANMode, AUTOMode };

            // Sample mix: the close error is set and the open error is clear.
            HasErrorClose = true;
            HasErrorOpen = false;

            Variant = 1;
            // Must run before the lookup below. FirstOrDefault returns null if no entry has
            // Variant 1; with the single entry from GetVariants, it selects that entry.
            Variants = GetVariants();
            SelectedVariant = Variants.FirstOrDefault(variant => variant.Variant == Variant);

            SetImpulseViewModel = new SetImpulseCommandViewModelDesign();
        }
        #endregion
        #region Methods
        public override string ToString() => "Pulse Valve 01";
        #endregion
        #region GetVariants
        /// <summary>
        /// The collection expression builds a List holding one variant, numbered 1.
        /// </summary>
        public override List<VariantViewModel> GetVariants() =>
            [
                new VariantViewModel(1, "УПН")
            ];
        #endregion
    }
}
