/*
 * Picks the main faceplate dialog template from the faceplate kind and view variant the bound item
 * reports. Unlike the properties selector it tests interfaces, not concrete classes: the item has
 * to implement both IFaceplateType and IViewVariant, or EmptyTemplate is returned. The kind flag
 * selects a template family and Variant then chooses inside it; most families only tell
 * FaceplateVariant.UPN from everything else, while RegValve01 and SPID switch over their own
 * variant values. FaceplateTemplateConverter repeats this mapping for bindings, so a change made
 * here needs the same change there.
 */
using System.Windows;
using System.Windows.Controls;
using Trainer.Faceplates.Base.Interfaces;

namespace Trainer.Faceplates.Integrate.TemplateSelectors
{
    /// <summary>
    /// All choices come from the item's own flags; the templates are supplied from XAML and nothing
    /// else is stored.
    /// </summary>
    public class ControlDialogTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Templates come in a default and variant pairs; any left unset stays null and is returned
        /// as null when selected.
        /// </summary>
        public DataTemplate? MonAnSControlTemplate { get; set; }
        public DataTemplate? MonAnSControlTemplate_UPN { get; set; }
        public DataTemplate? ElectroValve01ControlTemplate { get; set; }
        public DataTemplate? ElectroValve01ControlTemplate_UPN { get; set; }
        public DataTemplate? ElectroValve02ControlTemplate { get; set; }
        public DataTemplate? RegValve01ControlTemplate { get; set; }
        public DataTemplate? RegValve01ControlTemplate_UDIS { get; set; }
        public DataTemplate? RegValve01ControlTemplate_UPN { get; set; }
        public DataTemplate? RegValve02ControlTemplate { get; set; }
        public DataTemplate? RegValve02ControlTemplate_UPN { get; set; }
        public DataTemplate? RegValve03ControlTemplate { get; set; }
        public DataTemplate? SPIDTemplate { get; set; }
        public DataTemplate? SPIDTemplate_UDIS { get; set; }
        public DataTemplate? SPIDTemplate_PSP { get; set; }
        public DataTemplate? SPIDTemplate_UPN { get; set; }
        public DataTemplate? Pump01Template { get; set; }
        public DataTemplate? Pump01Template_UPN { get; set; }
        public DataTemplate? Pump02Template { get; set; }
        public DataTemplate? Pump02Template_UPN { get; set; }
        public DataTemplate? Pump03Template { get; set; }
        public DataTemplate? Pump03Template_UPN { get; set; }
        public DataTemplate? AVO01Template { get; set; }
        public DataTemplate? AVO01Template_UPN { get; set; }
        public DataTemplate? CustomValve01FaceplateTemplate { get; set; }
        public DataTemplate? Louvers01Template { get; set; }
        public DataTemplate? Louvers01Template_UPN { get; set; }
        public DataTemplate? Louvers02Template { get; set; }
        public DataTemplate? Louvers02Template_UPN { get; set; }
        public DataTemplate? Dso01Template { get; set; }
        public DataTemplate? Dso01Template_UPN { get; set; }
        public DataTemplate? Safe01Template { get; set; }
        public DataTemplate? Safe01Template_UPN { get; set; }
        public DataTemplate? Dso02Template { get; set; }
        public DataTemplate? Dso02Template_UPN { get; set; }
        public DataTemplate? PulseValve01Template { get; set; }
        /// <summary>
        /// Fallback when the item lacks either interface or reports no known kind.
        /// </summary>
        public DataTemplate? EmptyTemplate { get; set; }

