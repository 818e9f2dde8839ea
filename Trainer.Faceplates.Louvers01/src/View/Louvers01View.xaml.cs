using System.Windows.Controls;

namespace Trainer.Faceplates.Louvers01.View
{
    /// <summary>
    /// Interaction logic for Louvers01View.xaml
    /// </summary>
    public partial class Louvers01View : UserControl
    {
        public Louvers01View()
        {
            InitializeComponent();
        }
    }
}
