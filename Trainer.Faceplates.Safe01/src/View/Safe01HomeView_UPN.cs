/*
 * The alternate user control, kept separate so its own XAML layout loads on construction.
 */
namespace Trainer.Faceplates.Safe01.View {
    /// <summary>
    /// Interaction logic for Safe01HomeView_UPN.xaml
    /// </summary>
    public partial class Safe01HomeView_UPN : System.Windows.Controls.UserControl {
        #region Public Construct

        public Safe01HomeView_UPN() {
            // Reads the paired XAML and creates its elements; nothing else happens here.
            InitializeComponent();
        }
        #endregion
    }
}
