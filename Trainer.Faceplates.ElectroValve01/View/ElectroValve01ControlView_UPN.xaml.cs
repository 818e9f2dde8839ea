/*
 * Backs a compact control view that holds no logic of its own.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.ElectroValve01.View
{
    /// <summary>
    /// Interaction logic for ElectroValve01ControlView_UPN.xaml
    /// </summary>
    public partial class ElectroValve01ControlView_UPN : UserControl
    {
        public ElectroValve01ControlView_UPN()
        {
            // Loads the layout from markup; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
