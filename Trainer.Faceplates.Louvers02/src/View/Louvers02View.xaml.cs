/*
 * WPF user control whose constructor just loads its markup-defined content.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Louvers02.View
{
    public partial class Louvers02View : UserControl
    {
        public Louvers02View()
        {
            InitializeComponent();
        }
    }
}
