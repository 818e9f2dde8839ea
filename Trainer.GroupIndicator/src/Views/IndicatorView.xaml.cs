/*
 * Code-behind that holds no state or logic beyond building the control from its XAML markup.
 */
using System.Windows.Controls;

namespace Trainer.GroupIndicator.Views;

/// <summary>
/// Interaction logic for IndicatorView.xaml
/// </summary>
public partial class IndicatorView : UserControl
{
    #region Creator

    public IndicatorView() => InitializeComponent();

    #endregion Creator
}
