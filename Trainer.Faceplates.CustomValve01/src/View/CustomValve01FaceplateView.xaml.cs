/*
 * WPF user control code-behind whose constructor only loads the paired XAML layout.
 */
using System.Windows.Controls;


namespace Trainer.Faceplates.CustomValve01.View
{
    public partial class CustomValve01FaceplateView : UserControl
    {
        public CustomValve01FaceplateView()
        {
            InitializeComponent();
        }
    }
}
