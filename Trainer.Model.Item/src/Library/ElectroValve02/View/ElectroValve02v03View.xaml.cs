/*
 * Code-behind for a XAML view; the constructor builds the elements declared in markup.
 */
namespace Trainer.Model.Item.Library.ElectroValve02.View;

public partial class ElectroValve02v03View
{
    public ElectroValve02v03View()
    {
        InitializeComponent();
    }
}
