/*
 * WPF user control whose constructor builds its visual tree from XAML.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Pump03.View
{
    public partial class Pump03FaceplateView_UPN : UserControl
    {
        public Pump03FaceplateView_UPN()
        {
            InitializeComponent();
        }
    }
}
