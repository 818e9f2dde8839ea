/*
 * WPF UserControl code-behind; the constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.Pump01.View
{
    public partial class Pump01HomeView : UserControl
    {
        public Pump01HomeView()
        {
            InitializeComponent();
        }
    }
}
