using System.Windows.Controls;

namespace Trainer.Pcs7Trends.View
{
    /// <summary>
    /// Interaction logic for Pcs7TrendLegend.xaml
    /// </summary>
    public partial class Pcs7TrendLegend : UserControl
    {
        public Pcs7TrendLegend()
        {
            InitializeComponent();
        }
    }
}
