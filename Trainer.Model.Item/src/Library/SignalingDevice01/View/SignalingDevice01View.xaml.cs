using System.Windows.Controls;

namespace Trainer.Model.Item.Library.SignalingDevice01.View;

/// <summary>
///     Interaction logic for SignalingDevice01View.xaml
/// </summary>
public partial class SignalingDevice01View : UserControl
{
    public SignalingDevice01View()
    {
        InitializeComponent();
    }
}
