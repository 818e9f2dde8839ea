/*
 * WPF user control code-behind that only builds the visual tree declared in its XAML.
 */
#region Using directives

using System.Windows.Controls;

#endregion

namespace Trainer.Faceplates.AVO01.View;

/// <summary>
/// Interaction logic for AVO01FaceplateView_UPN.xaml
/// </summary>
public partial class AVO01FaceplateView_UPN : UserControl
{
    public AVO01FaceplateView_UPN()
    {
        InitializeComponent();
    }
}
