/*
 * WPF user control; the constructor just calls InitializeComponent to build its markup-defined
 * visual tree.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Louvers02.View
{
    public partial class Louvers02FaceplateView_UPN : UserControl
    {
        public Louvers02FaceplateView_UPN()
        {
            InitializeComponent();
        }
    }
}
