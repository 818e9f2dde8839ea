#if OPCUA
namespace Trainer.Faceplates.Base.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SwitchView_UPN.
    /// </summary>
    public partial class SwitchView_UPN : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SwitchView_UPN"/> class.
        /// </summary>
        public SwitchView_UPN()
        {
            this.InitializeComponent();
        }
    }
}
#endif
