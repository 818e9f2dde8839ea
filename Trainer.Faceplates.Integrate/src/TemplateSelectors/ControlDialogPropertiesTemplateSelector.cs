/*
 * Picks the properties panel template shown in a faceplate dialog, based on the runtime type of
 * the bound view model. The templates are assigned from XAML through the properties;
 * SelectTemplate accepts either the live view model or its design-time counterpart for each kind,
 * so the designer preview and the running program show the same panel. A null item, a container
 * that is not a FrameworkElement, or any view model type not listed gets EmptyPropertiesTemplate.
 * Because matching is by concrete type, it depends on FaceplatesViewModelManager creating exactly
 * these view model classes.
 */
using System.Windows;
using System.Windows.Controls;
using Trainer.Faceplates.AVO01.ViewModel;
using Trainer.Faceplates.AVO01.ViewModel.Design;
using Trainer.Faceplates.CustomValve01.ViewModel;
using Trainer.Faceplates.CustomValve01.ViewModel.Design;
using Trainer.Faceplates.Dso01.ViewModel;
using Trainer.Faceplates.Dso01.ViewModel.Design;
using Trainer.Faceplates.Dso02.ViewModel;
using Trainer.Faceplates.Dso02.ViewModel.Design;
using Trainer.Faceplates.ElectroValve01.ViewModel;
using Trainer.Faceplates.ElectroValve01.ViewModel.Design;
using Trainer.Faceplates.ElectroValve02.ViewModel;
using Trainer.Faceplates.ElectroValve02.ViewModel.Design;
using Trainer.Faceplates.Louvers01.ViewModel;
using Trainer.Faceplates.Louvers01.ViewModel.Design;
using Trainer.Faceplates.Louvers02.ViewModel;
using Trainer.Faceplates.Louvers02.ViewModel.Design;
using Trainer.Faceplates.MonAnS.ViewModel;
using Trainer.Faceplates.MonAnS.ViewModel.Design;
using Trainer.Faceplates.Pump01.ViewModel;
using Trainer.Faceplates.Pump01.ViewModel.Design;
using Trainer.Faceplates.Pump02.ViewModel;
using Trainer.Faceplates.Pump02.ViewModel.Design;
using Trainer.Faceplates.Pump03.ViewModel;
using Trainer.Faceplates.Pump03.ViewModel.Design;
using Trainer.Faceplates.PulseValve01.ViewModel;
using Trainer.Faceplates.PulseValve01.ViewModel.Design;
using Trainer.Faceplates.RegValve01.ViewModel;
using Trainer.Faceplates.RegValve01.ViewModel.Design;
using Trainer.Faceplates.RegValve02.ViewModel;
using Trainer.Faceplates.RegValve02.ViewModel.Design;
using Trainer.Faceplates.RegValve03.ViewModel;
using Trainer.Faceplates.RegValve03.ViewModel.Design;
using Trainer.Faceplates.SPID.ViewModel;
using Trainer.Faceplates.SPID.ViewModel.Design;
using Trainer.Faceplates.Safe01.ViewModel;
using Trainer.Faceplates.Safe01.ViewModel.Design;

namespace Trainer.Faceplates.Integrate.TemplateSelectors
{
    /// <summary>
    /// WPF calls SelectTemplate whenever the content it is attached to changes; this class holds no
    /// state besides the templates.
    /// </summary>
    public class ControlDialogPropertiesTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each template stays null until set in XAML; a matching item whose template was never set
        /// gets null back rather than the empty template.
        /// </summary>
        public DataTemplate? MonAnSControlPropertiesTemplate { get; set; }
        public DataTemplate? ElectroValve01ControlPropertiesTemplate { get; set; }
        public DataTemplate? ElectroValve02ControlPropertiesTemplate { get; set; }
        public DataTemplate? RegValve01ControlPropertiesTemplate { get; set; }
        public DataTemplate? RegValve02ControlPropertiesTemplate { get; set; }
        public DataTemplate? RegValve03ControlPropertiesTemplate { get; set; }
        public DataTemplate? SPIDPropertiesTemplate { get; set; }
        public DataTemplate? Pump01PropertiesTemplate { get; set; }
        public DataTemplate? Pump02PropertiesTemplate { get; set; }
        public DataTemplate? Pump03PropertiesTemplate { get; set; }
        public DataTemplate? AVO01PropertiesTemplate { get; set; }
        public DataTemplate? CustomValve01FaceplatePropertiesTemplate { get; set; }
        public DataTemplate? Louvers01PropertiesTemplate { get; set; }
        public DataTemplate? Louvers02PropertiesTemplate { get; set; }
        public DataTemplate? Dso01PropertiesTemplate { get; set; }
        public DataTemplate? Safe01PropertiesTemplate { get; set; }
        public DataTemplate? Dso02PropertiesTemplate { get; set; }
        public DataTemplate? PulseValve01PropertiesTemplate { get; set; }
        /// <summary>
        /// Fallback for anything that is not one of the listed view model types, including the base
        /// view model and design-time data of other types.
        /// </summary>
        public DataTemplate? EmptyPropertiesTemplate { get; set; }

