using System.Windows.Controls;

namespace Trainer.Faceplates.MonAnS.View
{
    /// <summary>
    /// Interaction logic for MonAnSControlView.xaml
    /// </summary>
    public partial class MonAnSControlView : UserControl
    {
        public MonAnSControlView()
        {
            InitializeComponent();
        }

    }
}
