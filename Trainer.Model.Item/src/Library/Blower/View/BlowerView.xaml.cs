/*
 * WPF user control whose code-behind only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Trainer.Model.Item.Library.Blower.View
{
    public partial class BlowerView : UserControl
    {
        public BlowerView()
        {
            InitializeComponent();
        }
    }
}
