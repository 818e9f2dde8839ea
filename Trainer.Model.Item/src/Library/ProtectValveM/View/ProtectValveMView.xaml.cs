using System.Windows.Controls;

namespace Trainer.Model.Item.Library.ProtectValveM.View
{
    /// <summary>
    /// Behavior of view ProtectValveMView
    /// </summary>
    public partial class ProtectValveMView : UserControl
    {
        public ProtectValveMView()
        {
            InitializeComponent();
        }
    }
}
