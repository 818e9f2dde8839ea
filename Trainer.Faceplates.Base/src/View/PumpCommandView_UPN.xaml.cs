#if OPCUA
namespace Trainer.Faceplates.Base.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PumpCommandView_UPN.xaml.
    /// </summary>
    public partial class PumpCommandView_UPN : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PumpCommandView_UPN"/> class.
        /// </summary>
        public PumpCommandView_UPN()
        {
            this.InitializeComponent();
        }
    }
}
#endif
