using System.Windows.Controls;

namespace Trainer.Pcs7Trends.View
{
    /// <summary>
    /// Interaction logic for Pcs7GroupTrendControl.xaml
    /// </summary>
    public partial class Pcs7GroupTrendControl : UserControl
    {
        public Pcs7GroupTrendControl()
        {
            InitializeComponent();
        }
    }
}
