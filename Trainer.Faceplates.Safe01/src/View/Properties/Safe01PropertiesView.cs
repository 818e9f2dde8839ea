/*
 * A WPF user control whose only work is loading its XAML layout when constructed.
 */
namespace Trainer.Faceplates.Safe01.View.Properties {
    /// <summary>
    ///Interaction logic for Safe01PropertiesView.xaml
    /// </summary>
    public partial class Safe01PropertiesView : System.Windows.Controls.UserControl {
        public Safe01PropertiesView() {
            // Creates the elements declared in the XAML; omitting it leaves the control blank.
            InitializeComponent();
        }
    }
}
