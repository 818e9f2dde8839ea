using System.Windows.Controls;

namespace Trainer.Model.Item.Library.Valve.View
{
    /// <summary>
    /// Interaction logic for ValveView.xaml
    /// </summary>
    public partial class ValveView : UserControl
    {
        public ValveView()
        {
            InitializeComponent();
        }
    }
}
