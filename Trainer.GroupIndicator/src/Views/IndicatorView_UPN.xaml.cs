/*
 * Code-behind with no fields or handlers.
 */
using System.Windows.Controls;

namespace Trainer.GroupIndicator.Views;

/// <summary>
/// Interaction logic for IndicatorView_UPN.xaml
/// </summary>
public partial class IndicatorView_UPN : UserControl
{
    #region Creator

    /// <summary>
    /// InitializeComponent is generated from the paired XAML file.
    /// </summary>
    public IndicatorView_UPN() => InitializeComponent();

    #endregion Creator
}
