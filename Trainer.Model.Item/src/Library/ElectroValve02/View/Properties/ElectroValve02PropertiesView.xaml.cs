/*
 * Code-behind for the properties view; the constructor only loads its XAML-defined content.
 */
namespace Trainer.Model.Item.Library.ElectroValve02.View.Properties;

public partial class ElectroValve02PropertiesView
{
    public ElectroValve02PropertiesView()
    {
        InitializeComponent();
    }
}
