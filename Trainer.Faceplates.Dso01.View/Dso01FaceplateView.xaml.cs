/*
 * WPF user control with no logic of its own; its whole layout comes from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace Trainer.Faceplates.Dso01.View
{
	/// <summary>
	/// Interaction logic for Dso01FaceplateView.xaml
	/// </summary>
	public partial class Dso01FaceplateView : UserControl
	{
		public Dso01FaceplateView()
		{
			// Named markup elements stay null until this call builds them.
			this.InitializeComponent();
		}
	}
}
