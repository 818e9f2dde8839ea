namespace Trainer.Faceplates.Base.View
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SwitchView.xaml.
    /// </summary>
    public partial class SwitchView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SwitchView"/> class.
        /// </summary>
        public SwitchView()
        {
            this.InitializeComponent();
        }
    }
}
