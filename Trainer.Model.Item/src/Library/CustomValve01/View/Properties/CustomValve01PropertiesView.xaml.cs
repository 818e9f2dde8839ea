/*
 * Code-behind whose constructor builds the user control's XAML-declared content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Trainer.Model.Item.Library.CustomValve01.View.Properties;

public partial class CustomValve01PropertiesView : UserControl
{
    public CustomValve01PropertiesView()
    {
        InitializeComponent();
    }
}
