using System.Windows;
using System.Windows.Controls;

namespace Trainer.Faceplates.RegValve02.View;

/// <summary>
/// Interaction logic for RegValve02TrendsView.xaml
/// </summary>
public partial class RegValve02TrendsView : UserControl
{
    public RegValve02TrendsView()
    {
        InitializeComponent();
    }
}
