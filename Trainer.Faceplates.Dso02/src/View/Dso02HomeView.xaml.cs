/*
 * WPF user control; the constructor only loads the layout declared in its XAML file.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace Trainer.Faceplates.Dso02.View
{
	/// <summary>
	/// Interaction logic for Dso02HomeView.xaml
	/// </summary>
	public partial class Dso02HomeView : UserControl
	{
		public Dso02HomeView()
		{
			// Must come before any code that touches named markup elements.
			this.InitializeComponent();
		}
	}
}
