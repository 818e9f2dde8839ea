/*
 * Code-behind for a WPF user control whose content is defined entirely in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Trainer.Model.Item.Library.AlarmsListView.ViewModel;

namespace Trainer.Model.Item.Library.AlarmsListView.View
{
    /// <summary>
    /// Interaction logic for AlarmsListViewView.xaml
    /// </summary>
    public partial class AlarmsListViewView : UserControl
    {
        public AlarmsListViewView()
        {
            // Loads the XAML markup; elements named in it are unset before this call.
            InitializeComponent();
        }
    }
}
