#if OPCUA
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
    /// Interaction logic for ToolbarView_UPN.xaml.
    /// </summary>
    public partial class ToolbarView_UPN : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarView_UPN"/> class.
        /// </summary>
        public ToolbarView_UPN()
        {
            this.InitializeComponent();
        }
    }
}
#endif
