/*
 * A WPF user control whose only code-behind work is loading its XAML markup on construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Faceplates.RegValve01.View
{
    /// <summary>
    /// Interaction logic for RegValve01HomeView.xaml
    /// </summary>
    public partial class RegValve01HomeView : UserControl
    {
        public RegValve01HomeView()
        {
            // Everything visible comes from the markup this call loads.
            InitializeComponent();
        }
    }
}
