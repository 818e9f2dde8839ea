/*
 * Code-behind for a WPF user control; its constructor loads the XAML markup, and it adds no logic
 * of its own.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.MonAnS.View
{
    /// <summary>
    /// Interaction logic for MonAnSControlView_UPN.xaml
    /// </summary>
    public partial class MonAnSControlView_UPN : UserControl
    {
        public MonAnSControlView_UPN()
        {
            InitializeComponent();
        }

    }
}
