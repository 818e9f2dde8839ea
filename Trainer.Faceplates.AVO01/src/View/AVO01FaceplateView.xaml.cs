#region Using directives

using System.Windows.Controls;

#endregion

namespace Trainer.Faceplates.AVO01.View;

/// <summary>
/// Interaction logic for AVO01FaceplateView.xaml
/// </summary>
public partial class AVO01FaceplateView : UserControl
{
    public AVO01FaceplateView()
    {
        InitializeComponent();
    }
}
