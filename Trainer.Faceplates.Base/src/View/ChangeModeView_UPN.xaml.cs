using System.Windows.Controls;

namespace Trainer.Faceplates.Base.View
{
    /// <summary>
    /// Логика взаимодействия для ChangeModeView_UPN.xaml
    /// </summary>
    public partial class ChangeModeView_UPN : UserControl  
    {
        public ChangeModeView_UPN()
        {
            InitializeComponent();
        }
    }
}
