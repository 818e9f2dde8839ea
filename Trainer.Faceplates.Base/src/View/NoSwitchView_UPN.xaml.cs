using System.Windows.Controls;

namespace Trainer.Faceplates.Base.View
{
    /// <summary>
    /// Логика взаимодействия для NoSwitchView_UPN.xaml
    /// </summary>
    public partial class NoSwitchView_UPN : UserControl
    {
        public NoSwitchView_UPN()
        {
            InitializeComponent();
        }
    }
}
