namespace Trainer.Faceplates.Base.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SetImpulseCommandView.xaml.
    /// </summary>
    public partial class SetImpulseCommandView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetImpulseCommandView"/> class.
        /// </summary>
        public SetImpulseCommandView()
        {
            this.InitializeComponent();
        }
    }
}
