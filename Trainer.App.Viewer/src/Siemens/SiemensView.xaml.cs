using System.Windows.Controls;

namespace Trainer.App.Viewer.Siemens;

/// <summary>
/// Interaction logic for SiemensView.xaml
/// </summary>
public partial class SiemensView : UserControl
{
    public SiemensView()
    {
        InitializeComponent();
    }
}
