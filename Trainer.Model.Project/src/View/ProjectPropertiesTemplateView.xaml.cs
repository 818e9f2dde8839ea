/*
 * WPF user control with no code of its own; the constructor's InitializeComponent call loads its
 * layout from the paired XAML.
 */
using System.Windows.Controls;

namespace Trainer.Model.Project.View
{
    public partial class ProjectPropertiesTemplateView : UserControl
    {
        public ProjectPropertiesTemplateView()
        { InitializeComponent(); }
    }
}
