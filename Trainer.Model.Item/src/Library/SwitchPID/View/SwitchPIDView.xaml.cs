/*
 * WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Trainer.Model.Item.Library.SwitchPID.View;

public partial class SwitchPIDView : UserControl
{
	public SwitchPIDView()
	{
		InitializeComponent();
	}
}
