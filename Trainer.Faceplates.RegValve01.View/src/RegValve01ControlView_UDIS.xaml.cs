/*
 * A WPF user control variant whose code only loads its XAML markup at construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Faceplates.RegValve01.View
{
    /// <summary>
    /// Interaction logic for RegValve01ControlView_UDIS.xaml
    /// </summary>
    public partial class RegValve01ControlView_UDIS : UserControl
    {
        public RegValve01ControlView_UDIS()
        {
            // Elements named in the markup stay unset until this call runs.
            InitializeComponent();
        }
    }
}
