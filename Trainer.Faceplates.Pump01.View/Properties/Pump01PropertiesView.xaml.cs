/*
 * Code-behind for a WPF UserControl whose constructor only calls InitializeComponent to load the
 * content defined in its XAML.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Pump01.View.Properties
{
    /// <summary>
    /// Interaction logic for Pump01PropertiesView.xaml
    /// </summary>
    public partial class Pump01PropertiesView : UserControl
    {
        public Pump01PropertiesView()
        {
            InitializeComponent();
        }
    }
}
