/*
 * Code-behind for a WPF user control: InitializeComponent in the constructor builds the
 * XAML-defined content, and nothing else happens here.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.MonAnS.View
{
    /// <summary>
    /// Логика взаимодействия для MonAnSParametersView_UPN.xaml
    /// </summary>
    public partial class MonAnSParametersView_UPN : UserControl
    {
        public MonAnSParametersView_UPN()
        {
            InitializeComponent();
        }
    }
}
