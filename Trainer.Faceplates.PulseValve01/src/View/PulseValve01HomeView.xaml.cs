/*
 * Home panel code-behind with no logic beyond building its XAML layout.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.PulseValve01.View
{
    public partial class PulseValve01HomeView : UserControl
    {
        public PulseValve01HomeView()
        {
            InitializeComponent();
        }
    }
}
