/*
 * WPF user control; the constructor loads the markup defined in XAML.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Pump03.View
{
    public partial class Pump03HomeView_UPN : UserControl
    {
        public Pump03HomeView_UPN()
        {
            InitializeComponent();
        }
    }
}
