/*
 * WPF user control code-behind that adds nothing beyond loading its XAML layout.
 */
#region Using directives

using System.Windows.Controls;

#endregion

namespace Trainer.Faceplates.AVO01.View.Properties;

/// <summary>
/// Interaction logic for AVO01PropertiesView.xaml
/// </summary>
public partial class AVO01PropertiesView : UserControl
{
    public AVO01PropertiesView()
    {
        InitializeComponent();
    }
}
