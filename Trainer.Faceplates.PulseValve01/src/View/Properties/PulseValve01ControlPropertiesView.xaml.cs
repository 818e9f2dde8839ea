/*
 * Control properties panel code-behind whose constructor only loads its XAML layout and adds no
 * behavior.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.PulseValve01.View.Properties
{
    public partial class PulseValve01ControlPropertiesView : UserControl
    {
        public PulseValve01ControlPropertiesView()
        {
            InitializeComponent();
        }
    }
}
