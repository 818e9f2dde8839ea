using System.Windows.Controls;

namespace Trainer.Faceplates.Base.View
{
    /// <summary>
    /// Логика взаимодействия для NoSwitchView.xaml
    /// </summary>
    public partial class NoSwitchView : UserControl
    {
        public NoSwitchView()
        {
            InitializeComponent();
        }
    }
}
