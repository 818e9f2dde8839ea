/*
 * Picks the WPF DataTemplate for each model item view model by testing the item's runtime type
 * against a fixed list of view model classes, with each runtime view model paired with its
 * ...ViewModelDesign counterpart so both get the same template. Templates live in settable
 * DataTemplate properties that are expected to be filled before the selector is used, typically
 * from XAML resources. WPF calls SelectTemplate with the item being shown and its container, and
 * the first type test that matches decides the template. Several view model families share one
 * template, and anything unmatched gets null.
 */
using System.Windows;
using System.Windows.Controls;
using Trainer.Model.Item.Library.AlarmForm.ViewModel;
using Trainer.Model.Item.Library.AlarmForm.ViewModel.Design;
using Trainer.Model.Item.Library.AlarmLabelSwitch.ViewModel;
using Trainer.Model.Item.Library.AlarmLabelSwitch.ViewModel.Design;
using Trainer.Model.Item.Library.AlarmsListView.ViewModel;
using Trainer.Model.Item.Library.AlarmsListView.ViewModel.Design;
using Trainer.Model.Item.Library.AnalogValue003.ViewModel;
using Trainer.Model.Item.Library.AnalogValue003.ViewModel.Design;
using Trainer.Model.Item.Library.Arrow.ViewModel;
using Trainer.Model.Item.Library.Arrow.ViewModel.Design;
using Trainer.Model.Item.Library.Blower.ViewModel;
using Trainer.Model.Item.Library.Blower.ViewModel.Design;
using Trainer.Model.Item.Library.Blower02.ViewModel;
using Trainer.Model.Item.Library.Blower02.ViewModel.Design;
using Trainer.Model.Item.Library.BlockArrow.ViewModel;
using Trainer.Model.Item.Library.BlockArrow.ViewModel.Design;
using Trainer.Model.Item.Library.BlockArrowAnalog.ViewModel;
using Trainer.Model.Item.Library.BlockArrowAnalog.ViewModel.Design;
using Trainer.Model.Item.Library.Button.ViewModel;
using Trainer.Model.Item.Library.Button.ViewModel.Design;
using Trainer.Model.Item.Library.ClassicButton.ViewModel;
using Trainer.Model.Item.Library.ClassicButton.ViewModel.Design;
using Trainer.Model.Item.Library.Compressor001.ViewModel;
using Trainer.Model.Item.Library.Compressor001.ViewModel.Design;
using Trainer.Model.Item.Library.Compressor002.ViewModel;
using Trainer.Model.Item.Library.Compressor002.ViewModel.Design;
using Trainer.Model.Item.Library.CustomValve01.ViewModel;
using Trainer.Model.Item.Library.CustomValve01.ViewModel.Design;
using Trainer.Model.Item.Library.DateTimeLabel.ViewModel;
using Trainer.Model.Item.Library.DateTimeLabel.ViewModel.Design;
using Trainer.Model.Item.Library.Ellipse.ViewModel;
using Trainer.Model.Item.Library.Ellipse.ViewModel.Design;
using Trainer.Model.Item.Library.EllipseState.ViewModel;
using Trainer.Model.Item.Library.EllipseState.ViewModel.Design;
using Trainer.Model.Item.Library.EllipseSwitch.ViewModel;
using Trainer.Model.Item.Library.EllipseSwitch.ViewModel.Design;
using Trainer.Model.Item.Library.ElectroValve01.ViewModel;
using Trainer.Model.Item.Library.ElectroValve01.ViewModel.Design;
using Trainer.Model.Item.Library.ElectroValve02.ViewModel;
using Trainer.Model.Item.Library.ElectroValve02.ViewModel.Design;
using Trainer.Model.Item.Library.Image.ViewModel;
using Trainer.Model.Item.Library.Image.ViewModel.Design;
using Trainer.Model.Item.Library.Inputs.ViewModel;
using Trainer.Model.Item.Library.Inputs.ViewModel.Design;
using Trainer.Model.Item.Library.LineAnalogState.ViewModel;
using Trainer.Model.Item.Library.LineAnalogState.ViewModel.Design;
using Trainer.Model.Item.Library.NavigationClassicButton.ViewModel;
using Trainer.Model.Item.Library.NavigationClassicButton.ViewModel.Design;
using Trainer.Model.Item.Library.Progress.ViewModel;
using Trainer.Model.Item.Library.Progress.ViewModel.Design;
using Trainer.Model.Item.Library.ProtectionTimer.ViewModel;
using Trainer.Model.Item.Library.ProtectionTimer.ViewModel.Design;
using Trainer.Model.Item.Library.ProtectValve001.ViewModel;
using Trainer.Model.Item.Library.ProtectValve001.ViewModel.Design;
using Trainer.Model.Item.Library.ProtectValveM.ViewModel;
using Trainer.Model.Item.Library.ProtectValveM.ViewModel.Design;
using Trainer.Model.Item.Library.ProtectValveM90.ViewModel;
using Trainer.Model.Item.Library.ProtectValveM90.ViewModel.Design;
using Trainer.Model.Item.Library.Pump001.ViewModel;
using Trainer.Model.Item.Library.Pump001.ViewModel.Design;
using Trainer.Model.Item.Library.Rectangle.ViewModel;
using Trainer.Model.Item.Library.Rectangle.ViewModel.Design;
using Trainer.Model.Item.Library.RectangleState.ViewModel;
using Trainer.Model.Item.Library.RectangleState.ViewModel.Design;
using Trainer.Model.Item.Library.RegValve01.ViewModel;
using Trainer.Model.Item.Library.RegValve01.ViewModel.Design;
using Trainer.Model.Item.Library.SelectPic.ViewModel;
using Trainer.Model.Item.Library.SelectPic.ViewModel.Design;
using Trainer.Model.Item.Library.SignalingDevice01.ViewModel;
using Trainer.Model.Item.Library.SignalingDevice01.ViewModel.Design;
using Trainer.Model.Item.Library.StartupTimer.ViewModel;
using Trainer.Model.Item.Library.StartupTimer.ViewModel.Design;
using Trainer.Model.Item.Library.SwitchButton.ViewModel;
using Trainer.Model.Item.Library.SwitchButton.ViewModel.Design;
using Trainer.Model.Item.Library.SwitchPID.ViewModel;
using Trainer.Model.Item.Library.SwitchPID.ViewModel.Design;
using Trainer.Model.Item.Library.TextLabel.ViewModel;
using Trainer.Model.Item.Library.TextLabel.ViewModel.Design;
using Trainer.Model.Item.Library.TextLabelDiscrete.ViewModel;
using Trainer.Model.Item.Library.TextLabelDiscrete.ViewModel.Design;
using Trainer.Model.Item.Library.TextLabelSwitch.ViewModel;
using Trainer.Model.Item.Library.TextLabelSwitch.ViewModel.Design;
using Trainer.Model.Item.Library.Valve.ViewModel;
using Trainer.Model.Item.Library.Valve.ViewModel.Design;
using Trainer.Model.Item.Library.Valve002.ViewModel;
using Trainer.Model.Item.Library.Valve002.ViewModel.Design;
using Trainer.Model.Item.Library.ValueBorderLabel.ViewModel;
using Trainer.Model.Item.Library.ValueBorderLabel.ViewModel.Design;
using Trainer.Model.Item.Library.ValueInput.ViewModel;
using Trainer.Model.Item.Library.ValueInput.ViewModel.Design;
using Trainer.Model.Item.Library.ValueLabel.ViewModel;
using Trainer.Model.Item.Library.ValueLabel.ViewModel.Design;
using Trainer.Model.Item.Library.GroupIndicator.ViewModel;
using Trainer.Model.Item.Library.GroupIndicator.ViewModel.Design;
using Trainer.Model.Item.Library.BorderState.ViewModel;
using Trainer.Model.Item.Library.BorderState.ViewModel.Design;
using Trainer.Model.Item.Library.FormSwitchItems.BlockI.ViewModel;
using Trainer.Model.Item.Library.FormSwitchItems.BlockI.ViewModel.Design;
using Trainer.Model.Item.Library.FormSwitchItems.BlockS.ViewModel;
using Trainer.Model.Item.Library.FormSwitchItems.BlockS.ViewModel.Design;

