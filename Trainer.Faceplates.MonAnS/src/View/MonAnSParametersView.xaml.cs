/*
 * Code-behind for a WPF user control; the constructor loads the XAML markup and the class holds no
 * further behaviour.
 */
using System.Windows.Controls;

namespace Trainer.Faceplates.MonAnS.View
{
    /// <summary>
    /// Логика взаимодействия для MonAnSParametersView.xaml
    /// </summary>
    public partial class MonAnSParametersView : UserControl
    {
        public MonAnSParametersView()
        {
            InitializeComponent();
        }
    }
}
