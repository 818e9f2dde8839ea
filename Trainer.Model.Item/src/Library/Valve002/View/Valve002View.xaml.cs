/*
 * Code-behind for a WPF user control that only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Trainer.Model.Item.Library.Valve002.View
{
    public partial class Valve002View : UserControl
    {
        public Valve002View()
        {
            InitializeComponent();
        }
    }
}
