/*
 * A WPF user control for the alternate variant; its constructor only builds its own designed
 * layout.
 */
namespace Trainer.Faceplates.Safe01.View {
    /// <summary>
    /// Interaction logic for Safe01FaceplateView_UPN.xaml
    /// </summary>
    public partial class Safe01FaceplateView_UPN : System.Windows.Controls.UserControl {
        #region Public Construct

        public Safe01FaceplateView_UPN() {
            // Must run in the constructor before any element declared in the XAML is used.
            InitializeComponent();
        }

        #endregion
    }
}
