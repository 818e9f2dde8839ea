/*
 * Code-behind for the control panel; construction only loads the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.PulseValve01.View
{
    public partial class PulseValve01ControlView : UserControl
    {
        public PulseValve01ControlView()
        {
            InitializeComponent();
        }
    }
}
