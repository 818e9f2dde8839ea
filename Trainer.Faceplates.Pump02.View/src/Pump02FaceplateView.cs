/*
 * Pump faceplate control; the code here only builds its layout when constructed.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Pump02.View
{
    /// <summary>
    /// Interaction logic for Pump02FaceplateView.xaml
    /// </summary>
    public partial class Pump02FaceplateView : UserControl
    {
        public Pump02FaceplateView()
        {
            // Named elements in the layout are null until this call returns.
            InitializeComponent();
        }
    }
}
