/*
 * Design-time data for a faceplate view model, giving a XAML designer fixed values to bind
 * against. Its properties are plain auto-properties that raise no change notification, and the
 * computed mode flags compare SelectedMode with the three mode objects by reference. The
 * constructor builds MAN, AUTO and CAS modes, selects MAN and fills the variant list through an
 * overridable method.
 */
using System.Collections.Generic;
using System.Windows.Media;
using DataAccess.CommonBinding.ViewModel.Design;
using Shared.MvvmHelpers;
using Trainer.Model.Valves;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.Base.ViewModel.Design
{
    /// <summary>
    /// Данные фейсплейта для дизайнера.
    /// </summary>
    public class BaseControlProcessViewModelDesign : ViewModelBase
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Title { get; set; }
        public bool IsModeChangable { get; set; }
        public bool IsEnabledAlarmsLog { get; set; }
        public TagBindingViewModelDesign PVBinding { get; set; }
        public TagBindingViewModelDesign MVBinding { get; set; }
        public TagBindingViewModelDesign SVBinding { get; set; }
        public TextDiscreteStateViewModel MANMode { get; set; }
        public TextDiscreteStateViewModel AUTOMode { get; set; }
        public TextDiscreteStateViewModel CASMode { get; set; }
        public TextDiscreteStateViewModel SelectedMode { get; set; }
        public List<TextDiscreteStateViewModel> ModeItems { get; set; }
        public ValveCommands CurrentCommand { get; set; }
        public string CurrentCommandText { get; set; }
        public Color CurrentCommandColor { get; set; }
        public string CurrentStateText { get; set; }
        public Color OpenCommandColor { get; set; }
        public Color CloseCommandColor { get; set; }
        public Color StopCommandColor { get; set; }
        public Color DetachCommandColor { get; set; }
        public string OpeningText { get; set; }
        public string ClosingText { get; set; }
        public string StoppingText { get; set; }
        public bool HasBlockCommand { get; set; }
        public bool IsPercentageChangeValuePanel { get; set; }
        public double MaxPercentageStepInChangeValuePanel { get; set; }
        public int Variant { get; set; }
        public List<VariantViewModel> Variants { get; set; }
        public VariantViewModel SelectedVariant { get; set; }
        public ChangeValueViewModelDesign ChangeValue { get; set; }
        public SetImpulseCommandViewModelDesign SetImpulseViewModel { get; set; }

        /// <summary>
        /// Reference equality: with the constructor's defaults SelectedMode is MANMode, so
        /// IsManModeSelected is true and the AUTO and CAS flags are false.
        /// </summary>
        public virtual bool IsManModeSelected => SelectedMode == MANMode;
        public virtual bool IsAutoModeSelected => SelectedMode == AUTOMode;
        public virtual bool IsCasModeSelected => SelectedMode == CASMode;
        /// <summary>
        /// Remote always reads as selected and Local and Detach never do, unless a derived class
        /// overrides them.
        /// </summary>
        public virtual bool IsRemoteModeSelected => true;
        public virtual bool IsLocalModeSelected => false;
        public virtual bool IsDetachModeSelected => false;

        /// <summary>
        /// Every page and faceplate-kind flag defaults to false; a derived design class overrides
        /// the one matching the layout it previews.
        /// </summary>
        public virtual bool IsAllowedTrendsPage => false;
        public virtual bool IsAllowedLimitsPage => false;
        public virtual bool IsAllowedParametersPage => false;
        public virtual bool IsSPID => false;
        public virtual bool IsAnalogControl => false;
        public virtual bool IsDiscreteControl => false;
        public virtual bool IsElectroValve01 => false;
        public virtual bool IsElectroValve02 => false;
        public virtual bool IsRegValve01 => false;
        public virtual bool IsRegValve02 => false;
        public virtual bool IsRegValve03 => false;
        public virtual bool IsPump01 => false;
        public virtual bool IsPump02 => false;
        public virtual bool IsPump03 => false;
        public virtual bool IsAVO01 => false;
        public virtual bool IsCustomValve01 => false;
        public virtual bool IsLouvers01 => false;
        public virtual bool IsLouvers02 => false;
        public virtual bool IsDso01 => false;
        public virtual bool IsSafe01 => false;
        public virtual bool IsDso02 => false;
        public virtual bool IsPulseValve01 => false;

        public BaseControlProcessViewModelDesign()
        {
            Name = "Name";
            Description = "Description";
            // Title copies Name's value here; setting Name later does not change Title.
            Title = Name;
            IsModeChangable = true;
            PVBinding = TagBindingViewModelDesign.Empty;
            MVBinding = TagBindingViewModelDesign.Empty;
            SVBinding = TagBindingViewModelDesign.Empty;
            // Each mode is built from a TextDiscreteState and only its ViewModel is kept; CAS is
            // disabled and left out of ModeItems, so a bound mode list shows just MAN and AUTO.
            MANMode = new TextDiscreteState { IsEnabled = true, Text = "MAN", Code = 1 }.ViewModel;
            AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "AUTO", Code = 2 }.ViewModel;
            CASMode = new TextDiscreteState { IsEnabled = false, Text = "CAS", Code = 3 }.ViewModel;
            SelectedMode = MANMode;
            ModeItems = new List<TextDiscreteStateViewModel> { MANMode, AUTOMode };
            // Variant 1 matches the single entry the default GetVariants returns.
            Variant = 1;
            // GetVariants is virtual and called from the base constructor, so an override runs
            // before the derived class's constructor body has set its own fields.
            Variants = GetVariants();
        }

        public virtual List<VariantViewModel> GetVariants()
        {
            return new List<VariantViewModel> { new VariantViewModel(1, "Обычный") };
        }

        /// <summary>
        /// Always allows setpoint changes; derived design classes may override it.
        /// </summary>
        protected virtual bool CanChangeSetpoint(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Returns Name, so a designer list shows "Name" unless it is changed.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
