/*
 * Code-behind for a WPF user control in the properties views; its constructor only loads the XAML
 * markup, with no added logic.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.MonAnS.View.Properties
{
    /// <summary>
    /// Логика взаимодействия для MonAnSControlPropertiesView.xaml
    /// </summary>
    public partial class MonAnSControlPropertiesView : UserControl
    {
        public MonAnSControlPropertiesView()
        {
            InitializeComponent();
        }
    }
}
