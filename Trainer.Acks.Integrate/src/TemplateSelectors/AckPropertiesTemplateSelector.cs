/*
 * Picks the properties template for an acknowledgement view model by its runtime type, with each
 * design-time view model mapped to the same template as its runtime type so designer previews
 * match.
 */
using System.Windows;
using System.Windows.Controls;
using Trainer.Acks.Deblock.ViewModels;
using Trainer.Acks.Deblock.ViewModels.Design;
using Trainer.Acks.TurnOff.ViewModels;
using Trainer.Acks.TurnOff.ViewModels.Design;

namespace Trainer.Acks.Integrate.TemplateSelectors;

public class AckPropertiesTemplateSelector : DataTemplateSelector
{
    public DataTemplate DeblockAckPropertiesTemplate { get; set; }
    public DataTemplate TurnOffAckPropertiesTemplate { get; set; }

    public DataTemplate EmptyPropertiesTemplate { get; set; }
        
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        // A null item, or a container that is not a FrameworkElement, gets the empty template.
        if (container is not FrameworkElement || item is null)
        {
            return EmptyPropertiesTemplate;
        }

        if (item is DeblockAckViewModel || item is DeblockAckViewModelDesign)
        {
            return DeblockAckPropertiesTemplate;
        }
        
        if (item is TurnOffAckViewModel || item is TurnOffAckViewModelDesign)
        {
            return TurnOffAckPropertiesTemplate;
        }

        // Any other type, including the base view model, falls back to the empty template.
        return EmptyPropertiesTemplate;
    }
}
