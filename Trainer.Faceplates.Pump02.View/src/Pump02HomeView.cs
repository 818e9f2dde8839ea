/*
 * Pump home view control; its constructor builds the layout and adds nothing more here.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Pump02.View
{
    /// <summary>
    /// Interaction logic for Pump02HomeView.xaml
    /// </summary>
    public partial class Pump02HomeView : UserControl
    {
        public Pump02HomeView()
        {
            InitializeComponent();
        }
    }
}
