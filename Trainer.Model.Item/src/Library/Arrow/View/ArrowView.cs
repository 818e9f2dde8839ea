using System.Windows.Controls;

namespace Trainer.Model.Item.Library.Arrow.View;

/// <summary>
/// Interaction logic for ArrowView.xaml
/// </summary>
public partial class ArrowView : UserControl
{
	#region Constructor

	public ArrowView()
	{
		InitializeComponent();
	}

	#endregion
}
