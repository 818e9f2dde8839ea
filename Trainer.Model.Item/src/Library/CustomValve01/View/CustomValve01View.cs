using System.Windows.Controls;

namespace Trainer.Model.Item.Library.CustomValve01.View;

/// <summary>
/// Interaction logic for CustomValve01View.xaml
/// </summary>
public partial class CustomValve01View : UserControl
{
    public CustomValve01View()
    {
        InitializeComponent();
    }
}
