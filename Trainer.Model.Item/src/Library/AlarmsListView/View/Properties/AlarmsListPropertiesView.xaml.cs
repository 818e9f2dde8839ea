/*
 * Code-behind for a WPF user control that only loads the layout declared in its XAML.
 */
using System.Windows.Controls;
using System.Windows.Media;

using FontFamily = System.Windows.Media.FontFamily;

namespace Trainer.Model.Item.Library.AlarmsListView.View.Properties
{
    /// <summary>
    /// Логика взаимодействия для AlarmsListPropertiesView.xaml
    /// </summary>
    public partial class AlarmsListPropertiesView : UserControl
    {
        public AlarmsListPropertiesView()
        {            
            // Must stay the first step so that elements named in the XAML exist.
            InitializeComponent();
        }
    }
}
