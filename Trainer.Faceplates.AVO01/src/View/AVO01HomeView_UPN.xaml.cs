#region Using directives

using System.Windows.Controls;

#endregion

namespace Trainer.Faceplates.AVO01.View;

/// <summary>
/// Interaction logic for AVO01HomeView_UPN.xaml
/// </summary>
public partial class AVO01HomeView_UPN : UserControl
{
    public AVO01HomeView_UPN()
    {
        InitializeComponent();
    }
}
