using System.Windows.Controls;

namespace Trainer.Faceplates.Pump03.View
{
    /// <summary>
    /// Interaction logic for Pump03TrendsView.xaml
    /// </summary>
    public partial class Pump03TrendsView : UserControl
    {
        public Pump03TrendsView()
        {
            InitializeComponent();
        }
    }
}