namespace Trainer.Model.Item.TemplateSelectors
{
    /// <summary>
    /// WPF asks this selector for a template whenever an item control or content presenter using it
    /// needs to show an item. It holds no state beyond the template properties. Results depend only
    /// on those properties and the item's type, not on the container's contents.
    /// </summary>
    public class ModelItemTemplateSelector : DataTemplateSelector
    {
        #region Properties

        /// <summary>
        /// Each property is the template returned for one branch of SelectTemplate. If a property
        /// is never assigned it stays null, and items of the matching type then get null just as
        /// unknown items do. Renaming a property also means changing every XAML place that sets it.
        /// </summary>
        public DataTemplate AnalogValue003Template { get; set; }
        public DataTemplate ElectroValve01Template { get; set; }
        public DataTemplate RegValve01Template { get; set; }
        public DataTemplate ElectroValve02Template { get; set; }
        public DataTemplate CustomValve01Template { get; set; }
        public DataTemplate ArrowTemplate { get; set; }
        public DataTemplate ValveTemplate { get; set; }
        public DataTemplate Valve002Template { get; set; }
        public DataTemplate ProtectValve001Template { get; set; }
        public DataTemplate ProtectValveMTemplate { get; set; }
        public DataTemplate ProtectValveM90Template { get; set; }
        public DataTemplate TextLabelTemplate { get; set; }
        public DataTemplate TextLabelSwitchTemplate { get; set; }
        public DataTemplate TextLabelDiscreteTemplate { get; set; }
        /// <summary>
        /// Returned for three view model families, Rectangle, RectangleState and LineAnalogState,
        /// in both runtime and design forms. That template must therefore bind only to members all
        /// six types provide, or bindings fail quietly for some of them.
        /// </summary>
        public DataTemplate RectangleTemplate { get; set; }
        /// <summary>
        /// Shared by the Ellipse, EllipseState and EllipseSwitch view models and their design
        /// versions. Changes to this template affect all three families at once.
        /// </summary>
        public DataTemplate EllipseTemplate { get; set; }
        public DataTemplate ValueLabelTemplate { get; set; }
        public DataTemplate ValueBorderLabelTemplate { get; set; }
        /// <summary>
        /// Serves both BlockArrow and BlockArrowAnalog view models, runtime and design.
        /// </summary>
        public DataTemplate BlockArrowTemplate { get; set; }
        public DataTemplate ButtonTemplate { get; set; }
        /// <summary>
        /// Returned for ClassicButton view models and also for SwitchButton view models. No
        /// SwitchButtonTemplate property exists, so both button kinds always look alike unless a
        /// separate property and branch are added.
        /// </summary>
        public DataTemplate ClassicButtonTemplate { get; set; }
        public DataTemplate NavigationClassicButtonTemplate { get; set; }
        public DataTemplate ImageTemplate { get; set; }
        public DataTemplate InputsTemplate { get; set; }
        public DataTemplate BlowerTemplate { get; set; }
        public DataTemplate Blower02Template { get; set; }
        public DataTemplate Pump001Template { get; set; }
        public DataTemplate ProgressTemplate { get; set; }
        public DataTemplate SignalingDevice01Template { get; set; }
        public DataTemplate BorderStateTemplate { get; set; }
        public DataTemplate Compressor001Template { get; set; }
        public DataTemplate Compressor002Template { get; set; }
        public DataTemplate AlarmFormTemplate { get; set; }
        public DataTemplate AlarmLabelSwitchTemplate { get; set; }
        public DataTemplate ProtectionTimerTemplate { get; set; }
        public DataTemplate BlockSTemplate { get; set; }
        public DataTemplate BlockITemplate { get; set; }
        public DataTemplate SwitchPIDTemplate { get; set; }
        public DataTemplate StartupTimerTemplate { get; set; }
        /// <summary>
        /// Matched by GroupIndicatorItemViewModel and its design type.
        /// </summary>
        public DataTemplate GroupIndicatorItemTemplate { get; set; }
        public DataTemplate SelectPicTemplate { get; set; }
        public DataTemplate DateTimeLabelTemplate { get; set; }
        public DataTemplate ValueInputTemplate { get; set; }
        /// <summary>
        /// Matched by AlarmsListViewModel and AlarmsListViewModelDesign.
        /// </summary>
        public DataTemplate AlarmsListViewTemplate { get; set; }

