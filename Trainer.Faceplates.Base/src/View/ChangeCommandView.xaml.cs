using System.Windows.Controls;

namespace Trainer.Faceplates.Base.View
{
    /// <summary>
    /// Логика взаимодействия для ChangeCommandView.xaml
    /// </summary>
    public partial class ChangeCommandView : UserControl  
    {
        public ChangeCommandView()
        {
            InitializeComponent();
        }
    }
}
