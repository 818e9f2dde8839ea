using System.Windows.Controls;

namespace Trainer.Faceplates.Pump03.View
{
    /// <summary>
    /// Interaction logic for Pump03View.xaml
    /// </summary>
    public partial class Pump03View : UserControl
    {
        public Pump03View()
        {
            InitializeComponent();
        }
    }
}
