/*
 * Code-behind that instantiates the control's XAML content through InitializeComponent on
 * construction.
 */
using System.Windows.Controls;

namespace Trainer.Model.Item.Library.ElectroValve01.View;

public partial class ElectroValve01v04View : UserControl
{
    public ElectroValve01v04View()
    {
        InitializeComponent();
    }
}
