/*
 * A WPF user control for valve properties; its constructor only loads the XAML markup, which
 * defines everything shown.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Faceplates.RegValve01.View.Properties
{
    /// <summary>
    /// Interaction logic for RegValve01ControlPropertiesView.xaml
    /// </summary>
    public partial class RegValve01ControlPropertiesView : UserControl
    {
        public RegValve01ControlPropertiesView()
        {
            // Without this call the control renders empty.
            InitializeComponent();
        }
    }
}
