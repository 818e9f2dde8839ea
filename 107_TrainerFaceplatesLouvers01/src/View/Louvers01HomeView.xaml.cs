using System.Windows.Controls;
using DataAccess.Service.Models.Base;
using Trainer.Faceplates.Louvers01.ViewModel;
using Trainer.Faceplates.Base.Utils;

namespace Trainer.Faceplates.Louvers01.View
{
    /// <summary>
    /// Interaction logic for Louvers01HomeView.xaml
    /// </summary>
    public partial class Louvers01HomeView : UserControl
    {
        public Louvers01HomeView()
        {
            InitializeComponent();
        }
    }
}
