/*
 * Code-behind for a XAML view; the constructor builds the markup-defined element tree.
 */
namespace Trainer.Model.Item.Library.ElectroValve02.View;

public partial class ElectroValve02v01View
{
    public ElectroValve02v01View()
    {
        InitializeComponent();
    }
}
