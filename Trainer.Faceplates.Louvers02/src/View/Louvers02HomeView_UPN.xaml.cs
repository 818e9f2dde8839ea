/*
 * WPF user control; its constructor only runs InitializeComponent, loading the markup-declared
 * content.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Louvers02.View
{
    public partial class Louvers02HomeView_UPN : UserControl
    {
        public Louvers02HomeView_UPN()
        {
            InitializeComponent();
        }
    }
}
