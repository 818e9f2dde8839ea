/*
 * Code-behind for a WPF user control; its whole layout is defined in XAML and loaded by the
 * constructor.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Louvers01.View.Properties
{
    /// <summary>
    /// Interaction logic for Louvers01PropertiesView.xaml
    /// </summary>
    public partial class Louvers01PropertiesView : UserControl
    {
        public Louvers01PropertiesView()
        {
            InitializeComponent();
        }
    }
}
