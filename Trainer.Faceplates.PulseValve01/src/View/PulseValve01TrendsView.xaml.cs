/*
 * Trend panel code-behind; construction builds the XAML layout and nothing else.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.PulseValve01.View
{
    public partial class PulseValve01TrendsView : UserControl
    {
        public PulseValve01TrendsView()
        {
            InitializeComponent();
        }
    }
}
