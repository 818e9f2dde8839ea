/*
 * WPF user control code-behind that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Trainer.Model.Item.Library.ProtectValve001.View
{
    /// <summary>
    /// Behavior of view ProtectValve001View
    /// </summary>
    public partial class ProtectValve001View : UserControl
    {
        public ProtectValve001View()
        {
            // Builds the XAML-defined element tree; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
