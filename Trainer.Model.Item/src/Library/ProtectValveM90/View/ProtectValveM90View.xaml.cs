/*
 * WPF user control code-behind whose sole job is loading its XAML.
 */
using System.Windows.Controls;

namespace Trainer.Model.Item.Library.ProtectValveM90.View
{
    /// <summary>
    /// Behavior of view ProtectValveM90View
    /// </summary>
    public partial class ProtectValveM90View : UserControl
    {
        public ProtectValveM90View()
        {
            // Generated from the XAML; must run first so the control's elements exist.
            InitializeComponent();
        }
    }
}
