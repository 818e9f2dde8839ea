/*
 * Chooses the template for the value-change panel. A view model that implements
 * IChangeValuePropertiesViewModel gets PercentTemplate when IsPercentageChangeValuePanel is true
 * and ValueTemplate otherwise. Any other item gets EmptyTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using Trainer.Faceplates.Base.Interfaces;

namespace Trainer.Faceplates.Base.TemplateSelectors
{
    public class ChangeValueTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ValueTemplate { get; set; }

        public DataTemplate PercentTemplate { get; set; }

        public DataTemplate EmptyTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item, or a container that is not a FrameworkElement, falls through to
            // EmptyTemplate. Any template property left unset is returned as null.
            if (container is FrameworkElement element && item != null)
            {
                if (item is IChangeValuePropertiesViewModel propertiesViewModel)
                {
                    if (propertiesViewModel.IsPercentageChangeValuePanel)
                        return PercentTemplate;

                    return ValueTemplate;
                }
            }

            return EmptyTemplate;
        }
    }
}
