/*
 * WPF control code-behind; its constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace Trainer.Acks.TurnOff.Views
{
    /// <summary>
    /// Логика взаимодействия для TurnOffAckView.xaml
    /// </summary>
    public partial class TurnOffAckView : UserControl
    {
        public TurnOffAckView()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
