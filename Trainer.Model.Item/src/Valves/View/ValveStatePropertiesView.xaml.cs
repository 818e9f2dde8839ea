#nullable enable

using System.Windows.Controls;

namespace Trainer.Model.Item.Valves.View;

/// <summary>
/// Логика взаимодействия для ValveStatePropertiesView.xaml
/// </summary>
public partial class ValveStatePropertiesView : UserControl
{
    public ValveStatePropertiesView()
    {
        InitializeComponent();
    }
}
