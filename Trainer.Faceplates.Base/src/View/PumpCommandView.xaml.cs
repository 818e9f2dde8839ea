namespace Trainer.Faceplates.Base.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PumpCommandView.xaml.
    /// </summary>
    public partial class PumpCommandView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PumpCommandView"/> class.
        /// </summary>
        public PumpCommandView()
        {
            this.InitializeComponent();
        }
    }
}
