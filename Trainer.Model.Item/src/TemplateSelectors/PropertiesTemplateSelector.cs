/*
 * Picks the property-editor template for a selected form element's view model. SelectTemplate
 * tests the item, in a fixed order, against each element's run-time view model and its
 * parameterless design counterpart, and returns the matching template property. The templates are
 * plain properties assigned by whoever owns the selector. An unset template, an unmatched item, a
 * null item, or a container that is not a FrameworkElement all yield null. Adding an element type
 * needs both a property here and a check in SelectTemplate.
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
using Trainer.Model.Item.Library.BlockArrowAnalog.ViewModel;
using Trainer.Model.Item.Library.BlockArrowAnalog.ViewModel.Design;
using Trainer.Model.Item.Library.BlockArrow.ViewModel;
using Trainer.Model.Item.Library.BlockArrow.ViewModel.Design;
using Trainer.Model.Item.Library.Blower.ViewModel;
using Trainer.Model.Item.Library.Blower.ViewModel.Design;
using Trainer.Model.Item.Library.Blower02.ViewModel;
using Trainer.Model.Item.Library.Blower02.ViewModel.Design;
using Trainer.Model.Item.Library.BorderState.ViewModel;
using Trainer.Model.Item.Library.BorderState.ViewModel.Design;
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
using Trainer.Model.Item.Library.FormSwitchItems.BlockI.ViewModel;
using Trainer.Model.Item.Library.FormSwitchItems.BlockI.ViewModel.Design;
using Trainer.Model.Item.Library.FormSwitchItems.BlockS.ViewModel;
using Trainer.Model.Item.Library.FormSwitchItems.BlockS.ViewModel.Design;
using Trainer.Model.Item.Library.GroupIndicator.ViewModel;
using Trainer.Model.Item.Library.GroupIndicator.ViewModel.Design;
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
using Trainer.Model.Item.Library.RectangleState.ViewModel;
using Trainer.Model.Item.Library.RectangleState.ViewModel.Design;
using Trainer.Model.Item.Library.Rectangle.ViewModel;
using Trainer.Model.Item.Library.Rectangle.ViewModel.Design;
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
using Trainer.Model.Item.Library.ValueBorderLabel.ViewModel;
using Trainer.Model.Item.Library.ValueBorderLabel.ViewModel.Design;
using Trainer.Model.Item.Library.ValueInput.ViewModel;
using Trainer.Model.Item.Library.ValueInput.ViewModel.Design;
using Trainer.Model.Item.Library.ValueLabel.ViewModel;
using Trainer.Model.Item.Library.ValueLabel.ViewModel.Design;
using Trainer.Model.Item.Library.Valve.ViewModel;
using Trainer.Model.Item.Library.Valve.ViewModel.Design;
using Trainer.Model.Item.Library.Valve002.ViewModel;
using Trainer.Model.Item.Library.Valve002.ViewModel.Design;

namespace Trainer.Model.Item.TemplateSelectors
{
    public class PropertiesTemplateSelector : DataTemplateSelector 
    {
        #region Properties

        /// <summary>
        /// Template for AnalogValue003 items; while left unset, those items get null.
        /// </summary>
        public DataTemplate AnalogValue003PropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for ElectroValve01 view models, run-time or design.
        /// </summary>
        public DataTemplate ElectroValve01PropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for RegValve01 view models and their design variant.
        /// </summary>
        public DataTemplate RegValve01PropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for ElectroValve02 view models; it is not shared with ElectroValve01.
        /// </summary>
        public DataTemplate ElectroValve02PropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for CustomValve01 view models and their design variant.
        /// </summary>
        public DataTemplate CustomValve01PropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for Arrow view models, which are tested after all the button types.
        /// </summary>
        public DataTemplate ArrowPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for ValveViewModel and ValveViewModelDesign.
        /// </summary>
        public DataTemplate ValvePropertiesTemplate { get; set; }

        /// <summary>
        /// Carries Item in its name, yet is returned for LineAnalogStateViewModel and its design
        /// class.
        /// </summary>
        public DataTemplate LineAnalogStateItemPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for the Valve 002 view models, separate from the Valve template.
        /// </summary>
        public DataTemplate Valve002PropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for ProtectValve001 view models and their design variant.
        /// </summary>
        public DataTemplate ProtectValve001PropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for ProtectValveM view models; ProtectValveM90 has its own template.
        /// </summary>
        public DataTemplate ProtectValveMPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for ProtectValveM90 view models and their design variant.
        /// </summary>
        public DataTemplate ProtectValveM90PropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for TextLabel view models; the switch and discrete labels have their own
        /// templates.
        /// </summary>
        public DataTemplate TextLabelPropertiesTemplate { get; set; }


        /// <summary>
        /// Returned for TextLabelSwitch view models and their design variant.
        /// </summary>
        public DataTemplate TextLabelSwitchPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for AlarmLabelSwitch view models and their design variant.
        /// </summary>
        public DataTemplate AlarmLabelSwitchPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for TextLabelDiscrete view models and their design variant.
        /// </summary>
        public DataTemplate TextLabelDiscretePropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for Rectangle view models; RectangleState is matched separately.
        /// </summary>
        public DataTemplate RectanglePropertiesTemplate { get; set; }
        
        /// <summary>
        /// Returned for RectangleState view models and their design variant.
        /// </summary>
        public DataTemplate RectangleStatePropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for plain Ellipse view models; the state and switch ellipses use other
        /// templates.
        /// </summary>
        public DataTemplate EllipsePropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for EllipseState view models and their design variant.
        /// </summary>
        public DataTemplate EllipseStatePropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for EllipseSwitch view models and their design variant.
        /// </summary>
        public DataTemplate EllipseSwitchPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for ValueLabel view models; ValueBorderLabel is matched on its own.
        /// </summary>
        public DataTemplate ValueLabelPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for ValueBorderLabel view models and their design variant.
        /// </summary>
        public DataTemplate ValueBorderLabelPropertiesTemplate { get; set; }
        
        /// <summary>
        /// Returned for BlockArrow view models; BlockArrowAnalog has its own template.
        /// </summary>
        public DataTemplate BlockArrowPropertiesTemplate { get; set; }
        
        /// <summary>
        /// Returned for Button view models, tested after the switch, classic and navigation
        /// buttons.
        /// </summary>
        public DataTemplate ButtonPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for ClassicButton view models and their design variant.
        /// </summary>
        public DataTemplate ClassicButtonPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for NavigationClassicButton view models and their design variant.
        /// </summary>
        public DataTemplate NavigationClassicButtonPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for Image view models and their design variant.
        /// </summary>
        public DataTemplate ImagePropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for Inputs view models and their design variant.
        /// </summary>
        public DataTemplate InputsPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for Blower view models; Blower02 has a separate template.
        /// </summary>
        public DataTemplate BlowerPropertiesTemplate { get; set; }
        
        /// <summary>
        /// Returned for Blower02 view models and their design variant.
        /// </summary>
        public DataTemplate Blower02PropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for Pump001 view models and their design variant.
        /// </summary>
        public DataTemplate Pump001PropertiesTemplate { get; set; }

        /// <summary>
        /// Carries Item in its name, yet is returned for ProgressViewModel and
        /// ProgressViewModelDesign.
        /// </summary>
        public DataTemplate ProgressItemPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for SignalingDevice01 view models and their design variant.
        /// </summary>
        public DataTemplate SignalingDevice01PropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for BorderState view models and their design variant.
        /// </summary>
        public DataTemplate BorderStatePropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for Compressor001 view models and their design variant.
        /// </summary>
        public DataTemplate Compressor001PropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for Compressor002 view models and their design variant.
        /// </summary>
        public DataTemplate Compressor002PropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for BlockArrowAnalog view models and their design variant.
        /// </summary>
        public DataTemplate BlockArrowAnalogPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for AlarmForm view models and their design variant.
        /// </summary>
        public DataTemplate AlarmFormPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for SwitchButton view models, which are tested before the classic and plain
        /// buttons.
        /// </summary>
        public DataTemplate SwitchButtonPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for ProtectionTimer view models and their design variant.
        /// </summary>
        public DataTemplate ProtectionTimerPropertiesTemplate { get; set; }
        
        /// <summary>
        /// Returned for the BlockS view models from the FormSwitchItems folder.
        /// </summary>
        public DataTemplate BlockSPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for the BlockI view models from the FormSwitchItems folder.
        /// </summary>
        public DataTemplate BlockIPropertiesTemplate { get; set; }
        
        /// <summary>
        /// Returned for SwitchPID view models and their design variant.
        /// </summary>
        public DataTemplate SwitchPIDPropertiesTemplate { get; set; }
        
        /// <summary>
        /// Returned for StartupTimer view models and their design variant.
        /// </summary>
        public DataTemplate StartupTimerPropertiesTemplate { get; set; }
        
        /// <summary>
        /// Returned for GroupIndicatorItem view models and their design variant.
        /// </summary>
        public DataTemplate GroupIndicatorItemPropertiesTemplate { get; set; }
        
        /// <summary>
        /// Returned for SelectPic view models and their design variant.
        /// </summary>
        public DataTemplate SelectPicPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for DateTimeLabel view models and their design variant.
        /// </summary>
        public DataTemplate DateTimeLabelPropertiesTemplate { get; set; }

        /// <summary>
        /// Returned for ValueInput view models and their design variant.
        /// </summary>
        public DataTemplate ValueInputPropertiesTemplate { get; set; }
        
        /// <summary>
        /// Returned for AlarmsListViewModel and AlarmsListViewModelDesign, which come from the
        /// AlarmsListView namespace.
        /// </summary>
        public DataTemplate AlarmsListPropertiesTemplate { get; set; }

        #endregion

        /// <summary>
        /// Walks the tests top to bottom and returns at the first match. For example, a
        /// ValveViewModel fails the 26 earlier tests and then gets ValvePropertiesTemplate. A null
        /// result means this selector offers no template for the item.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The container must be a FrameworkElement and the item non-null. Otherwise no type
            // test runs and the method falls through to null.
            if (container is FrameworkElement element && item != null)
            {
                // Each test accepts the run-time view model or its design class. Because `is` also
                // matches subclasses, a type deriving from one tested earlier would get that
                // earlier template.
                if (item is AnalogValue003ViewModel || item is AnalogValue003ViewModelDesign)
                    return AnalogValue003PropertiesTemplate;

                if (item is ElectroValve01ViewModel || item is ElectroValve01ViewModelDesign)
                    return ElectroValve01PropertiesTemplate;

                if (item is RegValve01ViewModel || item is RegValve01ViewModelDesign)
                    return RegValve01PropertiesTemplate;

                if (item is ElectroValve02ViewModel || item is ElectroValve02ViewModelDesign)
                    return ElectroValve02PropertiesTemplate;

                if (item is CustomValve01ViewModel || item is CustomValve01ViewModelDesign)
                    return CustomValve01PropertiesTemplate;

                if (item is TextLabelViewModel || item is TextLabelViewModelDesign)
                    return TextLabelPropertiesTemplate;

                if (item is TextLabelSwitchViewModel || item is TextLabelSwitchViewModelDesign)
                    return TextLabelSwitchPropertiesTemplate;

                if (item is AlarmLabelSwitchViewModel || item is AlarmLabelSwitchViewModelDesign)
                    return AlarmLabelSwitchPropertiesTemplate;

                if (item is TextLabelDiscreteViewModel || item is TextLabelDiscreteViewModelDesign)
                    return TextLabelDiscretePropertiesTemplate;

                if (item is ValueLabelViewModel || item is ValueLabelViewModelDesign)
                    return ValueLabelPropertiesTemplate;

                if (item is ValueBorderLabelViewModel || item is ValueBorderLabelViewModelDesign)
                    return ValueBorderLabelPropertiesTemplate;

                // BlockS and BlockI live under FormSwitchItems rather than directly under Library.
                if (item is BlockSViewModel || item is BlockSViewModelDesign)
                    return BlockSPropertiesTemplate;

                if (item is BlockIViewModel || item is BlockIViewModelDesign)
                    return BlockIPropertiesTemplate;

                if (item is RectangleViewModel || item is RectangleViewModelDesign)
                    return RectanglePropertiesTemplate;

                if (item is RectangleStateViewModel || item is RectangleStateViewModelDesign)
                    return RectangleStatePropertiesTemplate;

                if (item is EllipseViewModel || item is EllipseViewModelDesign)
                    return EllipsePropertiesTemplate;

                if (item is EllipseStateViewModel || item is EllipseStateViewModelDesign)
                    return EllipseStatePropertiesTemplate;

                if (item is EllipseSwitchViewModel || item is EllipseSwitchViewModelDesign)
                    return EllipseSwitchPropertiesTemplate;

                if (item is BlockArrowViewModel || item is BlockArrowViewModelDesign)
                    return BlockArrowPropertiesTemplate;

                // The switch, classic and navigation buttons are tested before the plain Button.
                // That order only changes the result if one of these types derives from another.
                if (item is SwitchButtonViewModel || item is SwitchButtonViewModelDesign)
                    return SwitchButtonPropertiesTemplate;

                if (item is ClassicButtonViewModel || item is ClassicButtonViewModelDesign)
                    return ClassicButtonPropertiesTemplate;

                if (item is NavigationClassicButtonViewModel || item is NavigationClassicButtonViewModelDesign)
                    return NavigationClassicButtonPropertiesTemplate;

                if (item is ButtonViewModel || item is ButtonViewModelDesign)
                    return ButtonPropertiesTemplate;

                if (item is ImageViewModel || item is ImageViewModelDesign)
                    return ImagePropertiesTemplate;

                if (item is ArrowViewModel || item is ArrowViewModelDesign)
                    return ArrowPropertiesTemplate;

                if (item is BorderStateViewModel || item is BorderStateViewModelDesign)
                    return BorderStatePropertiesTemplate;

                if (item is ValveViewModel || item is ValveViewModelDesign)
                    return ValvePropertiesTemplate;

                // This match returns the template whose property name ends in
                // ItemPropertiesTemplate rather than the view model's own name.
                if (item is LineAnalogStateViewModel || item is LineAnalogStateViewModelDesign)
                    return LineAnalogStateItemPropertiesTemplate;

                if (item is Valve002ViewModel || item is Valve002ViewModelDesign)
                    return Valve002PropertiesTemplate;

                if (item is InputsViewModel || item is InputsViewModelDesign)
                    return InputsPropertiesTemplate;

                if (item is BlowerViewModel || item is BlowerViewModelDesign)
                    return BlowerPropertiesTemplate;

                if (item is Blower02ViewModel || item is Blower02ViewModelDesign)
                    return Blower02PropertiesTemplate;

                if (item is Pump001ViewModel || item is Pump001ViewModelDesign)
                    return Pump001PropertiesTemplate;

                if (item is SignalingDevice01ViewModel || item is SignalingDevice01ViewModelDesign)
                    return SignalingDevice01PropertiesTemplate;

                // ProgressViewModel maps to ProgressItemPropertiesTemplate, so a search by view
                // model name alone misses it.
                if (item is ProgressViewModel || item is ProgressViewModelDesign)
                    return ProgressItemPropertiesTemplate;

                if (item is ProtectValve001ViewModel || item is ProtectValve001ViewModelDesign)
                    return ProtectValve001PropertiesTemplate;

                if (item is ProtectValveMViewModel || item is ProtectValveMViewModelDesign)
                    return ProtectValveMPropertiesTemplate;

                if (item is ProtectValveM90ViewModel || item is ProtectValveM90ViewModelDesign)
                    return ProtectValveM90PropertiesTemplate;

                if (item is Compressor001ViewModel || item is Compressor001ViewModelDesign)
                    return Compressor001PropertiesTemplate;

                if (item is Compressor002ViewModel || item is Compressor002ViewModelDesign)
                    return Compressor002PropertiesTemplate;

                if (item is BlockArrowAnalogViewModel || item is BlockArrowAnalogViewModelDesign)
                    return BlockArrowAnalogPropertiesTemplate;

                if (item is AlarmFormViewModel || item is AlarmFormViewModelDesign)
                    return AlarmFormPropertiesTemplate;

                if (item is ProtectionTimerViewModel || item is ProtectionTimerViewModelDesign)
                    return ProtectionTimerPropertiesTemplate;

                if (item is SwitchPIDViewModel || item is SwitchPIDViewModelDesign)
                    return SwitchPIDPropertiesTemplate;

                if (item is StartupTimerViewModel || item is StartupTimerViewModelDesign)
                    return StartupTimerPropertiesTemplate;

                if (item is GroupIndicatorItemViewModel || item is GroupIndicatorItemViewModelDesign)
                    return GroupIndicatorItemPropertiesTemplate;

                if (item is SelectPicViewModel || item is SelectPicViewModelDesign)
                    return SelectPicPropertiesTemplate;

                if (item is DateTimeLabelViewModel || item is DateTimeLabelViewModelDesign)
                    return DateTimeLabelPropertiesTemplate;

                if (item is ValueInputViewModel || item is ValueInputViewModelDesign)
                    return ValueInputPropertiesTemplate;

                // This is the last test; an item of any type not listed above falls through to
                // null.
                if (item is AlarmsListViewModel || item is AlarmsListViewModelDesign)
                    return AlarmsListPropertiesTemplate;
            }
        
            // Reached when the guard fails or no test matches. A matched item whose template
            // property was never assigned also gets null, but from its own return above.
            return null;
        }
    }
}
