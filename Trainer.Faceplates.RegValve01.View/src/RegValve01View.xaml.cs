/*
 * A WPF user control whose code only loads its XAML markup during construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Faceplates.RegValve01.View
{
    /// <summary>
    /// Interaction logic for RegValve01View.xaml
    /// </summary>
    public partial class RegValve01View : UserControl
    {
        public RegValve01View()
        {
            // This call builds the content described in the markup.
            InitializeComponent();
        }
    }
}
