/*
 * A WPF user control that holds no logic of its own; its constructor only builds the visual
 * layout.
 */
namespace Trainer.Faceplates.Safe01.View {
    /// <summary>
    /// Interaction logic for Safe01FaceplateView.xaml
    /// </summary>
    public partial class Safe01FaceplateView : System.Windows.Controls.UserControl {
        #region Public Construct

        public Safe01FaceplateView() {
            // Loads the matching XAML and wires its named elements; without this call the control
            // stays empty.
            InitializeComponent();
        }

        #endregion
    }
}
