/*
 * Code-behind for a WPF properties user control whose constructor builds its content from the
 * paired XAML markup.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Pump03.View.Properties
{
    /// <summary>
    /// Interaction logic for Pump03PropertiesView.xaml
    /// </summary>
    public partial class Pump03PropertiesView : UserControl
    {
        public Pump03PropertiesView()
        {
            InitializeComponent();
        }
    }
}
