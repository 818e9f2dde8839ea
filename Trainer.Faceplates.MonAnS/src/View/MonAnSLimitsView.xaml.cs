using System.Windows.Controls;

namespace Trainer.Faceplates.MonAnS.View
{
    /// <summary>
    /// Логика взаимодействия для MonAnSLimitsView.xaml
    /// </summary>
    public partial class MonAnSLimitsView : UserControl
    {
        public MonAnSLimitsView()
        {
            InitializeComponent();
        }
    }
}
