using System.Windows.Controls;

namespace Trainer.Faceplates.MonAnS.View
{
    /// <summary>
    /// Логика взаимодействия для MonAnSTrendsView.xaml
    /// </summary>
    public partial class MonAnSTrendsView : UserControl
    {
        public MonAnSTrendsView()
        {
            InitializeComponent();
        }
    }
}
