using System.Windows.Controls;

namespace Trainer.Faceplates.AVO01.View;

/// <summary>
/// Interaction logic for AVO01View.xaml
/// </summary>
public partial class AVO01View : UserControl
{
    public AVO01View()
    {
        InitializeComponent();
    }
}
