/*
 * WPF user control whose content is declared in its XAML markup.
 */
using System.Windows.Controls;

namespace Trainer.Model.Item.Library.Progress.View;

public partial class ProgressView : UserControl
{
    /// <summary>
    /// InitializeComponent loads that markup; without it the control shows nothing.
    /// </summary>
    public ProgressView() => InitializeComponent();
}
