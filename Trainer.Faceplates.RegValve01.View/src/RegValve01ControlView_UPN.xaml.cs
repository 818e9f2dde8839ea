/*
 * A WPF user control variant that adds no behaviour; its constructor loads the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Faceplates.RegValve01.View
{
    /// <summary>
    /// Interaction logic for RegValve01ControlView_UPN.xaml
    /// </summary>
    public partial class RegValve01ControlView_UPN : UserControl
    {
        public RegValve01ControlView_UPN()
        {
            // The control renders nothing if this call is removed.
            InitializeComponent();
        }
    }
}
