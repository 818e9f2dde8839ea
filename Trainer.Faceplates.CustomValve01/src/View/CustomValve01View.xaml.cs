/*
 * WPF user control whose constructor does nothing but build its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.CustomValve01.View
{
    public partial class CustomValve01View : UserControl
    {
        public CustomValve01View()
        {
            InitializeComponent();
        }
    }
}
