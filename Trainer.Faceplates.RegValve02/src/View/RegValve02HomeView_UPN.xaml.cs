using System.Windows;
using System.Windows.Controls;

namespace Trainer.Faceplates.RegValve02.View;

/// <summary>
/// Interaction logic for RegValve02HomeView_UPN.xaml
/// </summary>
public partial class RegValve02HomeView_UPN : UserControl
{
    public RegValve02HomeView_UPN()
    {
        InitializeComponent();
    }
}
