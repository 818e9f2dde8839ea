/*
 * Code-behind for a WPF user control with no logic of its own; everything it shows is declared in
 * its paired XAML.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Louvers01.View
{
    /// <summary>
    /// Interaction logic for Louvers01FaceplateView.xaml
    /// </summary>
    public partial class Louvers01FaceplateView : UserControl
    {
        public Louvers01FaceplateView()
        {
            InitializeComponent();
        }
    }
}
