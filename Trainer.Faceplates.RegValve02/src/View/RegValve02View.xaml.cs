using System.Windows.Controls;

namespace Trainer.Faceplates.RegValve02.View;

/// <summary>
/// Interaction logic for RegValve02View.xaml
/// </summary>
public partial class RegValve02View : UserControl
{
    public RegValve02View()
    {
        InitializeComponent();
    }
}
