/*
 * Supplies preset sample data for a regulating valve faceplate at design time, so the view can be
 * previewed without live tags. The constructor fills in everything: base-class bindings and modes,
 * valve colors and limits, the message sub-models and the variant list. Its order of steps matters
 * where one value is read from another, such as the state color and the selected variant.
 * GetVariants builds the variant list, and IsCurrentVariant matches an entry against the Variant
 * number.
 */
namespace Trainer.Faceplates.RegValve01.ViewModel.Design
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;
    using global::DataAccess.CommonBinding;
    using global::DataAccess.CommonBinding.ViewModel;
    using global::DataAccess.CommonBinding.ViewModel.Design;
    using global::Trainer.Faceplates;
    using global::Trainer.Faceplates.Base;
    using global::Trainer.Faceplates.Base.ViewModel;
    using global::Trainer.Faceplates.Base.ViewModel.Design;
    using global::Trainer.Faceplates.MessageInfo;
    using global::Trainer.Faceplates.MessageInfo.ViewModel;
    using global::Trainer.Model;
    using global::Trainer.Model.ViewModel;
    using global::Trainer.Model.Valves;

    public sealed class RegValve01ControlViewModelDesign : BaseControlProcessViewModelDesign
    {
        /// <summary>
        /// Always true, so the trends page is offered for this design model.
        /// </summary>
        public override bool IsAllowedTrendsPage
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Получает или задает привязку для состояния клапана
        /// </summary>
        public TagBindingViewModelDesign STTBinding { get; set; }

        /// <summary>
        /// Получает или задает цвет закрытого состояния
        /// </summary>
        public Color ClosedColor { get; set; }

        /// <summary>
        /// Получает или задает цвет промежуточного состояния
        /// </summary>
        public Color IntermediateColor { get; set; }

        /// <summary>
        /// Получает или задает цвет открытого состояния
        /// </summary>
        public Color OpenedColor { get; set; }

        /// <summary>
        /// Получает или задает нижнюю границу
        /// </summary>
        public double CloseLimit { get; set; }

        /// <summary>
        /// Получает или задает верхнюю границу
        /// </summary>
        public double OpenLimit { get; set; }

        /// <summary>
        /// Получает или задает значение привязанное к биту разрешения снизу
        /// </summary>
        public bool IsEnabledCloseLimit { get; set; }

        /// <summary>
        /// Gets or sets the upper counterpart of IsEnabledCloseLimit; the constructor sets both to
        /// true.
        /// </summary>
        public bool IsEnabledOpenLimit { get; set; }

        public TagBindingViewModelDesign CmdOnBinding { get; set; }

        public TagBindingViewModelDesign CmdOffBinding { get; set; }

        public TagBindingViewModelDesign CmdStopBinding { get; set; }

        /// <summary>
        /// Gets or sets the valve state shown; the constructor pairs InProcess with
        /// IntermediateColor in CurrentStateColor.
        /// </summary>
        public ValveStates CurrentState { get; set; }

        public Color CurrentStateColor { get; set; }

        /// <summary>
        /// Get-only and assigned once in the constructor, so these message models stay the same
        /// instances for the object's lifetime.
        /// </summary>
        public ModeMessagesViewModelDesign ModeMessages { get; }

        public ValveCommandMessagesViewModelDesign ValveCommandMessages { get; }

        public ValveStateMessagesViewModelDesign StateMessages { get; }

        public FaceplateDisplayButtonViewModelDesign PidFaceplateDisplayButton { get; }

        /// <summary>
        /// Size of the preview item; the constructor sets it to 75 by 90.
        /// </summary>
        public double ItemWidth { get; set; }

        public double ItemHeight { get; set; }

        /// <summary>
        /// Always true, marking this design model as the RegValve01 one for code that checks the
        /// base-class flag.
        /// </summary>
        public override bool IsRegValve01
        {
            get
            {
                return true;
            }
        }

        public RegValve01ControlViewModelDesign()
        {
            this.ItemWidth = 75;
            this.ItemHeight = 90;
            this.Name = "1NV805i";
            this.Description = "Отсечной клапан";
            // Built from Name, so Name must be set first; here the title becomes
            // "1NV805i/VlvMotL".
            this.Title = this.Name + "/" + "VlvMotL";
            this.ModeMessages = new ModeMessagesViewModelDesign();
            this.ValveCommandMessages = new ValveCommandMessagesViewModelDesign();
            this.StateMessages = new ValveStateMessagesViewModelDesign();
            this.PidFaceplateDisplayButton = new FaceplateDisplayButtonViewModelDesign();

            // Changes the base-class PVBinding in place, so PVBinding and its Scale must already
            // be non-null at this point.
            PVBinding.Scale.MeasureUnit = "%";

            // MV gets a random sample value on a 0 to 100 % scale shown with one decimal place, so
            // 42.37 displays as 42.4.
            this.MVBinding = new TagBindingViewModelDesign(string.Empty)
            {
                Value = RandomValue.GetValue(),
                Scale = new ValueScaleViewModel(new ValueScale { Format = "F1", MeasureUnit = "%", Maximum = 100, Minimum = 0, })
            };

            this.STTBinding = TagBindingViewModelDesign.Empty;

            this.CmdOnBinding = TagBindingViewModelDesign.Empty;
            this.CmdOffBinding = TagBindingViewModelDesign.Empty;
            this.CmdStopBinding = TagBindingViewModelDesign.Empty;

            this.ClosedColor = Colors.Black;
            this.IntermediateColor = Colors.Yellow;
            this.OpenedColor = Colors.Green;

            // Both thresholds lie just inside the 0 to 100 range of MV's scale.
            this.CloseLimit = 4.9;
            this.OpenLimit = 94.9;
            this.IsEnabledCloseLimit = true;
            this.IsEnabledOpenLimit = true;
           
            this.CurrentState = ValveStates.InProcess;
            // Must follow the color assignments above; placed earlier, it would copy the default
            // Color instead of yellow.
            this.CurrentStateColor = this.IntermediateColor;

            // Each mode's Code is the EditorModes value cast to Int32.
            this.MANMode = new TextDiscreteState { IsEnabled = true, Text = "Ручной", Code = (Int32)EditorModes.Manual }.ViewModel;
            this.AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "Авт.(ПИД)", Code = (Int32)EditorModes.Auto, }.ViewModel;
            // Manual is the initial mode and is listed first in ModeItems.
            this.SelectedMode = this.MANMode;
            this.ModeItems = new List<TextDiscreteStateViewModel>() { this.MANMode, this.AUTOMode };   
            // Applies together with the percentage panel flag below; the maximum step is set to
            // 2.5.
            this.MaxPercentageStepInChangeValuePanel = 2.5;
            this.IsPercentageChangeValuePanel = true;

            // Variant must be set before the lookup below; with 1, SelectedVariant becomes the
            // "Обычный" entry, and if no entry matched, FirstOrDefault would leave it null.
            this.Variant = 1;
            this.Variants = GetVariants();
            this.SelectedVariant = this.Variants.FirstOrDefault(variant => IsCurrentVariant(variant) == true);
        }

        public override string ToString() => "Reg Valve 01";

        /// <summary>
        /// Returns a new list on each call, numbered 1 to 3 in order, so a caller can change it
        /// without affecting other callers.
        /// </summary>
        public override List<VariantViewModel> GetVariants()
        {           
            var variants = new List<VariantViewModel>
            {
                new VariantViewModel(1, "Обычный"), 
                new VariantViewModel(2, "УДиС"), 
                new VariantViewModel(3, "УПН")
            };

            return variants;
        }

        /// <summary>
        /// Matches by number only; the labels play no part.
        /// </summary>
        private bool IsCurrentVariant(VariantViewModel variant) => variant.Variant == this.Variant;
    }
}
