/*
 * Code-behind whose constructor only builds this control's XAML-declared visual tree.
 */
using System.Windows.Controls;

namespace Trainer.Model.Item.Library.ElectroValve01.View;

public partial class ElectroValve01v02View : UserControl
{
    public ElectroValve01v02View()
    {
        InitializeComponent();
    }
}