        #endregion

        /// <summary>
        /// Walks an if/else-if chain of `is` tests from top to bottom and returns the first
        /// template whose types match. Because `is` also matches derived classes, order matters if
        /// one tested view model inherits from another: the earlier branch would win. New view
        /// model types need a new branch here and a new template property.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The type tests run only when the container is a FrameworkElement and the item is not
            // null. For a null item, or a container of any other kind, control skips straight to
            // the final null return, and no property is read.
            if (container is FrameworkElement && item != null)
            {
                // Each branch tests the runtime view model together with its ...ViewModelDesign
                // twin. Sample data shown by the designer therefore renders with the same template
                // as live data.
                if (item is AnalogValue003ViewModel || item is AnalogValue003ViewModelDesign)
                {
                    // For example, an AnalogValue003ViewModel or AnalogValue003ViewModelDesign
                    // instance stops here and gets AnalogValue003Template. None of the later tests
                    // run for it.
                    return AnalogValue003Template;
                }
                else if (item is ElectroValve01ViewModel || item is ElectroValve01ViewModelDesign)
                {
                    return ElectroValve01Template;
                }
                else if (item is RegValve01ViewModel || item is RegValve01ViewModelDesign)
                {
                    return RegValve01Template;
                }
                else if (item is ElectroValve02ViewModel || item is ElectroValve02ViewModelDesign)
                {
                    return ElectroValve02Template;
                }
                else if (item is CustomValve01ViewModel || item is CustomValve01ViewModelDesign)
                {
                    return CustomValve01Template;
                }
                else if (item is TextLabelViewModel || item is TextLabelViewModelDesign)
                {
                    return TextLabelTemplate;
                }
                else if (item is TextLabelSwitchViewModel || item is TextLabelSwitchViewModelDesign)
                {
                    return TextLabelSwitchTemplate;
                }
                else if (item is TextLabelDiscreteViewModel || item is TextLabelDiscreteViewModelDesign)
                {
                    return TextLabelDiscreteTemplate;
                }
                else if (item is AlarmLabelSwitchViewModel || item is AlarmLabelSwitchViewModelDesign)
                {
                    // Alarm label switch items get their own template even though they sit among
                    // the text label branches.
                    return AlarmLabelSwitchTemplate;
                }
                else if (item is ValueLabelViewModel || item is ValueLabelViewModelDesign)
                {
                    return ValueLabelTemplate;
                }
                else if (item is ValueBorderLabelViewModel || item is ValueBorderLabelViewModelDesign)
                {
                    return ValueBorderLabelTemplate;
                }
                else if (item is BlockSViewModel || item is BlockSViewModelDesign)
                {
                    // BlockS and BlockI are tested as separate types, each with its own template.
                    return BlockSTemplate;
                }
                else if (item is BlockIViewModel || item is BlockIViewModelDesign)
                {
                    return BlockITemplate;
                }
                else if (item is RectangleViewModel || item is RectangleViewModelDesign || item is RectangleStateViewModel || item is RectangleStateViewModelDesign 
                    || item is LineAnalogStateViewModel || item is LineAnalogStateViewModelDesign)
                {
                    // Reached for any of six types. For example, a RectangleStateViewModelDesign
                    // item fails every earlier test, matches this condition and gets
                    // RectangleTemplate, the same as a plain RectangleViewModel.
                    return RectangleTemplate;
                }
                else if (item is EllipseViewModel || item is EllipseViewModelDesign || item is EllipseStateViewModel || item is EllipseStateViewModelDesign 
                    || item is EllipseSwitchViewModel || item is EllipseSwitchViewModelDesign)
                {
                    // Ellipse, EllipseState and EllipseSwitch items, runtime or design, all end
                    // here with EllipseTemplate.
                    return EllipseTemplate;
                }
                else if (item is BlockArrowViewModel || item is BlockArrowViewModelDesign || item is BlockArrowAnalogViewModel || item is BlockArrowAnalogViewModelDesign)
                {
                    // BlockArrowAnalog items reuse the plain block arrow template rather than
                    // having one of their own.
                    return BlockArrowTemplate;
                }
                else if (item is SwitchButtonViewModel || item is SwitchButtonViewModelDesign)
                {
                    // SwitchButton items are sent to ClassicButtonTemplate. This branch and the
                    // next one return the same property.
                    return ClassicButtonTemplate;
                }
                else if (item is ClassicButtonViewModel || item is ClassicButtonViewModelDesign)
                {
                    // ClassicButton items share this result with the SwitchButton branch above.
                    return ClassicButtonTemplate;
                }
                else if (item is NavigationClassicButtonViewModel || item is NavigationClassicButtonViewModelDesign)
                {
                    // Navigation classic buttons are matched before the generic ButtonViewModel
                    // test below. They have their own property, so they do not fall through to
                    // ClassicButtonTemplate.
                    return NavigationClassicButtonTemplate;
                }
                else if (item is ButtonViewModel || item is ButtonViewModelDesign)
                {
                    // The plain Button view models are tested only after the classic, switch and
                    // navigation button types. ButtonTemplate covers only ButtonViewModel and
                    // ButtonViewModelDesign items.
                    return ButtonTemplate;
                }
                else if (item is ImageViewModel || item is ImageViewModelDesign)
                {
                    return ImageTemplate;
                }
                else if (item is ArrowViewModel || item is ArrowViewModelDesign )
                {
                    // Arrow items are tested separately from the BlockArrow family above and get a
                    // separate template.
                    return ArrowTemplate;
                }
                else if (item is BorderStateViewModel || item is BorderStateViewModelDesign)
                {
                    return BorderStateTemplate;
                }
                else if (item is ValveViewModel || item is ValveViewModelDesign)
                {
                    // Valve and Valve002 are distinct types, so each is checked on its own and
                    // returns its own template.
                    return ValveTemplate;
                }
                else if (item is Valve002ViewModel || item is Valve002ViewModelDesign)
                {
                    return Valve002Template;
                }
                else if (item is InputsViewModel || item is InputsViewModelDesign)
                {
                    return InputsTemplate;
                }
                else if (item is BlowerViewModel || item is BlowerViewModelDesign)
                {
                    return BlowerTemplate;
                }
                else if (item is Blower02ViewModel || item is Blower02ViewModelDesign)
                {
                    return Blower02Template;
                }
                else if (item is Pump001ViewModel || item is Pump001ViewModelDesign)
                {
                    return Pump001Template;
                }
                else if (item is SignalingDevice01ViewModel || item is SignalingDevice01ViewModelDesign)
                {
                    return SignalingDevice01Template;
                }
                else if (item is ProgressViewModel || item is ProgressViewModelDesign)
                {
                    return ProgressTemplate;
                }
                else if (item is ProtectValve001ViewModel || item is ProtectValve001ViewModelDesign)
                {
                    // ProtectValve001, ProtectValveM and ProtectValveM90 each map to a separate
                    // property and never share one.
                    return ProtectValve001Template;
                }
                else if (item is ProtectValveMViewModel || item is ProtectValveMViewModelDesign)
                {
                    return ProtectValveMTemplate;
                }
                else if (item is ProtectValveM90ViewModel || item is ProtectValveM90ViewModelDesign)
                {
                    return ProtectValveM90Template;
                }
                else if (item is Compressor001ViewModel || item is Compressor001ViewModelDesign)
                {
                    // Compressor001 and Compressor002 have separate branches and separate
                    // templates.
                    return Compressor001Template;
                }
                else if (item is Compressor002ViewModel || item is Compressor002ViewModelDesign)
                {
                    return Compressor002Template;
                }
                else if (item is AlarmFormViewModel || item is AlarmFormViewModelDesign)
                {
                    // AlarmForm items get AlarmFormTemplate.
                    return AlarmFormTemplate;
                }
                else if (item is ProtectionTimerViewModel ||
                         item is ProtectionTimerViewModelDesign)
                {
                    // From here on each condition is split over two lines, but the rule is the
                    // same: runtime or design type, one template.
                    return ProtectionTimerTemplate;
                }
                else if (item is SwitchPIDViewModel ||
                         item is SwitchPIDViewModelDesign)
                {
                    // SwitchPID items, runtime or design, return SwitchPIDTemplate.
                    return SwitchPIDTemplate;
                }
                else if (item is StartupTimerViewModel ||
                         item is StartupTimerViewModelDesign)
                {
                    // StartupTimer items, runtime or design, return StartupTimerTemplate.
                    return StartupTimerTemplate;
                }
                else if (item is GroupIndicatorItemViewModel ||
                         item is GroupIndicatorItemViewModelDesign)
                {
                    // GroupIndicatorItem items return GroupIndicatorItemTemplate.
                    return GroupIndicatorItemTemplate;
                }
                else if (item is SelectPicViewModel ||
                         item is SelectPicViewModelDesign)
                {
                    // SelectPic items, runtime or design, return SelectPicTemplate.
                    return SelectPicTemplate;
                }
                else if (item is DateTimeLabelViewModel ||
                         item is DateTimeLabelViewModelDesign)
                {
                    // DateTimeLabel items return DateTimeLabelTemplate.
                    return DateTimeLabelTemplate;
                }
                else if (item is ValueInputViewModel ||
                         item is ValueInputViewModelDesign)
                {
                    // ValueInput items, runtime or design, return ValueInputTemplate.
                    return ValueInputTemplate;
                }
                else if (item is AlarmsListViewModel ||
                         item is AlarmsListViewModelDesign)
                {
                    // Last branch in the chain. An item that reaches here without matching falls
                    // out of the if block.
                    return AlarmsListViewTemplate;
                }
            }
            // Reached for a null item, a container that is not a FrameworkElement, or an item
            // whose type matches none of the branches. Returning null means the selector supplies
            // no template, and WPF then shows the item in its default way.
            return null;
        }
    }
}
