/*
 * Code-behind whose only logic is the constructor calling InitializeComponent to load the
 * XAML-defined layout.
 */
using System.Windows.Controls;

namespace Trainer.Model.Item.Library.ElectroValve01.View.Properties;

public partial class ElectroValve01PropertiesView : UserControl
{
    public ElectroValve01PropertiesView()
    {
        InitializeComponent();
    }
}
