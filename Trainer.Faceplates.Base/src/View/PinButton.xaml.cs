namespace Trainer.Faceplates.Base.View
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PinButton.
    /// </summary>
    /// <seealso cref="System.Windows.Controls.Button" />
    public partial class PinButton : Button
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PinButton"/> class.
        /// </summary>
        public PinButton()
        {
            this.InitializeComponent();
        }
    }
}
