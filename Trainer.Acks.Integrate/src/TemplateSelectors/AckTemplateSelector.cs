/*
 * Picks the main acknowledgement template by view model type, treating design-time types like
 * their runtime types, by the same rules as the properties selector but with its own templates.
 */
using System.Windows;
using System.Windows.Controls;
using Trainer.Acks.Deblock.ViewModels;
using Trainer.Acks.Deblock.ViewModels.Design;
using Trainer.Acks.TurnOff.ViewModels;
using Trainer.Acks.TurnOff.ViewModels.Design;

namespace Trainer.Acks.Integrate.TemplateSelectors;

public class AckTemplateSelector : DataTemplateSelector
{
    public DataTemplate DeblockAckTemplate { get; set; }

    public DataTemplate TurnOffAckTemplate { get; set; }

    public DataTemplate EmptyTemplate { get; set; }
        
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        if (container is not FrameworkElement || item is null)
        {
            return EmptyTemplate;
        }

        if (item is DeblockAckViewModel || item is DeblockAckViewModelDesign)
        {
            return DeblockAckTemplate;
        }

        if (item is TurnOffAckViewModel || item is TurnOffAckViewModelDesign)
        {
            return TurnOffAckTemplate;
        }

        // Unmatched types, such as the base view model, get the empty template.
        return EmptyTemplate;
    }
}
