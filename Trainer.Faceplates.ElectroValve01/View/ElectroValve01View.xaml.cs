/*
 * Backs the detailed view; as with the control view, its markup defines it entirely.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.ElectroValve01.View
{
    /// <summary>
    /// Interaction logic for ElectroValve01View.xaml
    /// </summary>
    public partial class ElectroValve01View : UserControl
    {
        public ElectroValve01View()
        {
            // Builds the element tree from markup before anything can use it.
            InitializeComponent();
        }
    }
}