        /// <summary>
        /// Kind flags are tested in a fixed order and the first true one decides, so an item
        /// reporting two kinds gets the template of the earlier check. Example: an item with
        /// IsPump01 true and Variant UPN gets Pump01Template_UPN; the same item with any other
        /// Variant gets Pump01Template.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The container is only tested for its type; a container that is not a
            // FrameworkElement always gets the empty template.
            if (container is FrameworkElement element)
            {
                if (item is IFaceplateType faceplate)
                {
                    // The same item must implement both interfaces; an item that carries only the
                    // kind flags still falls through to EmptyTemplate.
                    if (item is IViewVariant viewVariant)
                    {
                        // Uses the IsAnalogControl flag of the interface, while the view model
                        // factory tests IsAnalog on the model.
                        if (faceplate.IsAnalogControl)
                        {
                            if (viewVariant.Variant == FaceplateVariant.UPN)
                            {
                                return MonAnSControlTemplate_UPN;
                            }
                            return MonAnSControlTemplate;
                        }
                        else if (faceplate.IsElectroValve01)
                        {
                            if (viewVariant.Variant == FaceplateVariant.UPN)
                            {
                                return ElectroValve01ControlTemplate_UPN;
                            }
                            return ElectroValve01ControlTemplate;
                        }
                        else if (faceplate.IsElectroValve02)
                        {
                            // ElectroValve02 has one template only, so Variant is not consulted.
                            return ElectroValve02ControlTemplate;
                        }
                        else if (faceplate.IsRegValve01)
                        {
                            // Only the UDIS and RegValve01UPN values have their own templates
                            // here; every other Variant value, whatever it is, returns the default
                            // RegValve01 template.
                            switch (viewVariant.Variant)
                            {
                                case FaceplateVariant.UDIS: return RegValve01ControlTemplate_UDIS;
                                case FaceplateVariant.RegValve01UPN: return RegValve01ControlTemplate_UPN;
                                default: return RegValve01ControlTemplate;
                            }
                        }
                        else if (faceplate.IsRegValve02)
                        {
                            if (viewVariant.Variant == FaceplateVariant.UPN)
                            {
                                return RegValve02ControlTemplate_UPN;
                            }
                            return RegValve02ControlTemplate;
                        }
                        else if (faceplate.IsRegValve03)
                        {
                            // RegValve03 has one template, so Variant is not read.
                            return RegValve03ControlTemplate;
                        }
                        else if (faceplate.IsSPID)
                        {
                            // SPID has three variant templates keyed by UDIS, PSP and SPIDUPN; any
                            // other value selects the default SPID template.
                            switch (viewVariant.Variant)
                            {
                                case FaceplateVariant.UDIS: return SPIDTemplate_UDIS;
                                case FaceplateVariant.PSP: return SPIDTemplate_PSP;
                                case FaceplateVariant.SPIDUPN: return SPIDTemplate_UPN;
                                default: return SPIDTemplate;
                            }
                        }
                        else if (faceplate.IsPump01)
                        {
                            if (viewVariant.Variant == FaceplateVariant.UPN)
                            {
                                return Pump01Template_UPN;
                            }
                            return Pump01Template;
                        }
                        else if (faceplate.IsPump02)
                        {
                            if (viewVariant.Variant == FaceplateVariant.UPN)
                            {
                                return Pump02Template_UPN;
                            }
                            return Pump02Template;
                        }
                        else if (faceplate.IsPump03)
                        {
                            if (viewVariant.Variant == FaceplateVariant.UPN)
                            {
                                return Pump03Template_UPN;
                            }
                            return Pump03Template;
                        }
                        else if (faceplate.IsAVO01)
                        {
                            if (viewVariant.Variant == FaceplateVariant.UPN)
                            {
                                return AVO01Template_UPN;
                            }
                            return AVO01Template;
                        }
                        else if (faceplate.IsCustomValve01)
                        {
                            // Single template for this kind; Variant is ignored.
                            return CustomValve01FaceplateTemplate;
                        }
                        else if (faceplate.IsLouvers01)
                        {
                            if (viewVariant.Variant == FaceplateVariant.UPN)
                            {
                                return Louvers01Template_UPN;
                            }
                            return Louvers01Template;
                        }
                        else if (faceplate.IsLouvers02)
                        {
                            if (viewVariant.Variant == FaceplateVariant.UPN)
                            {
                                return Louvers02Template_UPN;
                            }
                            return Louvers02Template;
                        }
                        else if (faceplate.IsDso01)
                        {
                            if (viewVariant.Variant == FaceplateVariant.UPN)
                            {
                                return Dso01Template_UPN;
                            }
                            return Dso01Template;
                        }
                        else if (faceplate.IsSafe01)
                        {
                            if (viewVariant.Variant == FaceplateVariant.UPN)
                            {
                                return Safe01Template_UPN;
                            }
                            return Safe01Template;
                        }
                        else if (faceplate.IsDso02)
                        {
                            if (viewVariant.Variant == FaceplateVariant.UPN)
                            {
                                return Dso02Template_UPN;
                            }
                            return Dso02Template;
                        }
                        else if (faceplate.IsPulseValve01)
                        {
                            // Single template for this kind, and the last kind checked; an item
                            // with no kind flag set continues to EmptyTemplate below.
                            return PulseValve01Template;
                        }
                    }
                }
            }
            // Reached when the container or interface checks fail or when every kind flag is
            // false.
            return EmptyTemplate;
        }
    }
}
