/*
 * Code-behind for the overview control, adding nothing beyond the generated InitializeComponent
 * call in its constructor.
 */
using System.Windows.Controls;

namespace Trainer.GroupIndicator.Views;

/// <summary>
/// Interaction logic for OverviewGroupIndicatorView.xaml
/// </summary>
public partial class OverviewGroupIndicatorView : UserControl
{
    #region Creator

    public OverviewGroupIndicatorView() => InitializeComponent();

    #endregion Creator
}
