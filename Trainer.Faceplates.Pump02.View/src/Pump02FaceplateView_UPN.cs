/*
 * Alternative pump faceplate control; constructing it here just builds its markup layout.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Pump02.View
{
    /// <summary>
    /// Interaction logic for Pump02FaceplateView_UPN.xaml
    /// </summary>
    public partial class Pump02FaceplateView_UPN : UserControl
    {
        public Pump02FaceplateView_UPN()
        {
            // Loads the paired XAML markup into this control.
            InitializeComponent();
        }
    }
}
