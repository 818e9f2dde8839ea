using System.Windows.Controls;

namespace Trainer.Faceplates.MonAnS.View
{
    /// <summary>
    /// Логика взаимодействия для MonAnSHomeView_UPN.xaml
    /// </summary>
    public partial class MonAnSHomeView_UPN : UserControl
    {
        public MonAnSHomeView_UPN()
        {
            InitializeComponent();
        }
    }
}
