/*
 * Alternative pump home view control; the code here only constructs its layout.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Pump02.View
{
    /// <summary>
    /// Interaction logic for Pump02HomeView_UPN.xaml
    /// </summary>
    public partial class Pump02HomeView_UPN : UserControl
    {
        public Pump02HomeView_UPN()
        {
            // Code that touches named elements belongs after this call.
            InitializeComponent();
        }
    }
}
