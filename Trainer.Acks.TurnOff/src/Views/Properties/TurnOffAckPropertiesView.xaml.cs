/*
 * Code-behind for the properties-editing control, whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Acks.TurnOff.Views.Properties
{
    /// <summary>
    /// Логика взаимодействия для TurnOffAckPropertiesView.xaml
    /// </summary>
    public partial class TurnOffAckPropertiesView : UserControl
    {
        public TurnOffAckPropertiesView()
        {
            // Must run before any code uses elements named in the XAML.
            InitializeComponent();
        }
    }
}
