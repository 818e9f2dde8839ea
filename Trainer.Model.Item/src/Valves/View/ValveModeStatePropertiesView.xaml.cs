/*
 * Code-behind for a WPF user control whose content is defined entirely in its XAML markup.
 */
#nullable enable

using System.Windows.Controls;

namespace Trainer.Model.Item.Valves.View;

/// <summary>
/// Логика взаимодействия для ValveModeStatePropertiesView.xaml
/// </summary>
public partial class ValveModeStatePropertiesView : UserControl
{
    public ValveModeStatePropertiesView()
    {
        // Builds the control's elements from the XAML; nothing exists before this call.
        InitializeComponent();
    }
}
