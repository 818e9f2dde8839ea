/*
 * Code-behind for a user control whose only logic builds the element tree declared in its XAML.
 */
using System.Windows.Controls;

namespace Trainer.GroupIndicator.Views;

/// <summary>
/// Interaction logic for GroupIndicatorView.xaml
/// </summary>
public partial class GroupIndicatorView : UserControl
{
    #region Creator

    public GroupIndicatorView() => InitializeComponent();

    #endregion Creator
}
