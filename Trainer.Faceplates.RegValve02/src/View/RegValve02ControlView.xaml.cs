using System.Windows;
using System.Windows.Controls;

namespace Trainer.Faceplates.RegValve02.View;

/// <summary>
/// Interaction logic for RegValve02ControlView.xaml
/// </summary>
public partial class RegValve02ControlView : UserControl
{
    public RegValve02ControlView()
    {
        InitializeComponent();
    }
}
