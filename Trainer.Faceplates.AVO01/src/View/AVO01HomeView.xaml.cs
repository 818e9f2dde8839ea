#region Using directives

using System.Windows.Controls;

#endregion

namespace Trainer.Faceplates.AVO01.View;

/// <summary>
/// Interaction logic for AVO01HomeView.xaml
/// </summary>
public partial class AVO01HomeView : UserControl
{
    public AVO01HomeView()
    {
        InitializeComponent();
    }
}
