/*
 * A second WPF user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Trainer.Model.Item.Library.Blower02.View
{
    public partial class Blower02View : UserControl
    {
        public Blower02View()
        {
            InitializeComponent();
        }
    }
}
