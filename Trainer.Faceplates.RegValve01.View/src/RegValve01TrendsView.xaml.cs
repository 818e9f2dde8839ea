/*
 * A WPF user control for trends whose code-behind only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.RegValve01.View
{
    /// <summary>
    /// Interaction logic for RegValve01TrendsView.xaml
    /// </summary>
    public partial class RegValve01TrendsView : UserControl
    {
        public RegValve01TrendsView()
        {
            // The control shows nothing without this call.
            InitializeComponent();
        }
    }
}
