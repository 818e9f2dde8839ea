/*
 * A WPF user control variant with no logic beyond loading its XAML markup when constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Faceplates.RegValve01.View
{
    /// <summary>
    /// Interaction logic for RegValve01HomeView_UDIS.xaml
    /// </summary>
    public partial class RegValve01HomeView_UDIS : UserControl
    {
        public RegValve01HomeView_UDIS()
        {
            // Without this call the markup is never applied.
            InitializeComponent();
        }
    }
}
