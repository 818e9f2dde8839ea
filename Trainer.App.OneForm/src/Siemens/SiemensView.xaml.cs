/*
 * WPF user control whose content comes entirely from its XAML markup.
 */
namespace Trainer.App.OneForm.Siemens {
    
    
    /// <summary>
    /// SiemensView
    /// </summary>
    public partial class SiemensView : System.Windows.Controls.UserControl {
        
        public SiemensView() {
            // Loads that markup; named elements stay null until it runs.
            InitializeComponent();
        }
    }
}
