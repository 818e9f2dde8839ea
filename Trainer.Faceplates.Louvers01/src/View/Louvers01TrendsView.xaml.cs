/*
 * Code-behind for a WPF user control that adds no behaviour beyond loading the layout defined in
 * its XAML.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Louvers01.View
{
    /// <summary>
    /// Interaction logic for Louvers01TrendsView.xaml
    /// </summary>
    public partial class Louvers01TrendsView : UserControl
    {
        public Louvers01TrendsView()
        {
            InitializeComponent();
        }
    }
}
