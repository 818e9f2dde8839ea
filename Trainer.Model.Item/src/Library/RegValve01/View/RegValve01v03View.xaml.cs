using System.Windows.Controls;
namespace Trainer.Model.Item.Library.RegValve01.View
{
    /// <summary>
    /// Interaction logic for RegValve01v03View.xaml
    /// </summary>
    public partial class RegValve01v03View : UserControl
    {
        /// <summary>
        /// Constructing this control only builds its XAML-defined visual tree through
        /// InitializeComponent.
        /// </summary>
        public RegValve01v03View()
        {
            InitializeComponent();
        }
    }
}
