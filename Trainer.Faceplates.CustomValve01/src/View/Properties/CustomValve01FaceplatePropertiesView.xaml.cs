/*
 * Code-behind for a WPF user control whose constructor builds its element tree from the paired
 * XAML markup.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.CustomValve01.View.Properties
{
    public partial class CustomValve01FaceplatePropertiesView: UserControl
    {
        public CustomValve01FaceplatePropertiesView()
        {
            InitializeComponent();
        }
    }
}
