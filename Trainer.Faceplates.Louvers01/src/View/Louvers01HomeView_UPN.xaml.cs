using System.Windows.Controls;
using Trainer.Faceplates.Louvers01.ViewModel;

namespace Trainer.Faceplates.Louvers01.View
{
    /// <summary>
    /// Interaction logic for Louvers01HomeView_UPN.xaml
    /// </summary>
    public partial class Louvers01HomeView_UPN : UserControl
    {
        /// <summary>
        /// InitializeComponent comes from the XAML build, and named elements in the markup exist
        /// only once this call has run.
        /// </summary>
        public Louvers01HomeView_UPN()
        {
            InitializeComponent();
        }
    }
}
