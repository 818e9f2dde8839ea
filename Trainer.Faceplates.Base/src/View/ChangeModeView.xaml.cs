using System.Windows.Controls;

namespace Trainer.Faceplates.Base.View
{
    /// <summary>
    /// Логика взаимодействия для ChangeModeView.xaml
    /// </summary>
    public partial class ChangeModeView : UserControl  
    {
        public ChangeModeView()
        {
            InitializeComponent();
        }
    }
}
