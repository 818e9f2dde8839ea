/*
 * Code-behind for a WPF user control; its constructor only loads the markup and keeps no state.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Faceplates.RegValve02.View.Properties;

/// <summary>
/// Interaction logic for RegValve02ControlPropertiesView.xaml
/// </summary>
public partial class RegValve02ControlPropertiesView : UserControl
{
    public RegValve02ControlPropertiesView()
    {
        InitializeComponent();
    }
}
