/*
 * WPF user control with no logic of its own; its whole layout comes from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace Trainer.Faceplates.Dso02.View
{
	/// <summary>
	/// Interaction logic for Dso02FaceplateView.xaml
	/// </summary>
	public partial class Dso02FaceplateView : UserControl
	{
		public Dso02FaceplateView()
		{
			// Named markup elements stay null until this call builds them.
			this.InitializeComponent();
		}
	}
}
