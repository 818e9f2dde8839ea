/*
 * Code-behind whose constructor only calls InitializeComponent; named XAML elements are null until
 * that call returns.
 */
using System.Windows.Controls;

namespace Trainer.GroupIndicator.Views;

/// <summary>
/// Interaction logic for GroupIndicatorView_UPN.xaml
/// </summary>
public partial class GroupIndicatorView_UPN : UserControl
{
    #region Creator

    public GroupIndicatorView_UPN() => InitializeComponent();

    #endregion Creator
}
