using System.Windows;
using System.Windows.Controls;

namespace Trainer.Faceplates.RegValve02.View;

/// <summary>
/// Interaction logic for RegValve02HomeView.xaml
/// </summary>
public partial class RegValve02HomeView : UserControl
{
    public RegValve02HomeView()
    {
        InitializeComponent();
    }
}
