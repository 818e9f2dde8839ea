/*
 * Backs the detailed view; as with the control view, its markup defines it entirely.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.ElectroValve02.View
{
    /// <summary>
    /// Interaction logic for ElectroValve02View.xaml
    /// </summary>
    public partial class ElectroValve02View : UserControl
    {
        public ElectroValve02View()
        {
            // Builds the element tree from markup before anything can use it.
            InitializeComponent();
        }
    }
}
