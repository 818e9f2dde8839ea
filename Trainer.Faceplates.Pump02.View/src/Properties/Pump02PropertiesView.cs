/*
 * Pump properties panel control; its visible content comes from the markup loaded on construction.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Pump02.View.Properties
{
    /// <summary>
    /// Interaction logic for Pump02PropertiesView.xaml
    /// </summary>
    public partial class Pump02PropertiesView : UserControl
    {
        public Pump02PropertiesView()
        {
            // Must run before any named child element is read.
            InitializeComponent();
        }
    }
}
