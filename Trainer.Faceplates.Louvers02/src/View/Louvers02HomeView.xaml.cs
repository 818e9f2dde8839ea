/*
 * WPF user control whose constructor only loads the content declared in its markup.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Louvers02.View
{
    public partial class Louvers02HomeView : UserControl
    {
        public Louvers02HomeView()
        {
            InitializeComponent();
        }
    }
}
