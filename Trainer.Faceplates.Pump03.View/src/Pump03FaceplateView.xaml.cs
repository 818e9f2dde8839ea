/*
 * Code-behind for a WPF user control that loads its layout from XAML.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Pump03.View
{
    public partial class Pump03FaceplateView : UserControl
    {
        public Pump03FaceplateView()
        {
            InitializeComponent();
        }
    }
}
