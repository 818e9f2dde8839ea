/*
 * Code-behind for the deblock acknowledgement properties panel, whose only work is building its
 * XAML-defined layout at construction.
 */
namespace Trainer.Acks.Deblock.Views.Properties
{
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for DeblockAckPropertiesView.
  /// </summary>
  public partial class DeblockAckPropertiesView : UserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DeblockAckPropertiesView" /> class.
    /// </summary>
    public DeblockAckPropertiesView()
    {
      // Creates the elements declared in the paired XAML; any code added here that touches them
      // must come after this call.
      InitializeComponent();
    }
  }
}
