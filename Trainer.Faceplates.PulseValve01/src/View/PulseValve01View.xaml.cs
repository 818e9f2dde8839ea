/*
 * Main view code-behind; the constructor just builds the layout declared in the matching XAML.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.PulseValve01.View
{
    /// <summary>
    /// Interaction logic for PulseValve01View.xaml
    /// </summary>
    public partial class PulseValve01View : UserControl
    {
        public PulseValve01View()
        {
            InitializeComponent();
        }
    }
}
