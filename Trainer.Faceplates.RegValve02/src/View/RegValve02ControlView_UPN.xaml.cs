/*
 * Code-behind for a WPF user control whose constructor only loads its markup and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Faceplates.RegValve02.View;

/// <summary>
/// Interaction logic for RegValve02ControlView_UPN.xaml
/// </summary>
public partial class RegValve02ControlView_UPN : UserControl
{
    public RegValve02ControlView_UPN()
    {
        InitializeComponent();
    }
}
