/*
 * WPF UserControl code-behind; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Pump01.View
{
    public partial class Pump01FaceplateView_UPN : UserControl
    {
        public Pump01FaceplateView_UPN()
        {
            InitializeComponent();
        }
    }
}
