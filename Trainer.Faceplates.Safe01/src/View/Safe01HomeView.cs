/*
 * A WPF user control with no behaviour of its own beyond loading its XAML layout.
 */
namespace Trainer.Faceplates.Safe01.View {
    /// <summary>
    /// Interaction logic for Safe01HomeView.xaml
    /// </summary>
    public partial class Safe01HomeView : System.Windows.Controls.UserControl {
        #region Public Construct

        public Safe01HomeView() {
            // Builds the element tree from the paired XAML so the control has content once
            // created.
            InitializeComponent();
        }
        #endregion
    }
}
