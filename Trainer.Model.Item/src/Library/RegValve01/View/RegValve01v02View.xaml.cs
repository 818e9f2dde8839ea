using System.Windows.Controls;
namespace Trainer.Model.Item.Library.RegValve01.View
{
    /// <summary>
    /// Interaction logic for RegValve01v02View.xaml
    /// </summary>
    public partial class RegValve01v02View : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the markup from the paired XAML file; no other setup happens
        /// here.
        /// </summary>
        public RegValve01v02View()
        {
            InitializeComponent();
        }
    }
}
