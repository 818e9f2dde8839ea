/*
 * Code-behind for a WPF control whose constructor loads the paired XAML markup and does nothing
 * else.
 */
using System.Windows.Controls;
namespace Trainer.Model.Item.Library.RegValve01.View.Properties
{
    /// <summary>
    /// Interaction logic for RegValve01PropertiesView.xaml
    /// </summary>
    public partial class RegValve01PropertiesView : UserControl
    {
        public RegValve01PropertiesView()
        {
            InitializeComponent();
        }
    }
}
