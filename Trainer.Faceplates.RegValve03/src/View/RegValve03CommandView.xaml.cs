/*
 * Code-behind for a user control that only builds its interface from XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Faceplates.RegValve03.View
{
    /// <summary>
    /// Interaction logic for RegValve03CommandView.xaml
    /// </summary>
    public partial class RegValve03CommandView : UserControl
    {
        public RegValve03CommandView()
        {
            // Without this call the control has no content and renders empty.
            InitializeComponent();
        }
    }
}
