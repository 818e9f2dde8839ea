using System.Windows.Controls;
namespace Trainer.Model.Item.Library.Pump001.View
{
    /// <summary>
    /// Interaction logic for Pump001View.xaml
    /// </summary>
    public partial class Pump001View : UserControl
    {
        public Pump001View()
        {
            InitializeComponent();
        }
    }
}
