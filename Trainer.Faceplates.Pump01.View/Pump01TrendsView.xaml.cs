using System.Windows.Controls;

namespace Trainer.Faceplates.Pump01.View
{
    /// <summary>
    /// Interaction logic for Pump01TrendsView.xaml
    /// </summary>
    public partial class Pump01TrendsView : UserControl
    {
        public Pump01TrendsView()
        {
            InitializeComponent();
        }
    }
}
