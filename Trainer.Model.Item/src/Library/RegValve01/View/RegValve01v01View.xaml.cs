using System.Windows.Controls;
namespace Trainer.Model.Item.Library.RegValve01.View
{
    /// <summary>
    /// Interaction logic for RegValve01v01View.xaml
    /// </summary>
    public partial class RegValve01v01View : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the matching XAML tree; without it the control would show
        /// nothing.
        /// </summary>
        public RegValve01v01View()
        {
            InitializeComponent();
        }
    }
}
