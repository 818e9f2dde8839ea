using System.Windows.Controls;

namespace Trainer.Faceplates.Pump01.View
{
    /// <summary>
    /// Interaction logic for Pump01View.xaml
    /// </summary>
    public partial class Pump01View : UserControl
    {
        public Pump01View()
        {
            InitializeComponent();
        }
    }
}
