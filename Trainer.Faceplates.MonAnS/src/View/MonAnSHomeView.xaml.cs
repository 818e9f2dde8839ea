using System.Windows.Controls;

namespace Trainer.Faceplates.MonAnS.View
{
    /// <summary>
    /// Логика взаимодействия для MonAnSHomeView.xaml
    /// </summary>
    public partial class MonAnSHomeView : UserControl
    {
        public MonAnSHomeView()
        {
            InitializeComponent();
        }
    }
}
