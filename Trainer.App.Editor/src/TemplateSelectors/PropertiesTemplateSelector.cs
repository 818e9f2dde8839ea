/*
 * Picks the properties panel template from the runtime type of the selected item. The checks run
 * in a fixed order, item, group, form and then project, and the first match wins. If nothing
 * matches, it returns null.
 */
using System.Windows;
using System.Windows.Controls;
using Trainer.Model.GroupItems.ViewModel;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.Form.ViewModel;
using Trainer.Model.Project.ViewModel;

namespace Trainer.App.Editor.TemplateSelectors;

/// <summary>
/// Выбор шаблона свойств, в зависимости от выбранного элемента
/// </summary>
public class PropertiesTemplateSelector : DataTemplateSelector
{
    public DataTemplate? ProjectPropertiesTemplate { get; set; }
    public DataTemplate? FormPropertiesTemplate { get; set; }
    public DataTemplate? GroupPropertiesTemplate { get; set; }
    public DataTemplate? ItemPropertiesTemplate { get; set; }

    public override DataTemplate? SelectTemplate(object item, DependencyObject container)
    {
        // A null item, or a container that is not a FrameworkElement, gets null, and the same
        // happens when the matching template property was never set.
        if (container is FrameworkElement element && item != null)
        {
            // Items are checked first, so an object that matches both an item type and a later
            // type gets the item template.
            if (item is FormItemViewModel
                || item is BaseFormItemViewModel)
            {
                return ItemPropertiesTemplate;
            }
            if (item is GroupViewModel)
            {
                return GroupPropertiesTemplate;
            }
            if (item is FormViewModel
                || item is BaseFormViewModel)
            {
                return FormPropertiesTemplate;
            }
            if (item is ProjectViewModel
                || item is BaseProjectViewModel)
            {
                return ProjectPropertiesTemplate;
            }
        }

        return null;
    }
}
