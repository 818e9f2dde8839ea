/*
 * A WPF user control with no logic of its own; construction only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Faceplates.RegValve01.View
{
    /// <summary>
    /// Interaction logic for RegValve01ControlView.xaml
    /// </summary>
    public partial class RegValve01ControlView : UserControl
    {
        public RegValve01ControlView()
        {
            // Its content comes entirely from the XAML this call loads.
            InitializeComponent();
        }
    }
}
