/*
 * General pump view control; creating it builds the markup-defined layout and nothing more here.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Pump02.View
{
    /// <summary>
    /// Interaction logic for Pump02View.xaml
    /// </summary>
    public partial class Pump02View : UserControl
    {
        public Pump02View()
        {
            InitializeComponent();
        }
    }
}
