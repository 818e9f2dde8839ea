/*
 * Code-behind for a XAML view; the constructor only loads its markup-defined elements.
 */
namespace Trainer.Model.Item.Library.ElectroValve02.View;

public partial class ElectroValve02v02View
{
    public ElectroValve02v02View()
    {
        InitializeComponent();
    }
}
