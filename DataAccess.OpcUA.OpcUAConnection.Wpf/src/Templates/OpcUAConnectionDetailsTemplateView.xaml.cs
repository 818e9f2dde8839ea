/*
 * Code-behind for a WPF view whose constructor only loads the layout defined in XAML.
 */
namespace DataAccess.OpcUA.OpcUAConnection.Wpf.Templates;

/// <summary>
/// Interaction logic for OpcUAConnectionDetailsTemplateView.xaml
/// </summary>
public partial class OpcUAConnectionDetailsTemplateView
{
    public OpcUAConnectionDetailsTemplateView()
    {
        // Builds the XAML-declared controls; without this call the view shows nothing.
        InitializeComponent();
    }
}
