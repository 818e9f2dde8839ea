/*
 * Backs a compact control view that holds no logic of its own.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.ElectroValve02.View
{
    /// <summary>
    /// Interaction logic for ElectroValve02ControlView.xaml
    /// </summary>
    public partial class ElectroValve02ControlView : UserControl
    {
        public ElectroValve02ControlView()
        {
            // Loads the layout from markup; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
