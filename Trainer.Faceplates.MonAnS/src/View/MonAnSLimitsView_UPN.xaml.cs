/*
 * Code-behind for a WPF user control that only loads its XAML markup through InitializeComponent
 * in the constructor.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.MonAnS.View
{
    /// <summary>
    /// Логика взаимодействия для MonAnSLimitsView_UPN.xaml
    /// </summary>
    public partial class MonAnSLimitsView_UPN : UserControl
    {
        public MonAnSLimitsView_UPN()
        {
            InitializeComponent();
        }
    }
}
