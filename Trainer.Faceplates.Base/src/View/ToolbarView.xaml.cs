namespace Trainer.Faceplates.Base.View
{
    using System.Windows;
    using System.Windows.Controls;

    using Shared.Helpers;
    using Shared.MvvmHelpers;

    using Trainer.Faceplates.Base.ViewModel;
    using Trainer.Helpers;
    using Trainer.Model;
    using Trainer.Pcs7Trends;
    using Trainer.Settings.Common;

    /// <summary>
    /// Interaction logic for ToolbarView.xaml.
    /// </summary>
    public partial class ToolbarView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarView"/> class.
        /// </summary>
        public ToolbarView()
        {
            this.InitializeComponent();
        }
    }
}
