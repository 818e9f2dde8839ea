/*
 * WPF user control code-behind with no logic beyond loading its XAML layout.
 */
#region using
using System.Windows.Controls;
#endregion

namespace Trainer.Faceplates.AVO01.View;

public partial class AVO01TrendsView : UserControl
{
    #region Constructor

    public AVO01TrendsView()
    {
        InitializeComponent();
    }

    #endregion
}