        /// <summary>
        /// Tests run top to bottom and the first match returns, so if a type ever derived from two
        /// listed types, the earlier test would decide. Example: a Pump02ViewModel fails the first
        /// eight tests, matches the ninth and gets Pump02PropertiesTemplate.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Both conditions must hold before any type test; otherwise control drops straight to
            // the empty template.
            if (container is FrameworkElement element && item != null)
            {
                // The Design type is accepted alongside the runtime type so the designer's sample
                // data shows the real panel.
                if (item is MonAnSControlViewModel || item is MonAnSControlViewModelDesign)
                {
                    return MonAnSControlPropertiesTemplate;
                }
                else if (item is ElectroValve01ControlViewModel || item is ElectroValve01ControlViewModelDesign)
                {
                    return ElectroValve01ControlPropertiesTemplate;
                }
                else if (item is ElectroValve02ControlViewModel || item is ElectroValve02ControlViewModelDesign)
                {
                    return ElectroValve02ControlPropertiesTemplate;
                }
                else if (item is RegValve01ControlViewModel || item is RegValve01ControlViewModelDesign)
                {
                    return RegValve01ControlPropertiesTemplate;
                }
                else if (item is RegValve02ControlViewModel || item is RegValve02ControlViewModelDesign)
                {
                    return RegValve02ControlPropertiesTemplate;
                }
                else if (item is RegValve03ControlViewModel || item is RegValve03ControlViewModelDesign)
                {
                    return RegValve03ControlPropertiesTemplate;
                }
                else if (item is SPIDViewModel || item is SPIDViewModelDesign)
                {
                    return SPIDPropertiesTemplate;
                }
                else if (item is Pump01ViewModel || item is Pump01ViewModelDesign)
                {
                    return Pump01PropertiesTemplate;
                }
                else if (item is Pump02ViewModel || item is Pump02ViewModelDesign)
                {
                    return Pump02PropertiesTemplate;
                }
                else if (item is Pump03ViewModel || item is Pump03ViewModelDesign)
                {
                    return Pump03PropertiesTemplate;
                }
                else if (item is AVO01ViewModel || item is AVO01ViewModelDesign)
                {
                    return AVO01PropertiesTemplate;
                }
                else if (item is CustomValve01FaceplateViewModel || item is CustomValve01FaceplateViewModelDesign)
                {
                    return CustomValve01FaceplatePropertiesTemplate;
                }
                else if (item is Louvers01ViewModel || item is Louvers01ViewModelDesign)
                {
                    return Louvers01PropertiesTemplate;
                }
                else if (item is Louvers02ViewModel || item is Louvers02ViewModelDesign)
                {
                    return Louvers02PropertiesTemplate;
                }
                else if (item is Dso01ViewModel || item is Dso01ViewModelDesign)
                {
                    return Dso01PropertiesTemplate;
                }
                else if (item is Safe01ViewModel || item is Safe01ViewModelDesign)
                {
                    return Safe01PropertiesTemplate;
                }
                else if (item is Dso02ViewModel || item is Dso02ViewModelDesign)
                {
                    return Dso02PropertiesTemplate;
                }
                else if (item is PulseValve01ControlViewModel || item is PulseValve01ControlViewModelDesign)
                {
                    return PulseValve01PropertiesTemplate;
                }
            }
            // Reached for a null item, a non-FrameworkElement container, or a type none of the
            // tests matched.
            return EmptyPropertiesTemplate;
        }
    }
}
