/*
 * WPF user control; the constructor only loads the layout declared in its XAML file.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace Trainer.Faceplates.Dso01.View
{
	/// <summary>
	/// Interaction logic for Dso01HomeView.xaml
	/// </summary>
	public partial class Dso01HomeView : UserControl
	{
		public Dso01HomeView()
		{
			// Must come before any code that touches named markup elements.
			this.InitializeComponent();
		}
	}
}
