/*
 * WPF user control whose constructor only builds the content declared in its markup.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Louvers02.View
{
    public partial class Louvers02TrendsView : UserControl
    {
        public Louvers02TrendsView()
        {
            InitializeComponent();
        }
    }
}
