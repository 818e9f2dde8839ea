/*
 * Code-behind for the deblock acknowledgement panel, adding no behaviour beyond loading its XAML
 * layout when constructed.
 */
using System.Windows.Controls;

namespace Trainer.Acks.Deblock.Views
{
  /// <summary>
  /// Interaction logic for DeblockAckView.
  /// </summary>
  public partial class DeblockAckView : UserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DeblockAckView" /> class.
    /// </summary>
    public DeblockAckView()
    {
      // Builds the XAML-declared elements; named elements exist only after this call returns.
      InitializeComponent();
    }
  }
}
