/*
 * Code-behind for a WPF user control whose content and bindings come wholly from its XAML, loaded
 * in the constructor.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Louvers01.View
{
    /// <summary>
    /// Interaction logic for Louvers01FaceplateView_UPN.xaml
    /// </summary>
    public partial class Louvers01FaceplateView_UPN : UserControl
    {
        public Louvers01FaceplateView_UPN()
        {
            InitializeComponent();
        }
    }
}
